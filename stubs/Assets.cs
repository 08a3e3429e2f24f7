// Stand-ins for the UI text component and for the outside assets the scripts use: the standard
// image effects (fields only), Vectrosity's VectorLine and SENBDLMainCube. Written from src/'s calls.
namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text;
		public Color color = Color.white;
		Color fadeFrom, fadeTo;
		float fadeTime, fadeDuration;

		// The colour moves to targetColor over duration seconds.
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) {
			fadeFrom = color;
			fadeTo = targetColor;
			fadeTime = 0;
			fadeDuration = duration;
			if (duration <= 0) color = targetColor;
		}

		void Update() {
			if (fadeTime >= fadeDuration) return;
			fadeTime += Time.deltaTime;
			color = Color.Lerp(fadeFrom, fadeTo, fadeTime / fadeDuration);
		}
	}
}

namespace UnityStandardAssets.ImageEffects {
	using UnityEngine;

	public class DepthOfField : MonoBehaviour {
		public Transform focalTransform;
	}

	public class ScreenOverlay : MonoBehaviour {
		public float intensity = 1;
	}

	public class ColorCorrectionCurves : MonoBehaviour {
		public float saturation = 1;
	}
}

namespace Vectrosity {
	using UnityEngine;

	public class VectorLine {
		static Camera camera3D;
		public static void SetCamera3D(Camera camera) { camera3D = camera; }
	}
}

public class SENBDLMainCube : UnityEngine.MonoBehaviour { }
