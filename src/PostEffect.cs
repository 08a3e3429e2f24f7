/*
 * Blits every rendered camera frame through the assigned material, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostEffect : MonoBehaviour {
	public Material effect;

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
        Graphics.Blit(source, destination, effect);
	}
}
