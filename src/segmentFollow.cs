using UnityEngine;
using System.Collections;

public class segmentFollow : MonoBehaviour {

	ArrayList states;
	// Use this for initialization
	void Start () {
		// The list goes into a local variable, so states stays null.
		ArrayList a = new ArrayList();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
