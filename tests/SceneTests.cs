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
}
