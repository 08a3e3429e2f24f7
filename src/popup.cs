/*
 * Grows a popup from zero to its authored scale and keeps it while the camera looks at it. It
 * shrinks and destroys itself once the view turns more than closeAngle away. Start also picks a
 * random background colour and freezes the logos animation on a random frame.
 */
using UnityEngine;

public class popup : MonoBehaviour {

	public GameObject window;
	public GameObject background;
	public GameObject logos;
	public GameObject player;
	public float openSpeed = 0.5f;
	public float closeSpeed = 1.0f;
	public float count;
	public string state;
	public float closeAngle = 45.0f;

	public Vector3 targetScale;
	public Camera camera;

	private Material bgMat;

	public Color[] colors;

	// Use this for initialization
	void Start () {

        player = GameObject.Find("player");

		window = gameObject.transform.Find("window").gameObject;
		background = gameObject.transform.Find("background").gameObject;
		logos = gameObject.transform.Find("logos").gameObject;

		targetScale = gameObject.transform.localScale;
		gameObject.transform.localScale = Vector3.zero;

		// count runs down from openSpeed, and the state string selects what Update does.
		count = openSpeed;
		state = "open";

		Animator anim = logos.GetComponent<Animator>();

		anim.speed = 0;
		// Speed 0 with a random normalised time holds one fixed frame of the logos state.
		anim.Play("logos",-1,Random.Range(0,1.0f));

		camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		background.GetComponent<SpriteRenderer>().color = colors[Random.Range(0,colors.Length)];
	}
	
	// Update is called once per frame
	void Update () {
		
		if(state == "open"){
			if(count > 0){
				float perc = map(count,openSpeed,0,0,1.0f);
				// Smootherstep (6t^5 - 15t^4 + 10t^3) eases in and out; t = 0.25 gives about 0.10
				// and t = 0.5 gives 0.5.
				perc = perc*perc*perc*(perc*(6.0f*perc-15.0f)+10.0f);
				
				gameObject.transform.localScale = Vector3.Lerp(Vector3.zero,targetScale,perc);
				count -= Time.deltaTime;
				if(count < 0){
					state = "stay";
				}
			}
		}

		if(state == "close"){
			if(count > 0){
				float perc = map(count,closeSpeed,0,0,1.0f);
				perc = perc*perc*perc*(perc*(6.0f*perc-15.0f)+10.0f);

				gameObject.transform.localScale = Vector3.Lerp(targetScale,Vector3.zero,perc);
				count -= Time.deltaTime;
				if(count < 0){
					Destroy(gameObject);
				}
			}
		}

		// Close when you look away
		Vector3 camDir = gameObject.transform.position - camera.transform.position;
		Vector3 forward = camera.transform.forward;
		float difAngle = Vector3.Angle(camDir,forward);
		// The check runs in every state but close, so looking away while opening also starts
		// closing, which shrinks from targetScale.
		if(difAngle > closeAngle && state != "close"){
			close();
		}
    }

	public void close(){
		count = closeSpeed;
		state = "close";
	}
	
	/*
	 * Returns value mapped from one range to another
	 */
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
	{
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		
		return(NewValue);
	}
}
