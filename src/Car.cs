/*
 * Runs the lights of a short-lived car. A lens flare and trail dim with the player's distance,
 * fade in over the first second of life and out over the last. They shift between white when the
 * player is ahead of the car and red when behind. Update destroys the object once selfDestruct
 * passes zero.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	public GameObject player;

	public GameObject carObject;
	
	public Camera cam;
	LensFlare lensFlare;

	int cycles =0;
	float trailTime;
	public float maxIntensity = 1f;
	public float minIntensity = 0.1f;
	public float maxDistance = 40f;

	TrailRenderer trail;
	public float selfDestruct = 2f;
	float selfDestructTime;
	bool front;
	float colorCounter;

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("player");
		cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		carObject = this.gameObject.transform.Find("car").gameObject;
		lensFlare =  carObject.GetComponent<LensFlare>();
		selfDestructTime = selfDestruct;

		// The trail stays off with zero length until the third Update, which restores the saved
		// time.
		carObject.GetComponent<TrailRenderer>().enabled = false;
		trailTime = carObject.GetComponent<TrailRenderer>().time;
		carObject.GetComponent<TrailRenderer>().time = 0f;
		trail = carObject.GetComponent<TrailRenderer>();
		cycles =0;


		// set the front color 
		Vector3 cameraToCar = player.transform.position - transform.position;
		Vector3 carForward = transform.forward;
		float angle = Vector3.Angle(cameraToCar,carForward);
		if(angle <90f){
			trail.material.SetColor("_TintColor",Color.white);
			lensFlare.color = Color.white;
			front = true;
		}
		else{
			trail.material.SetColor("_TintColor",Color.red);
			lensFlare.color =Color.red;
			front =false;
		}

		colorCounter = -1f;
	}
		

	
	// Update is called once per frame
	void Update () {
		cycles++;
		if(cycles == 3){
			carObject.GetComponent<TrailRenderer>().time = trailTime;
			carObject.GetComponent<TrailRenderer>().enabled = true;
		}
		//Set the flare intensity
		float distance = Vector3.Distance(player.transform.position,this.gameObject.transform.position);
		// Brightness falls linearly with distance (20 units gives 0.55) and is clamped to the
		// intensity limits. It is recomputed every frame, so the multipliers below don't compound.
		float effectFactor = map(distance,0f,maxDistance,maxIntensity,minIntensity);
		effectFactor = Mathf.Clamp(effectFactor,minIntensity,maxIntensity);
		lensFlare.brightness = effectFactor;

		Vector3 cameraToCar = player.transform.position - transform.position;
		Vector3 carForward =transform.forward;
		float angle =Vector3.Angle(cameraToCar,carForward);

		// set the lens flar/trail color to white if we're looking from the front and red if we're looking at the rear.
		Vector3 carScreenPoint =cam.WorldToViewportPoint(carObject.transform.position);
		// Color only changes while the car is inside the viewport and in front of the camera.
		if(carScreenPoint.x > 0f && carScreenPoint.x <1f &&
		   carScreenPoint.y >0f && carScreenPoint.y <1f &&
		   carScreenPoint.z >0f){
		   if(angle<90f && !front){
				// The first frame after the player changes side only arms a one-second countdown.
				// colorCounter is left negative after each finished change, so the next change
				// starts fresh.
				if(colorCounter <0f){
					colorCounter = 1f;
				}
				else{
					Color c = Color.Lerp(Color.white,Color.red,colorCounter);
					trail.material.SetColor("_TintColor",c);
					lensFlare.color = c;
					colorCounter -=Time.deltaTime;
					if(colorCounter <0f){
						front = true;
					}
				}
			}
		   if(angle >90f && front){
				if(colorCounter < 0f){
					colorCounter = 1f;
				}
				else{
					Color c = Color.Lerp (Color.red,Color.white,colorCounter);
					trail.material.SetColor("_TintColor",c);
					lensFlare.color = c;
					colorCounter -= Time.deltaTime;
					if(colorCounter <0f){
						front =false;
					}
				}
			}
		}
		
		selfDestruct -= Time.deltaTime;
		// In the last second, the trail shortens to zero and brightness scales by the seconds
		// left.
		if(selfDestruct <1f){
			trail.time = map (selfDestruct,1,0,trailTime,0);
		lensFlare.brightness = lensFlare.brightness*selfDestruct;
		}

		// During the first second of life, after the third frame, trail length and brightness grow
		// from zero to full.
		if(selfDestruct >selfDestructTime-1f && cycles >3){
			trail.time = map(selfDestruct,selfDestructTime,selfDestructTime-1f,0,trailTime);
			lensFlare.brightness = lensFlare.brightness * map(selfDestruct,selfDestructTime,selfDestructTime-1f,0,1);
		}

		// selfDestruct the car once the selfDestruct is over		
		if(selfDestruct <0f){
			Destroy (this.gameObject);
		}
	}
	// map function
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return(NewValue);
	}
	
}
