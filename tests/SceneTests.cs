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
}
