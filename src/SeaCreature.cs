using UnityEngine;
using System.Collections;

/// <summary>
/// Swims along its facing; once eaten it leaves the shared list and is destroyed.
/// </summary>
public class SeaCreature : MonoBehaviour {

	public Rigidbody rb;
	public ArrayList slugs;
	public bool eaten;
	private float speed = 0.5f;

	void Awake () {
		rb = gameObject.GetComponent<Rigidbody>();
	}

	void Update () {
		if(eaten){
			slugs.Remove(gameObject);
			Destroy(gameObject);
		}else{
			rb.velocity = transform.forward * speed;
		}
	}
}
