/*
 * Animates a shaft each frame by scrolling the material's _offsetY, pulsing its _opacity and
 * turning the object in the horizontal plane relative to target. Start randomises both timers so
 * that instances fall out of step, and it sets a random x scale. Update adds frame time to each
 * timer, wraps it with modulo and rescales it through map.
 */
using UnityEngine;

public class shaftAnimator : MonoBehaviour {

	float count;
	float countAlpha; 
	public float SPEED = 5;
	public float maxOffset = 2;

	public float ALPHA_FREQUENCY = 6;
	public float MIN_ALPHA;
	public float MAX_ALPHA = 0.6f;

	Material mat;
	public GameObject target;
	// Use this for initialization
	void Start () {
		count = Random.Range(0,SPEED);
		countAlpha = Random.Range(0,ALPHA_FREQUENCY);

		mat = gameObject.GetComponent<Renderer>().material;
		// This is the integer overload, so the length is a whole number from 10 to 19.
		float randomLength = Random.Range(10,20);
		transform.localScale = new Vector3(randomLength,transform.localScale.y,transform.localScale.z);
	}
	
	// Update is called once per frame
	void Update () {
		count += Time.deltaTime;
		countAlpha += Time.deltaTime;

		float countTemp = count%SPEED;
		float offset = map(countTemp,0,SPEED,0,maxOffset);
		mat.SetFloat("_offsetY",offset);

		countTemp = countAlpha%ALPHA_FREQUENCY;
		float mappedAlpha = map(countTemp,0,ALPHA_FREQUENCY,0,Mathf.PI*2);
		float a = Mathf.Cos(mappedAlpha);
		// The cosine range -1..1 becomes MIN_ALPHA..MAX_ALPHA, so with the defaults a cosine of 0
		// gives 0.3.
		float alphaComputed = map(a,-1,1,MIN_ALPHA,MAX_ALPHA);
		mat.SetFloat("_opacity",alphaComputed);

		Vector3 directorVector, targetPositionSameY;
		Quaternion wantedRotation;

		Vector3 targetPosition = target.transform.position;
		targetPositionSameY = new Vector3(targetPosition.x,transform.position.y,target.transform.position.z);
		// The vector runs from the target to this object, so forward ends up facing away from the
		// target.
		directorVector = transform.position-targetPositionSameY;
		wantedRotation = Quaternion.LookRotation(directorVector );
		transform.rotation = wantedRotation;
	}

	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
	 {
	     float OldRange = OldMax - OldMin;
	     float NewRange = NewMax - NewMin;
	     float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
	 
	     return(NewValue);   
	 }
}
