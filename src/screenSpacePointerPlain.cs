using UnityEngine;

public class screenSpacePointerPlain : MonoBehaviour {

	public GameObject[] targets;
	public Camera cameraComponent;
	private Vector2 screenCenter;

	public float MIN_DISTANCE_FRACTION = 4;

	// Use this for initialization
	void Start () {
		cameraComponent = gameObject.GetComponent<Camera>();
		// Captured once in Start, so if the camera's pixel size changes later the centre used for
		// picking is stale.
		screenCenter = new Vector2(cameraComponent.pixelWidth/2,cameraComponent.pixelHeight/2);
		Debug.Log("Camera pixel size : "+cameraComponent.pixelWidth+" "+cameraComponent.pixelHeight);
	}
	
	// Update is called once per frame
	void Update () {
		//this should go between pixelWidth/MIN_DISTANCE_FRACTION and 0
		float distanceFractionColor = cameraComponent.pixelWidth/MIN_DISTANCE_FRACTION;
		
		GameObject closestTarget = null;
		float closestDistance = Mathf.Infinity;
		
		for(int i=0; i<targets.Length; i++) {
			GameObject target = targets[i];
			//get the target position (in screen space) and check if it behind
			Vector3 targetScreenPosition = cameraComponent.WorldToScreenPoint(target.transform.position);
			bool isBehind = targetScreenPosition.z < 0;
			//flip the screen for comparison
			targetScreenPosition = new Vector2(targetScreenPosition.x,cameraComponent.pixelHeight-targetScreenPosition.y);
			
			//get distanc to centers and to player
			float distToCenter = Vector2.Distance(screenCenter, targetScreenPosition);
			float playerDistance = Vector3.Distance(gameObject.transform.position, target.transform.position);
			
			if(distToCenter<distanceFractionColor && !isBehind)  {
				//do we compare the distance with the other targets already looked at ?
				if(Mathf.Abs(distToCenter-distanceFractionColor)<cameraComponent.pixelWidth/(MIN_DISTANCE_FRACTION*4) ) {
					//yes, we keep the closest one
					if(playerDistance<closestDistance) {
						closestDistance = playerDistance;
						// Shrinking the threshold to this target's distance means later targets
						// must be nearer the centre to replace it.
						distanceFractionColor = distToCenter;
						closestTarget = target;
					} else {
						Debug.Log(target.name+" is closer to the center but not by much so I keep "+closestTarget.name+" which is closer");
					}
				} else {
					//no we just keep the closest
					distanceFractionColor = distToCenter;
					closestTarget = target;
					closestDistance = playerDistance;
				}
			}
			// Every target is reset to normal size and white each frame, so only the winner below
			// stays highlighted.
			target.transform.localScale = new Vector3(1,1,1);
			target.GetComponent<Renderer>().material.color = Color.white;
		}
		
		if(closestTarget!=null) {
			Debug.Log(closestTarget+" is the best target");
			closestTarget.transform.localScale = new Vector3(2,2,2);
			// Maps centre distance to 0..1 backwards: at the centre gives 1 (full red), at
			// pixelWidth/MIN_DISTANCE_FRACTION gives 0 (white).
			float mappedDistance = map(distanceFractionColor, cameraComponent.pixelWidth/MIN_DISTANCE_FRACTION,0,0,1);
			closestTarget.GetComponent<Renderer>().material.color = Color.Lerp(Color.white, Color.red, mappedDistance); 
		}
	}
	
	 /// <summary>
	 /// Linear remap; for example map(5,0,10,0,1) returns 0.5. OldMin equal to OldMax divides by
	 /// zero.
	 /// </summary>
	 public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
	 {
	     float OldRange = OldMax - OldMin;
	     float NewRange = NewMax - NewMin;
	     float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
	 
	     return(NewValue);   
	 }
	}
