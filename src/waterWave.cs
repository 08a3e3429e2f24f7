using UnityEngine;

public class waterWave : MonoBehaviour {

	public float speed = 1.0f;
	public float height = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A larger speed gives a slower wave; a speed of 0 divides by zero.
		float wantedY = Mathf.Sin(Time.realtimeSinceStartup/speed)*height;
		// Replaces Y outright, so any height set in the scene is lost.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x,wantedY,gameObject.transform.position.z);
	}
}
