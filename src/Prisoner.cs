using UnityEngine;

/// <summary>
/// One prisoner in a cell: its pose group, whether it disobeys, how long it has been watched, and
/// its animation.
/// </summary>
public class Prisoner : MonoBehaviour {

	public GameObject cell;
	// Poses are the cell's children named state_0, state_1 and state_2.
	public string state = "obedient";
	public bool disobedient;
	public bool dead;
	public float exposure;
	public float MAX_EXPOSURE = 3f;
	public Animator anim;
	public Renderer mesh;

	void Awake () {
		anim = gameObject.GetComponent<Animator>();
		mesh = gameObject.GetComponent<Renderer>();
	}

	public void makeDisobedient(bool disob) {
		disobedient = disob;
		if (disob) {
			state = "disobedient";
		} else {
			state = "obedient";
		}
	}

	public void stopAnimation() {
		anim.speed = 0f;
	}

	public void resumeAnimation() {
		anim.speed = 1f;
	}

	public void die() {
		dead = true;
		anim.Play("death");
	}
}
