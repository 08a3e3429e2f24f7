using UnityEngine;

public class triloPiece : MonoBehaviour {

	Rigidbody rb;
	Renderer r;
	public float count = 10;
	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody>();
		r = gameObject.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		rb.AddForce(new Vector3(0,-0.01f,0));
		count -= Time.deltaTime;

		// Fades out over the last second of count, then removes the object.
		if(count<0) {
			Destroy(gameObject);
		} else if(count<1) {
			Color a = r.material.color;
			a.a = count;
			r.material.color = a;
		}
	}
}
