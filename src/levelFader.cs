using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the scene in from black and out to black together with the listener volume, then loads
/// the next scene, using the preloaded one when it is the same.
/// </summary>
public class levelFader : MonoBehaviour {

	public float alpha = 1f;
	private float fadeDuration;
	private float fadeCount;
	private float startAlpha;
	private float endAlpha;
	private float startVolume;
	private float endVolume;
	private string nextScene;
	private string preloadedScene;
	private AsyncOperation preloading;

	public void preload(string scene){
		preloadedScene = scene;
		preloading = SceneManager.LoadSceneAsync(scene);
		preloading.allowSceneActivation = false;
	}

	public void fadeIn(float duration, float volume){
		fade(duration, 1f, 0f, 0f, volume, null);
	}

	public void fadeOut(float duration, string scene){
		fade(duration, alpha, 1f, AudioListener.volume, 0f, scene);
	}

	void fade(float duration, float fromAlpha, float toAlpha, float fromVolume, float toVolume, string scene){
		fadeDuration = duration;
		fadeCount = duration;
		startAlpha = alpha = fromAlpha;
		endAlpha = toAlpha;
		startVolume = AudioListener.volume = fromVolume;
		endVolume = toVolume;
		nextScene = scene;
	}

	void Update () {
		if(fadeCount > 0){
			fadeCount -= Time.deltaTime;
			float t = Mathf.Clamp01(1f - fadeCount/fadeDuration);
			alpha = Mathf.Lerp(startAlpha, endAlpha, t);
			AudioListener.volume = Mathf.Lerp(startVolume, endVolume, t);

			if(fadeCount <= 0 && nextScene != null){
				if(preloading != null && preloadedScene == nextScene){
					preloading.allowSceneActivation = true;
				}else{
					SceneManager.LoadScene(nextScene);
				}
			}
		}
	}

	// The black cover over the whole screen.
	void OnGUI () {
		if(alpha > 0){
			GUI.color = new Color(0, 0, 0, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
		}
	}
}
