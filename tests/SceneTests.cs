/*
 * Runs whole scenes through Host.Run, with timed key presses, and checks the printed log. Log
 * lines begin with an elapsed time such as 0.02s, and the last line names the scene loaded next.
 * Each test finds its events by matching fixed text in those lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests {

	[Fact]
	public void TitlesFlashEachStringInOrderThenLoadOcean() {
		var log = Host.Run("titles");
		// Keeps only title lines with a non-empty quoted string, cut from the first quote, so the
		// three titles must appear in this order, with blank titles skipped.
		var shown = log.Where(l => l.Contains("title: \"") && !l.EndsWith("\"\"")).Select(l => l.Substring(l.IndexOf('"'))).ToList();
		Assert.Equal(new[] { "\"SEE\"", "\"BE SEEN\"", "\"LOOK AWAY\"" }, shown);
		Assert.Contains(log, l => l.Contains("credit: ") && l.EndsWith("brightness 0.0"));
		Assert.Equal("loaded: ocean", log.Last());
	}

	[Fact]
	public void OceanEatsCreaturesOnTheWayUpAndLoadsIslandWhileThrownPiecesVanish() {
		// Pressing A at 2 s throws the trilobite, logged with 5 pieces, and every piece is gone by
		// a line stamped in the twelfth second.
		var log = Host.Run("ocean", new KeyValuePair<KeyCode, float>(KeyCode.A, 2f));
		Assert.Equal("loaded: island", log.Last());
		Assert.Contains(log, l => l.Contains("eaten ") && !l.Contains("eaten 0"));
		mainOcean ocean = GameObject.Find("main").GetComponent<mainOcean>();
		Assert.Equal(Engine.All<SeaCreature>().Count(), ocean.slugs.Count);
		Assert.All(ocean.slugs.Cast<GameObject>(), c => Assert.True(c != null));
		int thrown = log.FindIndex(l => l.EndsWith("trilobite pieces 5"));
		Assert.True(thrown > 0);
		Assert.Contains(log.Skip(thrown), l => l.StartsWith("12.") && l.EndsWith("trilobite pieces 0"));
	}

	[Fact]
	public void IslandPullsThePlayerToTheFruitAndLoadsBeingBeta() {
		var log = Host.Run("island");
		Assert.Equal("loaded: beingBeta", log.Last());
		Assert.True(Vector3.Distance(GameObject.Find("fruit").transform.position, GameObject.Find("Main Camera").transform.position) < 2f);
		Assert.Contains(log, l => l.EndsWith("arm shown"));
	}

	[Fact]
	public void ItalyDigitizesEachLandmarkOnceAndLoadsAdLand() {
		var log = Host.Run("italy");
		Assert.Equal("loaded: adLand", log.Last());
		// Cutting at the first space drops the time prefix, leaving event text that lists each of
		// the five landmarks digitized and then gone, in order.
		Assert.Contains("ferrara digitized, gone, firenze digitized, gone, pisa digitized, gone, roma digitized, gone, puglia digitized, gone", log.Select(l => l.Substring(l.IndexOf(' ') + 1)));
		Assert.Equal(5, log.Where(l => l.Contains("phone raised, shots")).Max(l => int.Parse(l.Substring(l.LastIndexOf(' ')))));
	}

	[Fact]
	public void ItalyLoadsIslandOnQ() {
		Assert.Equal("loaded: island", Host.Run("italy", new KeyValuePair<KeyCode, float>(KeyCode.Q, 1f)).Last());
	}

	[Fact]
	public void MaleGazeLightsFloorsOneToSixWithADingAndRaisesTheGazedXRay() {
		var log = Host.Run("maleGaze");
		var lit = log.Where(l => l.Contains("lit floors: floor")).Select(l => l.Substring(l.IndexOf(": floor") + 2, 6)).ToList();
		Assert.Equal(new[] { "floor1", "floor2", "floor3", "floor4", "floor5", "floor6" }, lit);
		// A later line has no floor lit and a ding count of 12.
		Assert.Contains(log, l => l.EndsWith("lit floors: , dings 12"));
		Assert.Contains(log, l => l.Contains("woman xRay 0.00 shown 0.00, man xRay 2.03 shown 1.00"));
		Assert.Equal("loaded: italy", log.Last());
	}

	[Fact]
	public void PanopticonRisesReplacesRowsAndPunishesTheWatchedDisobedientThenLoadsDrone() {
		var log = Host.Run("panopticon");
		Assert.StartsWith("0.02s cells 400, lowest row 0.0, highest row 22.8", log[0]);
		Assert.Contains(log, l => l.Contains("cells 400, lowest row 3.6, highest row 26.4"));
		Assert.Contains(log, l => l.EndsWith("reticle shown"));
		// Split(", ")[2] is the third field, and Substring(9) drops its nine-character "punished "
		// label to leave the count, which must grow past 60.
		var punished = log.Where(l => l.Contains("detection 3.00, punished")).Select(l => int.Parse(l.Split(", ")[2].Substring(9))).ToList();
		Assert.True(punished.Last() > 60 && punished.Last() > punished.First());
		Assert.Equal("loaded: drone", log.Last());
	}

	[Fact]
	public void MementoKillsTheCharacterOnClick() {
		var log = Host.Run("memento", new KeyValuePair<KeyCode, float>(KeyCode.Mouse0, 1f));
		Assert.Equal(new[] { "0.02s character alive", "1.03s character dead, playing death" }, log.Take(2));
	}
}
