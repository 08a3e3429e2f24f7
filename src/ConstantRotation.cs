/*
 * Turns the object about a normalized axis, relative to its starting local rotation, by a fixed
 * angle each frame, and wraps the angle to zero at 360.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour {
	Quaternion initialRotation;
	float angleRot;
    public Vector3 axis = Vector3.one.normalized;
    public float deltaRotationAngle = 1f;

	void Start () {
        axis = axis.normalized;
        initialRotation = transform.localRotation;
	}
	
	void Update () {
		angleRot += deltaRotationAngle;
		if (angleRot >= 360) {
			angleRot = 0;
		}
        transform.localRotation = initialRotation * Quaternion.AngleAxis(angleRot, axis);
	}
}
