/*
 * Drives a tour of five named landmarks. Each frame, Update picks the undigitized landmark nearest
 * the screen centre and pulls the player toward it. It raises a phone view while a landmark is
 * within range and digitizes the landmark once the player is close enough. Start caches scene
 * objects by name and seeds Perlin noise for the phone's shake. A post-shot timer holds movement
 * and keeps the phone up while the flash fades. Once the souvenir count reaches the list size, a
 * three-second countdown starts a fade to another scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.VR;
using UnityEngine.SceneManagement;

public class mainItaly : MonoBehaviour {


	public GameObject player;
	public GameObject camera;
	public GameObject phone;
	public Camera cameraComponent;

	/// <summary>
	/// Per-run seeds, so each axis of the phone's Perlin shake follows a different noise row.
	/// </summary>
	private float rnd1;
	private float rnd2;
	private float rnd3;

	public ArrayList landmarks;
	public CharacterController characterController;
	public float phoneDistance = 1f;
	public float drunk = 1f;
	public float shaky = 1f;

	public float MAX_ANGLE = 30f;
	public float MAX_SPEED = 0.6f;

	public float MIN_SPEED;

	public float CAMERA_DISTANCE = 20f;
	/// <summary>
	/// Seconds taken to raise or lower the phone; cameraCount runs between zero and this value.
	/// </summary>
	private float CAMERA_PULL_TIME = 0.5f;
	public float PHOTO_DISTANCE = 10f;

	/// <summary>
	/// Landmarks are aimed at and measured from this far above their pivot.
	/// </summary>
	private float PICTURE_Y_OFF = 2f;

	private bool cameraOn;
	private float cameraCount;
	public float POST_SHOT = 1f;
	/// <summary>
	/// Counts down from POST_SHOT after a photo; while it is positive the flash fades, movement
	/// stops and the phone stays up.
	/// </summary>
	private float postShotCount;

	public float PLAYER_Y = 0.8f;

	private Material flash;
	private Camera phoneCameraComponent;


	//Screenshot Code
	public int screenShotNum;
	public bool screenRecording;

	public AudioSource teleportSound;
	public AudioSource movementSound;
	public AudioSource ambientSound;

	public float teleportTargetVolume;
	public float movementTargetVolume;
	public float movementTargetPitch;

	private int souvenirs;

	/// <summary>
	/// Countdown to the closing fade; zero means no fade is pending.
	/// </summary>
	private float counter;

	void Awake () {
		souvenirs = 0;
		counter = 0;
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;

		if (VRSettings.loadedDevice != VRDeviceType.None) {
			Application.targetFrameRate = 90;
		} else {
			Application.targetFrameRate = 60;
		}

		AudioListener.volume = 0;
	}

	void Start () {
		player = GameObject.Find ("player");
		phone = GameObject.Find ("phone");
		camera = GameObject.Find ("Main Camera");
		flash = GameObject.Find ("phoneFlash").GetComponent<Renderer>().material;
		phoneCameraComponent = GameObject.Find ("phoneCamera").GetComponent<Camera>();

		teleportSound = GameObject.Find("teleportSound").GetComponent<AudioSource>();
		movementSound = GameObject.Find("movementSound").GetComponent<AudioSource>();
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();

		cameraComponent = camera.GetComponent<Camera>();
		characterController = player.GetComponent<CharacterController>();

		rnd1 = Random.Range(0f, 100f);
		rnd2 = Random.Range(0f, 100f);
		rnd3 = Random.Range(0f, 100f);

		landmarks = new ArrayList();


		// GameObject.Find returns null for a missing name; Update skips null entries.
		landmarks.Add (GameObject.Find ("ferrara"));
		landmarks.Add (GameObject.Find ("firenze"));
		landmarks.Add (GameObject.Find ("pisa"));
		landmarks.Add (GameObject.Find ("roma"));
		landmarks.Add (GameObject.Find ("puglia"));

		cameraOn = false;
		cameraCount = 0;

		teleportTargetVolume = 0;
		movementTargetVolume = 0;
		movementTargetPitch = 0;

		gameObject.GetComponent <levelFader> ().preload ("adLand");
		gameObject.GetComponent <levelFader> ().fadeIn (2f, 1f);
	}
	
	// Update is called once per frame
	void Update () {


		// The fade fires on the frame the countdown first drops below zero; later frames skip this
		// block because counter is no longer positive.
		if (counter > 0) {
			counter -= Time.deltaTime;

			if (counter < 0) {
				gameObject.GetComponent <levelFader> ().fadeOut (1f, "adLand");
			}
		}

		float cameraDist = Mathf.Infinity;
		// Landmarks must lie within a fifth of the screen width of the centre to be candidates.
		float cameraDistScreen = cameraComponent.pixelWidth / 5;
		float closestDistScreen = cameraDistScreen;

		GameObject currentTarget = null;
		Landmark landmark = null;


		for (var i = 0; i < landmarks.Count; i++) {

			GameObject lm = landmarks[i] as GameObject;
			landmark = null;

			if (lm != null) {
				landmark = lm.GetComponent<Landmark>();
			}

			if (landmark != null && !landmark.digitized) {
					
				Vector3 posInWorld = lm.transform.position;
				posInWorld = new Vector3 (posInWorld.x, lm.transform.position.y + PICTURE_Y_OFF, posInWorld.z);



				Vector3 screenPoint = cameraComponent.WorldToScreenPoint (posInWorld);
				float distanceTo = Vector2.Distance (new Vector2 (screenPoint.x, screenPoint.y), 
				                                    new Vector2 (cameraComponent.pixelWidth / 2, cameraComponent.pixelHeight / 2));	
				float distanceTotal = Vector3.Distance (posInWorld, camera.transform.position);

				// Only landmarks in the middle three fifths of the screen height can be chosen.
				bool shotable = screenPoint.y < cameraComponent.pixelHeight - cameraComponent.pixelHeight / 5 
									&& screenPoint.y > (cameraComponent.pixelHeight / 5);


				// A candidate must be in front of the camera and closer to centre than the best so
				// far. When the two are within 10 pixels on screen, the nearer one in the world is
				// kept: a candidate at 95 px and 50 m does not replace one at 100 px and 30 m.
				if (distanceTo < closestDistScreen && screenPoint.z > 0) {
				
					if (shotable) {
						if (Mathf.Abs (distanceTo - closestDistScreen) < 10) {
							if (distanceTotal < cameraDist) {
								closestDistScreen = distanceTo;
								cameraDist = distanceTotal;
								currentTarget = lm;
							}
						} else {
							closestDistScreen = distanceTo;
							cameraDist = distanceTotal;
							currentTarget = lm;
						}
					}
				}
			}
		}





		// With no target in range, the phone stays up until the post-shot timer ends.
		if (currentTarget != null && cameraDist < CAMERA_DISTANCE) {
			cameraOn = true;
			phoneCameraComponent.enabled = true;
		} else if (postShotCount <= 0) {
			cameraOn = false;
		}


		if (postShotCount > 0) {
			Color fadeColor = flash.color;
			// Flash alpha drops from 1 to 0 over the first 0.3 s after a shot; with POST_SHOT 1,
			// it is 0.5 when 0.85 s remain, and clamping holds it at 0 afterwards.
			fadeColor.a = map(postShotCount, POST_SHOT, POST_SHOT - 0.3f, 1, 0);
			fadeColor.a = Mathf.Clamp01(fadeColor.a);
			flash.color = fadeColor;
			postShotCount -= Time.deltaTime;
		}


		if (currentTarget != null && cameraDist > PHOTO_DISTANCE && postShotCount <= 0) {


			Vector3 posInWorld = currentTarget.transform.position;
			posInWorld = new Vector3 (posInWorld.x, currentTarget.transform.position.y + PICTURE_Y_OFF, posInWorld.z);



			Vector3 targetVec = posInWorld - camera.transform.position;
			// Speed is MAX_SPEED with the target at screen centre, falling to MIN_SPEED at the
			// edge of the candidate area; targetVec is not normalised, so the step also shrinks as
			// the player nears the target.
			var t = map (closestDistScreen, 0, cameraDistScreen, MAX_SPEED, MIN_SPEED);

			characterController.Move (targetVec * t * Time.deltaTime);
			// Height is pinned after Move so the player stays at PLAYER_Y.
			player.transform.position = new Vector3 (player.transform.position.x, PLAYER_Y, player.transform.position.z);


			teleportTargetVolume = map (closestDistScreen, 0, cameraDistScreen, 1, 0);
			movementTargetVolume = map (t, MIN_SPEED, MAX_SPEED, 0, 1);
			movementTargetPitch = map (t, MIN_SPEED, MAX_SPEED, 1, 2);
		} else {
			teleportTargetVolume = movementTargetVolume = 0;
			movementTargetPitch = 1;
		}
		
		// Each frame closes a fraction of the gap to the targets, smoothing sound changes.
		teleportSound.volume += (teleportTargetVolume - teleportSound.volume) / 30f;
		movementSound.volume += (movementTargetVolume - movementSound.volume) / 10f;
		movementSound.pitch += (movementTargetPitch - movementSound.pitch) / 10f;


		// Close enough for a photo: digitize the landmark, count it, start the flash timer and
		// turn off the phone camera.
		if (currentTarget != null && cameraDist < PHOTO_DISTANCE) {
			landmark = currentTarget.GetComponent<Landmark>();

			if (!landmark.digitized) {
				landmark.digitize();
				souvenirs++;
				postShotCount = POST_SHOT;
				phoneCameraComponent.enabled = false;
				phone.GetComponent<AudioSource>().Play();

				// After the last landmark, the counter gives three seconds before the closing
				// fade.
				if (souvenirs >= landmarks.Count) {
					counter = 3;
				}
			}
		}

		// cameraCount ramps up toward CAMERA_PULL_TIME while the phone is wanted and back down
		// when it is not; the phone is hidden when the count reaches zero.
		if (cameraOn && cameraCount < CAMERA_PULL_TIME) {
			cameraCount += Time.deltaTime;
			phone.SetActive (true);
		}


		if (!cameraOn && cameraCount > 0) {
			cameraCount -= Time.deltaTime;

			if (cameraCount <= 0) {
				phone.SetActive (false);
			}
		}

		if (phone.activeSelf) {

			// Smoothstep of the pull progress: 0.5 stays 0.5, while 0.25 becomes about 0.156.
			var t = map (cameraCount, 0, CAMERA_PULL_TIME, 0, 1);

			t = t * t * (3f - 2f * t);
			t = Mathf.Clamp01 (t);
			Vector3 raisedPosition = camera.transform.position + camera.transform.forward * phoneDistance;
			// Point below and to the side of the camera, in its local space, where the phone
			// starts as it is raised.
			Vector3 loweredPosition = camera.transform.TransformPoint(0.5f, -0.644f, 0.5f);
			phone.transform.position = Vector3.Lerp(loweredPosition, raisedPosition, t);

			// Perlin output is centred on zero, so each axis wobbles within ±0.5 times drunk;
			// shaky sets how fast the wobble changes.
			float noise1 = (Mathf.PerlinNoise(rnd1, Time.timeSinceLevelLoad * shaky) - 0.5f) * drunk;
			float noise2 = (Mathf.PerlinNoise(rnd2, Time.timeSinceLevelLoad * shaky) - 0.5f) * drunk;
			float noise3 = (Mathf.PerlinNoise(rnd3, Time.timeSinceLevelLoad * shaky) - 0.5f) * drunk;

			phone.transform.position = new Vector3( (noise1) + phone.transform.position.x, (noise2) + phone.transform.position.y, (noise3) + phone.transform.position.z);

			phone.transform.LookAt (camera.transform.position, Vector3.up); 
			// Grows from nothing to half size as the phone rises.
			phone.transform.localScale = Vector3.Lerp (Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), t);
		}


		if (Input.GetKeyDown (KeyCode.Q)) {
			gameObject.GetComponent <levelFader> ().fadeOut (2f, "island");
		}

	}


	/// <summary>
	/// Unclamped linear remap; map(0, 0, cameraDistScreen, MAX_SPEED, MIN_SPEED) gives MAX_SPEED,
	/// and equal OldMin and OldMax divide by zero.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);

		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return (NewValue);
	}
}
