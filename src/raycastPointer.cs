/*
 * Casts a ray along this object's forward axis each frame, up to maxDistance, and logs the name
 * and tag of the first collider hit. With showDebugRay on, it also draws the ray in blue for
 * debugRayDuration seconds.
 */
using UnityEngine;

public class raycastPointer : MonoBehaviour {

	public bool showDebugRay;
	public float maxDistance = 20.0f;
	public float debugRayDuration = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(showDebugRay){
			Debug.DrawRay(gameObject.transform.position,gameObject.transform.forward * maxDistance, Color.blue,debugRayDuration);
		}

		Ray pointer = new Ray(gameObject.transform.position,gameObject.transform.forward);
		
		RaycastHit hit;
		
		if(Physics.Raycast (pointer, out hit,maxDistance)){

			GameObject hitObject = hit.collider.gameObject;
			Debug.Log("We hit a " + hitObject.name + " tagged " + hitObject.tag);
		}

	}
}
