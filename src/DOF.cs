/*
 * Each frame casts a ray along the camera's forward axis, moves focus to the hit point and makes
 * it the DepthOfField focal target; with no hit, the target is cleared.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DOF : MonoBehaviour
{
	public GameObject camera;
	public Transform focus;
	private DepthOfField DOFScript;

	void Start ()
	{
		DOFScript = camera.GetComponent<DepthOfField> ();
	}
	
	void Update ()
	{
		Ray r = new Ray (camera.transform.position, camera.transform.forward); 
			
		RaycastHit hitInfo = new RaycastHit ();
		if (Physics.Raycast (r, out hitInfo, Mathf.Infinity)) {
			focus.position = hitInfo.point;
			DOFScript.focalTransform = focus;
			
					} else {
			DOFScript.focalTransform = null;
		}
	}
}
