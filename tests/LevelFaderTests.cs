/*
 * Checks that levelFader fades volume and alpha in, then out, and switches the active scene only
 * when the fade-out ends, for a preloaded scene and a scene that was not preloaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelFaderTests {

	[Theory]
	[InlineData("next")]
	[InlineData("other")]
	public void FadesVolumeInThenOutAndLoadsTheScene(string scene) {
		Engine.Reset("start", 1);
		levelFader fader = new GameObject("main").AddComponent<levelFader>();
		fader.preload("next");
		fader.fadeIn(1f, 0.8f);
		Assert.Equal(0f, AudioListener.volume);
		Host.Frames(30);
		Assert.InRange(AudioListener.volume, 0.35f, 0.45f);
		Assert.InRange(fader.alpha, 0.45f, 0.55f);
		Host.Frames(31);
		Assert.Equal(0.8f, AudioListener.volume, 3);
		Assert.Equal(0f, fader.alpha);

		fader.fadeOut(0.5f, scene);
		// Fifteen frames are half of the 0.5 s fade-out, so the volume is near half of 0.8 and the
		// scene is unchanged.
		Host.Frames(15);
		Assert.InRange(AudioListener.volume, 0.35f, 0.45f);
		Assert.Equal("start", SceneManager.GetActiveScene().name);
		Host.Frames(16);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1f, fader.alpha);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}
}
