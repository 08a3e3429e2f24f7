using UnityEngine;

/// <summary>
/// A person in the elevator; the gaze raises xRay, which shows through the "_xRay" value of every
/// renderer beneath it.
/// </summary>
public class ElevatorPerson : MonoBehaviour {

	public float xRay;
	private Component[] renderers;

	void Start () {
		renderers = GetComponentsInChildren<Renderer>();
	}

	void Update () {
		foreach(Renderer curRend in renderers){
			curRend.material.SetFloat("_xRay", Mathf.Clamp01(xRay));
		}
	}
}
