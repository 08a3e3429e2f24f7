/*
 * Each frame picks, from targets, the creature whose rigidbody appears nearest the screen centre
 * within pixelWidth/MIN_DISTANCE_FRACTION. When two are close on screen, it prefers the one nearer
 * in world space; bestTarget and targetDistance hold the result.
 */
using UnityEngine;
using System.Collections;

public class screenSpacePointer : MonoBehaviour {

	/// <summary>
	/// Not filled here: it must be set before the first Update, and each entry needs a SeaCreature.
	/// </summary>
	public ArrayList targets;
	public Camera cameraComponent;
	public float MIN_DISTANCE_FRACTION = 4.0f;
	private Vector2 screenCenter;
	
	public float targetDistance;
	public GameObject bestTarget;
	
	// Use this for initialization
	void Start () {
		cameraComponent = gameObject.GetComponent<Camera>();
		// Cached once, so later resolution changes are not reflected.
		screenCenter = new Vector2(cameraComponent.pixelWidth/2,cameraComponent.pixelHeight/2);
		
		Debug.Log("Camera pixel size : " + cameraComponent.pixelWidth + " " + cameraComponent.pixelHeight);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		float minDist = cameraComponent.pixelWidth/MIN_DISTANCE_FRACTION;
		bestTarget = null;
		targetDistance = Mathf.Infinity;
		
		for(int n = 0; n < targets.Count; n++){
			GameObject cr = targets[n] as GameObject;
			Rigidbody crRB = cr.GetComponent<SeaCreature>().rb;
			
			Vector3 pos = cameraComponent.WorldToScreenPoint(crRB.position);
			// A negative z means behind the camera; it is read before pos is rebuilt as a Vector2,
			// which drops z.
			bool behindCam = (pos.z < 0);
			pos = new Vector2(pos.x, cameraComponent.pixelHeight - pos.y);
			float dist = Vector2.Distance(screenCenter,pos);
			float distTarg = Vector3.Distance(gameObject.transform.position,crRB.position);
			
			if(dist < minDist && !behindCam){
				
				// A candidate within pixelWidth/16 of the current limit wins only if it is nearer
				// in world space; one further inside wins outright. For example, at width 1600 the
				// limit is 400 and the band 100. A first target at 350 px is taken, a later one at
				// 300 px must be nearer in world, and one at 200 px wins outright.
				if(Mathf.Abs(dist - minDist) < cameraComponent.pixelWidth/(MIN_DISTANCE_FRACTION*4)){
					if(distTarg < targetDistance){
						targetDistance = distTarg;
						minDist = dist;
						bestTarget = crRB.gameObject;
					}else{
						Debug.Log(crRB.gameObject.name + " is closer to the center but not by much so I keep " + bestTarget.name + " which is closer");
					}
				}else{
					minDist = dist;
					bestTarget = crRB.gameObject;
					targetDistance = distTarg;
				}
			}
		}
	}
	
	/*
	* Returns value mapped from one range to another
	*/
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
	{
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		
		return(NewValue);
	}
}
