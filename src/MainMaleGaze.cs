/*
 * Runs an elevator ride. It locks the cursor, sets the frame rate by whether a VR device is
 * loaded, and mutes the audio listener. Every four seconds it turns the current floor indicator's
 * emission off and the next one on, with a ding. After floor 6 it fades out toward "italy". Each
 * frame it casts a ray through the screen centre and raises xRay on the ElevatorPerson of the hit
 * object's root.
 */
using UnityEngine;

public class MainMaleGaze : MonoBehaviour {

	GameObject guy;
	Material[] guyClothes;
	Camera cameraComponent;
	int floor;
	float count;
	float FLOOR_TIME;
	public AudioSource elevatorDing;
	bool end;

	void Awake () {
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		if (UnityEngine.VR.VRSettings.loadedDevice != UnityEngine.VR.VRDeviceType.None) {
			Application.targetFrameRate = 90;
		} else {
			Application.targetFrameRate = 60;
		}
		AudioListener.volume = 0f;
	}

	void Start () {
		floor = 1;
		FLOOR_TIME = 4f;
		count = FLOOR_TIME;
		end = false;
		cameraComponent = GameObject.Find("Main Camera").GetComponent<Camera>();
		elevatorDing = GameObject.Find("elevatorDing").GetComponent<AudioSource>();
		guy = GameObject.Find("guySkin");
		changeFloor(floor, true);
		gameObject.GetComponent<levelFader>().preload("italy");
		gameObject.GetComponent<levelFader>().fadeIn(1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		count -= Time.deltaTime;
		// The end flag stops this branch from firing again once the fade-out has begun, while
		// count keeps falling below zero.
		if (count < 0 && !end) {
			count = FLOOR_TIME;
			changeFloor(floor, false);
			floor++;
			// Start lights floor 1, and each step lights the next. So floor 6 goes dark and the
			// fade-out starts about 24 seconds in, at six steps of four seconds.
			if (floor >= 7) {
				gameObject.GetComponent<levelFader>().fadeOut(1f, "italy");
				end = true;
			} else {
				changeFloor(floor, true);
			}
		}
		Ray ray = cameraComponent.ScreenPointToRay(new Vector2(Screen.width/2, Screen.height/2));
	    RaycastHit hit;
	
	    if (Physics.Raycast(ray, out hit)) {
	    	// The root of anything the centre ray hits must carry an ElevatorPerson. xRay grows by
	    	// twice the frame time while the ray stays on it.
	    	hit.transform.root.gameObject.GetComponent<ElevatorPerson>().xRay += Time.deltaTime*2f;
	    }
	}

	void changeFloor(int n, bool on) {
		elevatorDing.Play();
		// Each indicator is found by the name "floor" followed by its number, so objects floor1 to
		// floor6 must exist in the scene.
		GameObject floor = GameObject.Find("floor"+n);
		floor.GetComponent<Renderer>().material.EnableKeyword ("_EMISSION");
		Debug.Log(floor);
		if (on) {
			floor.GetComponent<Renderer>().material.SetColor ("_EmissionColor", Color.white * 10f);
		} else {
			floor.GetComponent<Renderer>().material.SetColor ("_EmissionColor", Color.black * 0f);
		}
	}
}
