/*
 * Pulls the player toward a fruit object while the player keeps it near the centre of the view,
 * and ties the scene's look and sound to how close they get. Start caches scene objects by name
 * and records the starting camera-to-fruit distance and camera height. Update then remaps the
 * current distance against that starting distance to drive camera height, movement speed,
 * saturation, overlay, synth volume, and an arm model's blend shape and colour. Once the fruit is
 * within two units, a fade to another scene starts; a flag makes sure it fires only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class mainIsland : MonoBehaviour {



	public GameObject camera;
	public Camera cameraComponent;
	public GameObject player;
	public CharacterController characterController;

	public GameObject fruit;
	private float startDistance;
	private float startHeight;
	public float speed;
	public float maxAngle = 30f;
	/// <summary>
	/// Set once the closing fade starts, so Update does not request it again on later frames.
	/// </summary>
	private bool end;

	public float startSpeed;
	public float maxSpeed;

	private Material fruitMat;
	public Color startTopColor;
	public Color startBottomColor;
	public Color endTopColor;
	public Color endBottomColor;

	/// <summary>
	/// Camera local height reached when the distance to the fruit falls to zero; heights in between
	/// are remapped linearly from startHeight.
	/// </summary>
	private float maxHeight = 1f;

	public int screenShotNum;
	public bool screenRecording;

	public GameObject arm;
	public Material armMaterial;

	public GameObject armContainer;
	public Color startArmColor;
	public Color endArmColor;
	public Color startArmShadow;
	public Color startArmHighlight;
	public Color endArmShadow;
	public Color endArmHighlight;

	private SkinnedMeshRenderer skinnedMeshRenderer;
	private Mesh skinnedMesh;
	public float blendHand;
	public GameObject logoPrefab;

	public ColorCorrectionCurves colorCorrection;
	public IslandOverlay overlay;
	/// <summary>
	/// Smoothed 0..1 measure of how centred the fruit is on screen; it blends saturation, overlay
	/// and synth volume.
	/// </summary>
	public float vision;

	public float armOffset;

	public AudioSource synthSound;



	void Awake () {
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;

		AudioListener.volume = 0;
	}

	void Start () {
		end = false;

		// A loaded VR device gets 90 fps, a lower top speed and an arm placed below the player;
		// otherwise the game runs at 60 fps with the arm raised.
		if (VRSettings.loadedDevice != VRDeviceType.None) {
			Application.targetFrameRate = 90;
			startSpeed = 0.05f;
			maxSpeed = 0.2f;
			armOffset = -0.5f;
		} else {
			startSpeed = 0.05f;
			maxSpeed = 0.3f;
			Application.targetFrameRate = 60;
			armOffset = 1f;
		}



		vision = 0f;


		speed = startSpeed;

		camera = GameObject.Find ("Main Camera");
		cameraComponent = camera.GetComponent<Camera>();

		colorCorrection = camera.GetComponent<ColorCorrectionCurves>();
		overlay = camera.GetComponent<IslandOverlay>();


		player = GameObject.Find ("player");
		characterController = player.GetComponent<CharacterController>();

		armContainer = GameObject.Find ("armContainer");


		fruit = GameObject.Find ("fruit");

		synthSound = GameObject.Find ("synth").GetComponent<AudioSource>();

		// Every distance-based remap in Update uses this as the far end of its range, so it must
		// be taken before the player moves; a zero value would make map divide by zero.
		startDistance = Vector3.Distance (fruit.transform.position, camera.transform.position);
		startHeight = camera.transform.localPosition.y;



		fruitMat = GameObject.Find ("fruit mesh").GetComponent<Renderer>().material;


		arm = GameObject.Find ("arm");
		skinnedMeshRenderer = arm.GetComponent<SkinnedMeshRenderer>();
		skinnedMesh = arm.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		// Full weight here matches what Update's remap gives at the outer edge of the near zone.
		skinnedMeshRenderer.SetBlendShapeWeight(0, 100);

		armMaterial = arm.GetComponent<Renderer>().material;

		// Hidden until Update sees the fruit close and within maxAngle of the view.
		arm.SetActive(false);

		gameObject.GetComponent <levelFader> ().preload ("beingBeta");
		gameObject.GetComponent <levelFader> ().fadeIn (4f, 1f);
	}


	void Update () {

		Vector3 screenPoint = cameraComponent.WorldToScreenPoint(fruit.transform.position);
		screenPoint = new Vector3(screenPoint.x, cameraComponent.pixelHeight - screenPoint.y, screenPoint.z);
		float distanceTo = Vector2.Distance(new Vector2(screenPoint.x, screenPoint.y), new Vector2(cameraComponent.pixelWidth/2, cameraComponent.pixelHeight/2));	
		float distanceTotal = Vector3.Distance(fruit.transform.position, camera.transform.position);

		// Negative depth means the fruit is behind the camera, where its screen position is no use
		// for aiming.
		bool behind = screenPoint.z < 0;

		Vector3 fruitVec = fruit.transform.position - camera.transform.position;
		Vector3 cameraVec = camera.transform.forward;

		float angleTo = Vector3.Angle (fruitVec, cameraVec);

		float distanceClamp = 4f;
		float handDistanceClamp  = 3f;

		// Inside a quarter of the start distance, the blend shape runs from 100 down to -50 and
		// the arm colour from start to end; with startDistance 40, at distance 5 the weight is
		// map(5, 10, 0, 100, -50) = 25.
		if (distanceTotal < startDistance/distanceClamp) {
			blendHand = map (distanceTotal, startDistance / distanceClamp, 0, 100, -50);
			skinnedMeshRenderer.SetBlendShapeWeight (0, blendHand);

			float armLerp = map(distanceTotal, startDistance / distanceClamp, 0, 0, 1);
			armMaterial.color = Color.Lerp (startArmColor, endArmColor, armLerp);
		}

		// Not clamped, so a player farther away than the start distance pushes the height past
		// startHeight.
		float cameraHeight = map (distanceTotal, startDistance, 0, startHeight, maxHeight);

		camera.transform.localPosition = new Vector3(camera.transform.localPosition.x, cameraHeight, camera.transform.localPosition.z);



		var t = map (distanceTotal, startDistance, 0, 0, 1);
		// Ease-in curve, so speed rises slowly at first: halfway in, t = 1 - cos(pi/4) ≈ 0.29,
		// which gives about 0.12 with the desktop speeds 0.05 and 0.3.
		t = 1.0f - Mathf.Cos (t * Mathf.PI * 0.5f);
		speed = Mathf.Lerp (startSpeed, maxSpeed, t);

		float armRotation;

		// Sway is driven by frame count, so its rate follows the frame rate rather than time.
		float swayArm = Mathf.Sin ((Time.frameCount / 30f)) * 1;
		float swayX = Mathf.Cos(Time.frameCount / 24f) * 1.5f;

		//Arm animation
		if (angleTo < maxAngle && distanceTotal < startDistance / handDistanceClamp) {
			arm.SetActive (true); 
			armRotation = camera.transform.eulerAngles.x + swayArm;
		} else {
			// 90 degrees points the arm straight down; the check after rotating hides it once it
			// gets there.
			armRotation = 90f;
		}




		float areaClamp = cameraComponent.pixelWidth / 5;

		// Gives 1 at screen centre, falling to 0 at a fifth of the screen width away; the result
		// is then clamped.
		float vTarget = map (distanceTo, areaClamp, 0, 0, 1);

		vTarget = Mathf.Clamp01 (vTarget);

		if (behind) {
			vTarget = 0;
		}

		if (distanceTo < areaClamp && !behind) {

			var t3 = map (distanceTo, areaClamp, 0, 0, speed);
			// fruitVec is not normalised, so the step also scales with the remaining distance; t3
			// goes from 0 at the edge of the area to speed at the centre.
			characterController.Move(fruitVec * t3 * Time.smoothDeltaTime);

		}


		var t2 = map (distanceTotal, startDistance, 0, 1, 2);

		// Each frame closes a fortieth of the gap to the target, easing the effects in and out.
		vision += (vTarget - vision) / 40f;
		colorCorrection.saturation = Mathf.Lerp(0, t2, vision);

		overlay.intensity = Mathf.Lerp(1, 0f, vision);

		var h = map (distanceTotal, startDistance, 0, 0, 1);

		synthSound.volume = Mathf.Lerp(0, h, vision);



		//Rotate arm
		var speedX = map( Mathf.Abs(Mathf.DeltaAngle(armContainer.transform.eulerAngles.x, armRotation)), 0, 30, 40, 100);
		// Turn rates in degrees per second grow with the angular gap: 40 when aligned and 100 at a
		// 30-degree gap, rising further beyond that because map does not clamp.
		var speedY = map( Mathf.Abs(Mathf.DeltaAngle(armContainer.transform.eulerAngles.y, camera.transform.eulerAngles.y + swayX)), 0, 30, 40, 100);


		var newX = Mathf.MoveTowardsAngle(armContainer.transform.eulerAngles.x, armRotation, speedX * Time.deltaTime);
		var newY = Mathf.MoveTowardsAngle(armContainer.transform.eulerAngles.y, camera.transform.eulerAngles.y + swayX, speedY * Time.deltaTime);
		armContainer.transform.eulerAngles = new Vector3(newX, newY, 0);

		// Only while lowering: once the pitch is within 0.01 degrees of straight down, the arm is
		// deactivated.
		if (armRotation == 90) {
			if (Mathf.Abs (armContainer.transform.eulerAngles.x - armRotation) < 0.01f) {
				arm.SetActive (false); 
			}
		}

		//Move arm to player
		armContainer.transform.position = new Vector3(camera.transform.position.x, player.transform.position.y + armOffset, camera.transform.position.z);

		if (distanceTotal < 2 && !end) {
			end = true;
			gameObject.GetComponent <levelFader> ().fadeOut (1f, "beingBeta");
		}
	}







	/// <summary>
	/// Linear remap from one range to another, without clamping; either range may run backwards, so
	/// map(5, 10, 0, 100, -50) gives 25. Equal OldMin and OldMax divide by zero.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return (NewValue);
	}
}
