/*
 * When digitize is called, the landmark plays its AudioSource, swaps child materials for a loaded
 * dissolve material that keeps their colors, and starts a two-second countdown. Update then
 * advances the dissolve, or fades alpha for renderers left unswapped, and deactivates the object
 * once the countdown reaches zero.
 */
using UnityEngine;

public class Landmark : MonoBehaviour {

	public bool digitized;
	public Material dissolveMaterial;
	public float dissolveCount;
	float DISSOLVE_DURATION = 2.0f;

	Component[] renderers; 

	// Use this for initialization
	void Start () {
		digitized = false;
		DISSOLVE_DURATION = 2.0f;
		dissolveMaterial = Resources.Load("dissolveGradient") as Material;
		dissolveCount = 0.0f;
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(dissolveCount > 0.0f){
			dissolveCount -= Time.deltaTime;
			// The countdown runs from 2 to 0, so this gives progress from 0 to 1; 1.5 seconds left
			// maps to 0.25.
			float dissolveProgress = map (dissolveCount, DISSOLVE_DURATION, 0.0f, 0.0f, 1.0f);
			//translate into an eased value
			dissolveProgress = 1-Mathf.Cos(dissolveProgress*Mathf.PI*.5f);
			// Easing turns 0.25 into about 0.08; clamping covers the overshoot above 1 when the
			// last frame pushes dissolveCount below zero.
			dissolveProgress = Mathf.Clamp01(dissolveProgress);
			foreach(Renderer curRend in renderers){
				if(curRend.material.HasProperty("_topcolor")){
					curRend.material.SetFloat("_dissolve", dissolveProgress);
				} else { 
					Color materialColor;
					materialColor = curRend.material.color;
					// Alpha runs the other way, from 1 down to 0.
					materialColor.a= Mathf.Clamp01(map(dissolveCount, DISSOLVE_DURATION, 0.0f, 1.0f, 0.0f));
					curRend.material.color = materialColor;
				}
				if(dissolveCount <= 0){//turn off the object when the dissolve completes
					gameObject.SetActive(false);
				}
			}
		}
	}

	public void digitize() {
		gameObject.GetComponent<AudioSource>().Play();
		digitized = true;
		dissolveCount = DISSOLVE_DURATION;
		foreach(Renderer curRend in renderers){
			if(curRend.material.HasProperty("_topcolor")){
				Color topColor= curRend.material.GetColor("_topcolor");
				Color bottomColor = curRend.material.GetColor("_bottomcolor");
				float newSize = curRend.material.GetFloat("_size");
				
				// Assigning the material drops its gradient values, so they are read first and
				// copied back.
				curRend.material = dissolveMaterial;
				curRend.material.SetColor("_topcolor", topColor);
				curRend.material.SetColor("_bottomcolor", bottomColor);
				curRend.material.SetFloat("_size", newSize);
			} else if (curRend.material.color != Color.white) {
				Color newColor;
				newColor = curRend.material.color;
				curRend.material = dissolveMaterial;
				curRend.material.SetColor("_topcolor", newColor);
				curRend.material.SetColor("_bottomcolor", newColor);
			}
		}
	}

	/// <summary>
	/// Linearly remaps without clamping; reversed ranges such as 2 to 0 work.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax){
		float OldRange = OldMax - OldMin;
		float NewRange = NewMax - NewMin;
		float NewValue = ((OldValue - OldMin) * NewRange) / OldRange + NewMin;
		return NewValue;
	}
}
