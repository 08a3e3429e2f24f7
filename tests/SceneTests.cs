using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests {

	[Fact]
	public void TitlesFlashEachStringInOrderThenLoadOcean() {
		var log = Host.Run("titles");
		var shown = log.Where(l => l.Contains("title: \"") && !l.EndsWith("\"\"")).Select(l => l.Substring(l.IndexOf('"'))).ToList();
		Assert.Equal(new[] { "\"SEE\"", "\"BE SEEN\"", "\"LOOK AWAY\"" }, shown);
		Assert.Contains(log, l => l.Contains("credit: ") && l.EndsWith("brightness 0.0"));
		Assert.Equal("loaded: ocean", log.Last());
	}

	[Fact]
	public void OceanEatsCreaturesOnTheWayUpAndLoadsIslandWhileThrownPiecesVanish() {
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
		Assert.Contains("ferrara digitized, gone, firenze digitized, gone, pisa digitized, gone, roma digitized, gone", log.Select(l => l.Substring(l.IndexOf(' ') + 1)));
		Assert.Equal(4, log.Where(l => l.Contains("phone raised, shots")).Max(l => int.Parse(l.Substring(l.LastIndexOf(' ')))));
	}

	[Fact]
	public void ItalyLoadsIslandOnQ() {
		Assert.Equal("loaded: island", Host.Run("italy", new KeyValuePair<KeyCode, float>(KeyCode.Q, 1f)).Last());
	}
}
