/*
 * Fades a ScreenOverlay between intensity 0 and -3. close(d) darkens and open(d) brightens over d
 * seconds, eased by 1-cos(t·π/2).
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class blinkCamera : MonoBehaviour {

	public ScreenOverlay overlay;
	public float counter; 
	public float blinkDuration;
	public bool isClosing;

	void Awake () {
		isClosing=false;
		counter =0f;
		overlay = gameObject.GetComponent<ScreenOverlay>(); 
		
	}

	// Update is called once per frame
	void Update () {
		if(counter >0){
			counter -=Time.deltaTime;
			// Clamping to zero makes the last frame land exactly on -3 when closing or 0 when
			// opening; a duration of zero or less never starts the fade.
			if(counter<0){
				counter = 0;
			}
			float tempTime;
			if(isClosing){
			// Halfway through closing, t is 0.5, eases to 0.29, and gives intensity about -0.88.
			tempTime = map(counter,blinkDuration,0,0,1);
				tempTime = 1.0f - Mathf.Cos(tempTime*Mathf.PI*0.5f);
			overlay.intensity =  Mathf.Lerp(0f,-3f,tempTime);
			}
			else{
				tempTime = map(counter,blinkDuration,0,1,0);
				tempTime = 1.0f - Mathf.Cos(tempTime*Mathf.PI*0.5f);
			overlay.intensity =  Mathf.Lerp(0f,-3f,tempTime);
			}
		}
	}

	public void close(float d){
		blinkDuration = d;
		counter = d;
		isClosing = true;
	}
	public void open(float d){
		blinkDuration = d;
		counter = d;
		isClosing = false;
		overlay.intensity = -2.5f;
	}
	// map function
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return(NewValue);
	}
}
