/*
 * Scales a billboard in and out with an eased tween and reacts to being looked at. open and close
 * start the tween, which Update plays out through counter. watched starts a countdown on
 * watchCount, which Update runs down only while the billboard is open. When the countdown ends,
 * the billboard returns home and logoScript gets a slower random delay and a lower volume. Start
 * must run first, because open and watched both read initialScale.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	public bool isOpen;
	Vector3 initialScale;
	Vector3 initialPosition;
	Vector3 forwardPosition;
	float counter;
	float tweenTime = 1.0f;

	public AudioSource audioSource;

	// watch duration
	public float WATCH_DURATION = 0.3f;
	public float watchCount ;

	public logoCycle logoScript;

	public float MIN_SPEED =0.3f;
	public float MAX_SPEED =2.0f;
	public float OPEN_SPEED=0.2f;
	public float oscillation;
	public bool isWatched;
	// Use this for initialization
	void Start () {
		isOpen = false;
		initialScale = this.gameObject.transform.localScale;
		initialPosition = this.gameObject.transform.position;		
		// Sets the watched position 0.1 to 0.2 units back along the object's own forward axis,
		// chosen once per object.
		forwardPosition = this.gameObject.transform.position - this.gameObject.transform.forward * Random.Range(0.1f,0.2f);
		this.gameObject.transform.localScale = Vector3.zero;
		counter = 0;
		audioSource.enabled = false;
		watchCount = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// pop open 
		if(counter >0){
			counter -=Time.deltaTime;
			// set the back to 0 to 1 for the calculations
			float time = map(counter,tweenTime,0f,0,1);
			// ease in/ease out 
			time = time*time*time*(time *(6.0f*time-15.0f) + 10.0f);
			// clamb it in case the easing affsets it
			time = Mathf.Clamp(time,0f,1f);
			if(isOpen){
				this.gameObject.transform.localScale = Vector3.Lerp(Vector3.zero,initialScale,time);
			}
			if(!isOpen){
				this.gameObject.transform.localScale = Vector3.Lerp(initialScale,Vector3.zero,time);
			}
		}

		// gaze action
		if(watchCount >0f && isOpen){
			watchCount -= Time.deltaTime;
			// During the first half of the countdown, the scale and position set by watched stay
			// as they are. In the second half, scale goes from 1.5x to 1x. Position starts about
			// 44% of the way home (0.5 against 0.9 of the duration) and reaches initialPosition.
			if(watchCount >0f && watchCount <WATCH_DURATION *0.5f){
				this.gameObject.transform.localScale = initialScale *(map(watchCount,WATCH_DURATION *0.5f,0f,1.5f,1f));
				float tempTime = map(watchCount,WATCH_DURATION*0.9f,0f,0f,1f);
				this.gameObject.transform.position = Vector3.Lerp(forwardPosition,initialPosition,tempTime);
			}
			// finish for the watchcycle 
			else if(watchCount < WATCH_DURATION *0.5f){
				watchCount = 0f;
				this.gameObject.transform.position = initialPosition;
				this.logoScript.delay = Random.Range(MIN_SPEED,MAX_SPEED);
				logoScript.targetVolume = 0.5f;
				isWatched = false;
			}
		}

		// oscillate 
		if(isWatched){
			oscillation+=Time.deltaTime*10f;
			float tempCos = Mathf.Cos(oscillation);
			// The phase advances 10 radians per second, and its cosine maps to a 1.0x to 1.2x
			// scale, so one pulse lasts about 0.63 seconds.
			float tempTime = map(tempCos,-1,1f,1.0f,1.2f);
			this.gameObject.transform.localScale = initialScale *tempTime;
		}
	}

// open / close the field
	public void open(){
		this.gameObject.transform.localScale = initialScale;
		isOpen = true;
		counter = tweenTime;

		audioSource.enabled = true;

	}
	public void close(){
		this.gameObject.transform.localScale = Vector3.zero;
		isOpen = false;
		counter = tweenTime;
		audioSource.enabled = false;

	}

// when we're looking at the object the pulsing should start and the object should move closer
	public void watched(){
		watchCount = WATCH_DURATION;
		this.gameObject.transform.position = forwardPosition;
		this.gameObject.transform.localScale = initialScale*1.5f;
		logoScript.delay = OPEN_SPEED;
		logoScript.targetVolume = 1f;
		isWatched = true;
	}





	// map function
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return(NewValue);
}


}
