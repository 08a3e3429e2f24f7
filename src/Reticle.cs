/*
 * Puts the reticle on the camera's forward ray, at the first hit or at 95% of the far clip plane.
 * It turns it from the camera and scales it with distance.
 */
using UnityEngine;

public class Reticle : MonoBehaviour {
	public Camera CameraFacing;
	public float size = 1f;
	private Vector3 originalScale;

	// Use this for initialization
	void Start () {
		originalScale = transform.localScale;

		
	}
	
	// Update is called once per frame
	void Update () {

		RaycastHit hit;

		float distance;
		if(Physics.Raycast(new Ray(CameraFacing.transform.position,CameraFacing.transform.rotation * Vector3.forward),out hit)){
			distance = hit.distance;
		}
		else{
			distance = CameraFacing.farClipPlane * 0.95f;
		}

		transform.position = CameraFacing.transform.position +CameraFacing.transform.rotation * Vector3.forward * distance;
		transform.LookAt (CameraFacing.transform.position);
		transform.Rotate (0f, 180f, 0f);

		// Nearer than 10 units, the size is boosted by 1+5e^-d, so d=1 scales by about 2.84.
		if (distance < 10){
			distance = distance * (1 + 5*Mathf.Exp(-distance));
		}
		transform.localScale = originalScale* distance *size ;
	}
}
