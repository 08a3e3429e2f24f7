using UnityEngine;

/// <summary>
/// Left click kills the assigned character.
/// </summary>
public class mementoMain : MonoBehaviour {

	public GameObject character;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			character.GetComponent<Prisoner>().die();
		}


	}
}
