using UnityEngine;

/// <summary>
/// Image effect of the island camera: draws the overlay material at the given intensity.
/// </summary>
[ExecuteInEditMode]
public class IslandOverlay : MonoBehaviour {
	public Material material;
	public float intensity;

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_Intensity", intensity);
		Graphics.Blit(source, destination, material);
	}
}
