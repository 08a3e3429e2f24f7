using UnityEngine;

/// <summary>
/// Adds one degree of yaw every frame, so speed depends on frame rate.
/// </summary>
public class rotatePlanet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		gameObject.transform.rotation = Quaternion.Euler(gameObject.transform.rotation.eulerAngles.x,gameObject.transform.rotation.eulerAngles.y + 1,gameObject.transform.rotation.eulerAngles.z);
	}
}
