using UnityEngine;

/// <summary>
/// Spins the object 20 degrees per second about its y axis.
/// </summary>
public class oculusRotate : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.Rotate(0,20  * Time.deltaTime,0);
	}
}
