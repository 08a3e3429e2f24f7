using UnityEngine;

public class slugCam : MonoBehaviour {

	public GameObject target;
	public float offX = 2;
	public float offZ = 2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Height is never changed; only X and Z follow the target.
		gameObject.transform.position = new Vector3(target.transform.position.x+offX,gameObject.transform.position.y,target.transform.position.z+offZ);
	}
}
