/*
 * Builds a tower of prison cells and raises the camera up its middle. Cells are set in rings of 20
 * around a circle, with 20 floors to start, and each cell gets one prisoner of two variants and
 * copies of the baked lightmap data. In Update the camera climbs. A new ring is added on top and
 * the oldest ring is removed whenever the camera nears the highest cell. Each frame it looks for
 * the disobedient prisoner nearest the view direction and drives the reticle size and colour and
 * the detection volume from that angle. While a prisoner is locked on, the climb stops. Once
 * punished passes PUNISHED, a three-second countdown leads to a fade-out toward "drone".
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

public class MainPanopticon : MonoBehaviour {
	
	int sides = 20;
	int floors = 20;
	public GameObject roomBaked;
	public GameObject roomPrefab;
	float CAM_SPEED = 0.5f;
	float counter;
	ArrayList prisoners;
	ArrayList cells;
	float side = 1.2f; //assumes square prefab with dimensions of side. Leave small room for error between cells
	float radius;
	float alpha;
	int cycles;
	public GameObject cam;
	private string[] baked = new string[]{"walls", "bedbox", "floor", "bed", "pillow", "sink", "toilet"};
	float CELL_RANGE = 10f;
	float PEOPLE_RANGE_TOP = 10f;
	float PEOPLE_RANGE_BOTTOM = 10f;
	float topCell;
	float cameraHeight;

	VectorLine crosshair;
	
	Vector2 centerScreen;
	Vector3[] linePoints;
	public Material crosshairMaterial;
	
	float MIN_ANGLE = 10f;
	float DETECTION_ANGLE = 15f;
	float cRadius;
	int SEGMENTS = 60;
	float CROSSHAIR = Screen.height/4;
	float MIN_RETICLE = 0.6f;
	float MAX_RETICLE = 0.8f;
	public Color detectColor;

	public GameObject VRGUI;
	public Material reticleMaterial;

	public GameObject player;
	public Texture dot;
	public Texture circle;

	public AudioSource detection;

	public int PUNISHED;
	public int punished;

	void Awake () {
		// Setting these in Awake overwrites any values given in the Inspector, so
		// rowsToDisobedient resets to 1 or 2 each time it runs out.
		DISOBEDIENCE_CONST = 1;
		DISOBEDIENCE_VARIANT = 2;
		rowsToDisobedient = 0;
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		if (UnityEngine.VR.VRSettings.loadedDevice != UnityEngine.VR.VRDeviceType.None) {
			Application.targetFrameRate = 90;
		} else {
			Application.targetFrameRate = 60;
		}
	}

	public int rowsToDisobedient;
	public int DISOBEDIENCE_CONST;
	public int DISOBEDIENCE_VARIANT;
	
	// Use this for initialization
	void Start () {
		punished = 0;
		VectorLine.SetCamera3D(cam.GetComponent<Camera>());

		player = GameObject.Find("player");
		detection = GameObject.Find("detection").GetComponent<AudioSource>();
		detection.volume = 0f;
	
		// The camera starts at height 10. The top ring sits at 19 × 1.2 = 22.8, and 22.8 − 10 =
		// 12.8, so no ring is added until the camera has climbed 2.8 units.
		player.transform.position = new Vector3(0, CELL_RANGE, 0);

		cameraHeight = CELL_RANGE;
		
		prisoners = new ArrayList();
		cells = new ArrayList();
		counter = 0f;
		// Integer division. With 20 sides, alpha is 18 degrees.
		alpha = 360/sides;
		// This radius makes each cell's half-width fill half the angle step: 0.6 / tan(9°) ≈ 3.79.
		// Neighbouring cells then meet edge to edge around the ring.
		radius = (side/2f)/Mathf.Tan(((alpha/2)*(Mathf.PI/180)));
		for (int i = 0; i < floors; i++) {
			int disobedience = -1;
			// About one floor in three gets a single disobedient cell at a random index. The
			// others get none.
			if (Random.Range(0, 3) == 0) {
				disobedience = Random.Range(0, sides);
			}
			for (int j = 0; j < sides; j++) {
				float x = Mathf.Cos(j*alpha*(Mathf.PI/180))*radius;
				float z = Mathf.Sin(j*alpha*(Mathf.PI/180))*radius;
				float height = i*side;
				Vector3 shellPosition = new Vector3(x, height, z);
				Vector3 focus = new Vector3(0, height, 0);
				// The rotation faces the cell toward the axis at its own height. A 180° roll in
				// the Euler form is dropped, and pitch and yaw are kept.
				Quaternion shellRotation = Quaternion.FromToRotation(Vector3.forward,focus-shellPosition);
				if (shellRotation.eulerAngles.z == 180f) {
					shellRotation = Quaternion.Euler(shellRotation.eulerAngles.x, shellRotation.eulerAngles.y,0);
				}
				bool disob = false;
				if (j == disobedience) {
					disob = true;
				}
				createCell(shellPosition, shellRotation, disob);
			}
		}

		// The template is hidden only after every starting cell has copied its lightmap data.
		roomBaked.SetActive(false);

		centerScreen = new Vector2 (Screen.width/2, Screen.height/2);
		VRGUI = GameObject.Find("VRGUI");
		reticleMaterial = VRGUI.GetComponent<Renderer>().material;
		reticleMaterial.color = Color.white;
		VRGUI.GetComponent<Reticle>().size = 0.5f;

		VRGUI.SetActive(false);
		cRadius = MAX_RETICLE;

		gameObject.GetComponent<levelFader>().preload("drone");
		gameObject.GetComponent<levelFader>().fadeIn(2f, 1f);
	}
	
	GameObject createCell(Vector3 pos, Quaternion rot, bool disob) {
		GameObject cell = (GameObject)Instantiate(roomPrefab, pos, rot);
		// Every name in baked must exist as a child of both the template and the prefab. The
		// copied lightmap index and offset let the new cells show the template's baked lighting.
		for (int i = 0; i < baked.Length; i++) {
			Renderer bakedRenderer = roomBaked.transform.Find(baked[i]).GetComponent<Renderer>();
			Renderer cellRenderer = cell.transform.Find(baked[i]).GetComponent<Renderer>();
			cellRenderer.lightmapIndex = bakedRenderer.lightmapIndex;
			cellRenderer.lightmapScaleOffset = bakedRenderer.lightmapScaleOffset;
		}

		// topCell is the highest y placed so far. Update compares it with the camera height to
		// decide when to add a ring.
		if (pos.y > topCell) {
			topCell = pos.y;
		}

		cells.Add(cell);
		
		// On a coin flip one prisoner variant is kept and the other is destroyed. Its Prisoner
		// component gets the cell and the disobedience flag.
		bool woman = Random.Range(0, 2) == 0;
		GameObject prisoner = null;
		if (woman) {
			prisoner = cell.transform.Find("prisonerWoman").gameObject;
			Destroy(cell.transform.Find("prisoner").gameObject);
		} else {
			prisoner = cell.transform.Find("prisoner").gameObject;
			Destroy(cell.transform.Find("prisonerWoman").gameObject);
		}
		prisoner.GetComponent<Prisoner>().cell = cell;
		prisoner.GetComponent<Prisoner>().makeDisobedient(disob);
		
		prisoners.Add(prisoner);

		// The first pose child tried is the prisoner's state followed by "_0", "_1" or "_2" at
		// random, then each suffix in order. If none is found, the prisoner keeps its prefab pose.
		int random = Random.Range(0, 3);
		Transform location = cell.transform.Find(prisoner.GetComponent<Prisoner>().state+"_"+random);
		if (location == null) { location = cell.transform.Find(prisoner.GetComponent<Prisoner>().state+"_"+"0"); }
		if (location == null) { location = cell.transform.Find(prisoner.GetComponent<Prisoner>().state+"_"+"1"); }
		if (location == null) { location = cell.transform.Find(prisoner.GetComponent<Prisoner>().state+"_"+"2"); }
		if (location != null) {
			prisoner.transform.position = location.position;
			prisoner.transform.rotation = location.rotation;
		}

		return cell;
	}
	
	// Update is called once per frame
	void Update () {
		// counter stays 0 until punishment sets it to 3. It then counts down and starts the
		// fade-out once, when it crosses zero. From then on it is negative, so neither this branch
		// nor the reset below runs again.
		if (counter > 0) {
			counter -= Time.deltaTime;
			if (counter < 0f) {
				gameObject.GetComponent<levelFader>().fadeOut(2f, "drone");
			}
		}
		cycles++;

		if (Input.GetKey(KeyCode.UpArrow)) {
			cameraHeight += 0.1f;
			player.transform.position = new Vector3(player.transform.position.x, cameraHeight, player.transform.position.z);
		}

		int generate = -1;
		// The countdown runs every frame, whether or not a ring is added. So a fresh disobedient
		// index is drawn every 2 or 3 frames, and it only takes effect if a ring is added that
		// frame.
		if (rowsToDisobedient <= 0) {
			rowsToDisobedient = DISOBEDIENCE_CONST + Random.Range(0, DISOBEDIENCE_VARIANT);
			generate = Random.Range(0, sides);
		} else {
			rowsToDisobedient--;
		}
		// At most one ring is added per frame. createCell raises topCell by one floor each time.
		if (cameraHeight > topCell - CELL_RANGE) {
			//destroy old cells
			//create new cells
			//keep track of prisoners (autoremove)

			float newHeight = topCell + side;
			for (int j = 0; j < sides; j++) {
				float x = Mathf.Cos(j*alpha*(Mathf.PI/180))*radius;
				float z = Mathf.Sin(j*alpha*(Mathf.PI/180))*radius;
				Vector3 shellPosition = new Vector3(x, newHeight, z);
				Vector3 focus = new Vector3(0, newHeight, 0);
				Quaternion shellRotation = Quaternion.FromToRotation(Vector3.forward,focus-shellPosition);
				if (shellRotation.eulerAngles.z == 180f) {
					shellRotation = Quaternion.Euler(shellRotation.eulerAngles.x, shellRotation.eulerAngles.y,0);
				}
				bool disob = false;
				if (j == generate) {
					disob = true;
				}
				createCell(shellPosition, shellRotation, disob);
			}
			// createCell appends one cell and one prisoner together, so index 0 of both lists is
			// the same oldest cell. Destroying a cell also removes its prisoner, since the
			// prisoner is one of the cell's children.
			for (int k = 0; k < sides; k++) {
				GameObject old = (GameObject)cells[0];
				Destroy (old);
				cells.RemoveAt(0);
				prisoners.RemoveAt(0);
			}
		}

		// Starting at DETECTION_ANGLE means only a disobedient prisoner within 15° of the view
		// direction can be picked.
		float closest = DETECTION_ANGLE;
		GameObject closestGuy = null;
		for (int k = 0; k < prisoners.Count; k++) {
			GameObject p = (GameObject)prisoners[k];
			Prisoner prison = p.GetComponent<Prisoner>();

			//animation play and pause
			if ( (prison.mesh.isVisible || prison.disobedient) && !prison.dead) {
				prison.anim.enabled = true;
			} else {
				prison.anim.enabled = false;
			}

			// Obedient prisoners more than 10 units above or below the camera, not visible, or
			// dead get stopAnimation. All others, and every disobedient prisoner, get
			// resumeAnimation.
			if (!prison.disobedient && (p.transform.position.y >= cameraHeight + PEOPLE_RANGE_TOP || p.transform.position.y <= cameraHeight - PEOPLE_RANGE_BOTTOM || !p.GetComponent<Prisoner>().mesh.isVisible || p.GetComponent<Prisoner>().dead)) {
				p.GetComponent<Prisoner>().stopAnimation();
			} else {
				p.GetComponent<Prisoner>().resumeAnimation();
			}

			if (prison.disobedient && !p.GetComponent<Prisoner>().dead) {
				Vector3 targetDir = p.transform.position - cam.transform.position;  // Get vector from player to target
    			Vector3 forward = cam.transform.forward;  // Get forward vector of player
    			
  				float angle = Vector3.Angle(targetDir, forward);  // Get angle between forward vector of player and target direction vector of player.

  				float distance = Vector3.Distance(p.transform.position, cam.transform.position);
  				// Targets above the camera count only within 3.5 units. Targets at or below it
  				// count within 6 units.
  				if ((p.transform.position.y > cam.transform.position.y && distance < 3.5f) || (p.transform.position.y <= cam.transform.position.y && distance < 6f)) { //limit on vertical line radius
	  				if (angle < closest) {
	  					closestGuy = p;
	  					closest = angle;
	  				}
  				}
			}
		}
	
		if (closestGuy != null) {
			VRGUI.SetActive(true);
			// map runs from 15° to 10°. A target at 12.5° gives volume 0.5. Angles under 10° give
			// values above 1.
			detection.volume = map(closest, DETECTION_ANGLE, MIN_ANGLE, 0f, 1f);
			// The reticle shrinks from 0.8 at 15° to 0.6 at 10°. At 12.5° it is 0.7.
			cRadius = map(closest, DETECTION_ANGLE, MIN_ANGLE, MAX_RETICLE, MIN_RETICLE);
			if (cRadius > CROSSHAIR) {
				cRadius = CROSSHAIR;
			}

			float pct = map(closest, DETECTION_ANGLE, MIN_ANGLE, 0f, 1f);
			reticleMaterial.color = Color.Lerp(Color.white, detectColor, pct);
			float shake = cRadius;
			//if hovering long enough...
			if (closest < MIN_ANGLE) {
				Prisoner pris = closestGuy.GetComponent<Prisoner>();
				pris.exposure += Time.deltaTime;
				if (pris.exposure > pris.MAX_EXPOSURE) {
					punished++;
					if (punished > PUNISHED && counter == 0) {
						counter = 3f;
					}
				}
				
				// The Perlin jitter moves the reticle size by at most ±0.05 while locked on.
				shake = cRadius + (Mathf.PerlinNoise(Time.time * 30, 1)-0.5f)*0.1f;
				// The green channel rises by 0 to 0.2 as exposure goes from 0 to MAX_EXPOSURE.
				float colorShift = map(closestGuy.GetComponent<Prisoner>().exposure, 0f, closestGuy.GetComponent<Prisoner>().MAX_EXPOSURE, 0f, 0.2f);
				reticleMaterial.color = new Color(detectColor.r, detectColor.g+colorShift, detectColor.b);
			} 

			VRGUI.GetComponent<Reticle>().size = shake;
		} else {
			// With no target, the reticle eases toward its minimum. From 0.8 it goes 0.7, 0.6125,
			// then clamps to 0.6. On the following frame the reticle is hidden and the sound is
			// muted.
			if (cRadius > MIN_RETICLE) {
				cRadius -= cRadius/8;
				if (cRadius <= MIN_RETICLE) cRadius = MIN_RETICLE;
			} else {
				VRGUI.SetActive(false);
				detection.volume = 0f;
			}

			// pct is 0 at 0.8 and 1 at 0.6, so the colour fades from detectColor back to white as
			// the reticle shrinks.
			float pct = map(cRadius, MAX_RETICLE, MIN_RETICLE, 0f, 1f);
			reticleMaterial.color = Color.Lerp(detectColor, Color.white, pct);

			VRGUI.GetComponent<Reticle>().size = cRadius;
		}

		if (closestGuy == null) {
			// The camera climbs 0.5 units per second, one floor of 1.2 in 2.4 seconds, and only
			// while no target is locked.
			cameraHeight += CAM_SPEED * Time.deltaTime;
			player.transform.position = new Vector3(player.transform.position.x, cameraHeight, player.transform.position.z);
		}
	}
	
    /// <summary>
    /// A linear remap with no clamping. Inputs outside the old range extrapolate, and either range
    /// may run downward, as the callers above use it.
    /// </summary>
    public static float map(float OldValue,float OldMin,float OldMax,float NewMin,float NewMax)
    {
        float oldRange = (OldMax - OldMin);  
        float newRange = (NewMax - NewMin);  
        float newValue = (((OldValue - OldMin) * newRange) / oldRange) + NewMin;
        return newValue;           
    }	


}
