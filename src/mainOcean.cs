/*
 * Runs the underwater scene. Start finds the scene objects, places the player at maxDepth, builds
 * four looping ambient sources and loads the swim and death clips. Each Update then turns the
 * player's height into light, colour, water and audio settings, and spawns creatures on a ring
 * around the player into the shared slugs list. It picks the creature nearest the screen centre,
 * pushes the player toward it, and calls killCreature when it is within 3 units. killCreature and
 * Update share pushTimer and eatTimer, and reaching END_H fades out to the island scene once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.VR;

public class mainOcean : MonoBehaviour{

	public GameObject world;
	public GameObject slugPrefab;
	
	public GameObject player;
	public Rigidbody playerRB;
	public GameObject camera;
	public Camera cameraComponent;

	public Renderer waterRenderer;

	public float maxDepth = -26.0f;
	public float minDepth;

	private ArrayList sunShafts;
	private LensFlare sunFlare;
	private Light sun;
	
	private float deep;
	private float shallow;
	/// <summary>
	/// Horizontal distance from the player at which creatures spawn.
	/// </summary>
	private float radius = 19.0f;
	/// <summary>
	/// Creatures only spawn while the player is below this height.
	/// </summary>
	private float nearSurface = -6.0f;

	public float pushForce;
	public float pushInterval = 3.0f;
	public float elevationForce = 0.001f;
	public float MAX_SPEED = 1.5f;
	/// <summary>
	/// Seconds before another swim sound may play; killCreature also sets it to eatTime.
	/// </summary>
	private float pushTimer;

	public float spawnCount;
	public float spawnRandom = 1.0f;
	public float spawnRate = 2.8f;
	public int MAX_SLUGS = 20;

	/// <summary>
	/// The same list object is handed to every spawned SeaCreature; Update adds to it and skips
	/// null entries when targeting.
	/// </summary>
	public ArrayList slugs;
	private ParticleSystem slugBlood;
	private ParticleSystem bubbles;
	public GameObject trilobitePiecesPrefab;
	
	public float SUCKING_FORCE = 10.0f;

	public float MAX_SPAWN = -1.0f;
	public float MOUTH_OFFY = -2.0f;
	/// <summary>
	/// Length of the post-kill pause in seconds; the brake in Update runs during its first second.
	/// </summary>
	private float eatTime = 3.0f;
	private float eatTimer;

	/// <summary>
	/// Set when the exit fade starts so fadeOut is requested only once.
	/// </summary>
	private bool end;
	private float END_H = -0.2f;

	public Transform focus;

	/// <summary>
	/// Perlin noise offsets, one per axis, so the three drift components differ.
	/// </summary>
	private float rnd1;
	private float rnd2;
	private float rnd3;

	public Color colorDeep;
	public Color colorShallow;

	public float sunFlareMinBrightness = 2.0f;
	public float sunFlareMaxBrightness = 7.0f;

	public GameObject sourcePrefab;
	public GameObject ambiance;
	
	private AudioSource deepA;
	private AudioSource deepB;
	private AudioSource mediumA;
	private AudioSource mediumB;
	private AudioSource shallowA;
	private AudioSource shallowB;
	private AudioLowPassFilter deepAFilter;
	private AudioLowPassFilter deepBFilter;
	private AudioLowPassFilter mediumAFilter;
	private AudioLowPassFilter mediumBFilter;
	private AudioLowPassFilter shallowAFilter;
	private AudioLowPassFilter shallowBFilter;

	public static AudioSource audioSource;
	private AudioClip[] swimFX;
	private AudioClip[] deathFX;

	public Color shaftMinColor;
	public Color shaftMaxColor;
	public Color sunFlareMinColor;
	public Color sunFlareMaxColor;

	void Awake(){       
       
        pushForce = 5.4f;
        
		Screen.lockCursor = true;
		Cursor.visible = false;
		AudioListener.volume = 0.0f;

        Cursor.lockState = CursorLockMode.Locked;

        // 90 fps when a VR device is loaded, 60 otherwise.
        if(VRSettings.loadedDevice != VRDeviceType.None){
            Application.targetFrameRate = 90;
        }else{
            Application.targetFrameRate = 60;
        }
       
    }

    void Start () {

        slugs = new ArrayList();
        end = false;
        
        rnd1 = Random.Range(0.0f,100.0f);
        rnd2 = Random.Range(0.0f,100.0f);
        rnd3 = Random.Range(0.0f,100.0f);

        // With maxDepth -26 and minDepth 0 these come to about -8.67 and -17.33; Update uses
        // shallow as the height above which sun, shallow audio and the upward force ramp in.
        deep = (maxDepth - minDepth) / 3.0f;
        shallow = ((maxDepth - minDepth) / 3.0f) * 2.0f;

        world = GameObject.Find("world");
        
        player = GameObject.Find("player");

        playerRB = player.GetComponent<Rigidbody>();
        
        waterRenderer = GameObject.Find("water").GetComponent<Renderer>();
        player.transform.position = new Vector3(0,maxDepth,0);
        
        camera = GameObject.Find("Main Camera");
		cameraComponent = camera.GetComponent<Camera>();

        sunShafts = new ArrayList();
        // Looks up underwaterShaft0 to underwaterShaft4 and skips any that are absent, so the list
        // may hold fewer than five.
        for(int i = 0; i < 5; i++){
            GameObject shaft = GameObject.Find("underwaterShaft" + i);
            if(shaft != null){
                // Renderer.material returns a per-renderer instance, so the per-frame tint does
                // not touch the shared asset.
                Material material = shaft.GetComponent<Renderer>().material;
                sunShafts.Add(material);
            }
        }

        sunFlare = GameObject.Find("sunFlare").GetComponent<LensFlare>();
        sun = GameObject.Find("sun").GetComponent<Light>();

        slugBlood = GameObject.Find("slugBlood").GetComponent<ParticleSystem>();
        slugBlood.enableEmission = false;

		// Four sources sit on a radius-3 circle at 0, 90, 180 and 270 degrees. Indices 0 and 2 get
		// the deep loops and 1 and 3 the shallow loops, so each pair faces the other across the
		// circle.
		float r = 3.0f;
		float nSources = 4.0f;

		for(int i = 0; i < nSources; i++){
			float angle = ((360.0f*i)/nSources) * Mathf.Deg2Rad;
			Vector3 posit = new Vector3(Mathf.Cos(angle)*r,0,Mathf.Sin(angle)*r);
			GameObject source = (GameObject)Instantiate(sourcePrefab);
			source.transform.parent = ambiance.transform;
			source.transform.localPosition = posit;
			if(i == 0){
				deepA = source.GetComponent<AudioSource>();
				AudioClip fx = Resources.Load("sound/deepA") as AudioClip;
				deepA.clip = fx;
				deepA.Play();
			}
			if(i == 2){
				deepB = source.GetComponent<AudioSource>();
				AudioClip fx = Resources.Load("sound/deepB") as AudioClip;
				deepB.clip = fx;
				deepB.Play();
			}
			if(i == 1){
				shallowA = source.GetComponent<AudioSource>();
				AudioClip fx = Resources.Load("sound/shallowA") as AudioClip;
				shallowA.clip = fx;
				shallowA.Play();
			}
			if(i == 3){
				shallowB = source.GetComponent<AudioSource>();
				AudioClip fx = Resources.Load("sound/shallowB") as AudioClip;
				shallowB.clip = fx;
				shallowB.Play();
			}
		}

		// The shallow loops start fully muffled; Update opens their filters as the player rises
		// past shallow.
		shallowA.GetComponent<AudioLowPassFilter>().cutoffFrequency = 0;
		shallowB.GetComponent<AudioLowPassFilter>().cutoffFrequency = 0;

		audioSource = GetComponent<AudioSource>();
		swimFX = new AudioClip[7];
		swimFX[0] = (AudioClip)Resources.Load("sound/swim1");
		swimFX[1] = (AudioClip)Resources.Load("sound/swim2");
		swimFX[2] = (AudioClip)Resources.Load("sound/swim3");
		swimFX[3] = (AudioClip)Resources.Load("sound/swim4");
		swimFX[4] = (AudioClip)Resources.Load("sound/swim5");
		swimFX[5] = (AudioClip)Resources.Load("sound/swim6");
		swimFX[6] = (AudioClip)Resources.Load("sound/swim7");
		deathFX = new AudioClip[4];
		deathFX[0] = (AudioClip)Resources.Load("sound/death1");
		deathFX[1] = (AudioClip)Resources.Load("sound/death2");
		deathFX[2] = (AudioClip)Resources.Load("sound/death3");
		deathFX[3] = (AudioClip)Resources.Load("sound/death4");
	
		eatTimer = 0.0f;
		pushTimer = 0.0f;
		// First spawn delay is spawnRate plus or minus spawnRandom, 1.8 to 3.8 s with the
		// defaults.
		spawnCount = spawnRate + Random.Range(-spawnRandom,spawnRandom);

		gameObject.GetComponent<levelFader>().preload("island");
		gameObject.GetComponent<levelFader>().fadeIn(4,1); 
	}
	
	void Update () {

		float h = player.transform.position.y;

		// The world follows the player on X and Z but keeps its own height, so only vertical
		// motion moves the player through it.
		world.transform.position = new Vector3(player.transform.position.x,world.transform.position.y,player.transform.position.z);
		ambiance.transform.position = new Vector3(player.transform.position.x,player.transform.position.y,player.transform.position.z);

		if(pushTimer > 0){
			pushTimer -= Time.deltaTime;
		}

		if(eatTimer > 0){
			eatTimer -= Time.deltaTime;

			// SLOW DOWN TO STOP
			if(eatTimer > 2){
				// In the first second after a kill, b falls from 1 to 0; for example, eatTimer 2.5
				// gives 0.5. Velocity is multiplied by b every frame, so it decays to near zero.
				float b = map(eatTimer,eatTime,eatTime-1,1.0f,0.0f);
				playerRB.velocity = playerRB.velocity * b; 
			}

			// REMOVE BLOOD PARTICLES
			if(eatTimer < 0){
				// Emission stops on the frame the decrement drives the timer below zero.
				slugBlood.enableEmission = false;
			}
		}

		spawnCount -= Time.deltaTime;
		// spawnCount keeps falling while spawning is blocked, so a creature appears on the first
		// frame the player is deep enough and under MAX_SLUGS.
		if(spawnCount <= 0.0f && h < nearSurface && slugs.Count < MAX_SLUGS){
			spawnCount = spawnRate + Random.Range(-spawnRandom,spawnRandom);

			// The integer overload gives a whole-degree angle from 0 to 359.
			float angle = Random.Range(0,360);
			float spawnX = player.transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad)*radius;
			float spawnZ = player.transform.position.z + Mathf.Sin(angle * Mathf.Deg2Rad)*radius;
			
			GameObject slug = (GameObject)Instantiate(slugPrefab);
			// Height is 5 to 8 above the player, capped at MAX_SPAWN; for example, a player at -7
			// draws -2 to 1, and anything above -1 is clamped to -1.
			float spawnY = h + Random.Range(5.0f,8.0f);
			if(spawnY > MAX_SPAWN){
				spawnY = MAX_SPAWN; 
			}

			slug.transform.position = new Vector3(spawnX,spawnY,spawnZ);
			slug.transform.LookAt(player.transform.position);
			// Only the yaw from LookAt is kept, turned by 150 to 210 degrees, so the creature
			// faces roughly away from the player and stays level.
			slug.transform.rotation = Quaternion.Euler(0,slug.transform.eulerAngles.y + Random.Range(150,210),0);
			slug.GetComponent<SeaCreature>().slugs = slugs;
			
			slugs.Add(slug);
		}

		// Fullness is 0 at maxDepth and 1 at minDepth, unclamped. The Lerp calls clamp it, but the
		// water values below use map directly and extrapolate.
		float fullness = map(h,maxDepth,minDepth,0.0f,1.0f);

		for(int n = 0; n < sunShafts.Count; n++){
			Material mat = sunShafts[n] as Material;
			Color col = Color.Lerp(shaftMaxColor,shaftMinColor,fullness);
			mat.SetColor("_TintColor",col);
		}

		// This gives the flare about ±0.5 of flicker, and because it reuses rnd1 it tracks the X
		// drift noise below.
		float flo = Mathf.PerlinNoise(rnd1,Time.timeSinceLevelLoad) - 0.5f;
		sunFlare.color = Color.Lerp(sunFlareMaxColor,sunFlareMinColor,fullness);
		sunFlare.brightness = Mathf.Lerp(sunFlareMaxBrightness,sunFlareMinBrightness,fullness) + flo;

		cameraComponent.backgroundColor = Color.Lerp(colorDeep,colorShallow,fullness);


		// Between shallow and minDepth, sun intensity, sun range, the shallow loops' cutoff (0 to
		// 2000 Hz) and an upward force all ramp up.
		if(h > shallow){
			sun.intensity = map(h,shallow,minDepth,0.5f,3.0f);
			sun.range = map(h,shallow,minDepth,15,25);
			shallowA.GetComponent<AudioLowPassFilter>().cutoffFrequency = map(h,shallow,minDepth,0,2000);
			shallowB.GetComponent<AudioLowPassFilter>().cutoffFrequency = map(h,shallow,minDepth,0,2000);

			// The lift grows from half of elevationForce at shallow to the full value at height 0.
			float c = map(h,shallow,0,elevationForce/2.0f,elevationForce);
			playerRB.AddForce(new Vector3(0,c * Time.smoothDeltaTime,0),ForceMode.Force);
		}

		waterRenderer.material.SetFloat("_opacity",map(h,maxDepth,minDepth,0.1f,0.6f));
		waterRenderer.material.SetFloat("_shine",map(h,maxDepth,minDepth,0.4f,1.0f));

		if(Input.GetKey(KeyCode.UpArrow)){
			player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y + 0.1f,player.transform.position.z);
		}
		if(Input.GetKey(KeyCode.DownArrow)){
			player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y - 0.1f,player.transform.position.z);
		}

		GameObject closestCreature = null;
		// The pick radius starts at a sixth of the screen width in pixels and shrinks to each
		// better candidate's distance.
		float closestDistance = Screen.width / 6;

		float distanceWorld = Mathf.Infinity;

		for(int n = 0; n < slugs.Count; n++){
			
			GameObject creature = slugs[n] as GameObject;
			
			if(creature != null){
				Vector3 pos = cameraComponent.WorldToScreenPoint(creature.GetComponent<SeaCreature>().rb.position);
				// Flipping Y about the pixel height leaves the distance to the centre unchanged.
				pos = new Vector3(pos.x, cameraComponent.pixelHeight - pos.y, pos.z);
				float diff = Vector2.Distance(new Vector2(pos.x,pos.y),new Vector2(cameraComponent.pixelWidth/2,cameraComponent.pixelHeight/2));
				float diffWorld = Vector3.Distance(creature.GetComponent<SeaCreature>().rb.position,camera.transform.position);
				bool behindCam = false;
				// Creatures more than 4 units below the camera and over 8 away are ignored even
				// when on screen.
				if(creature.GetComponent<SeaCreature>().rb.position.y < camera.transform.position.y){
					float yCam = camera.transform.position.y - creature.GetComponent<SeaCreature>().rb.position.y;
					if(yCam > 4.0f && diffWorld > 8.0f){
						behindCam = true;
					}
				}
				
				// pos.z > 0 keeps only points in front of the camera.
				if(diff < closestDistance && pos.z > 0 && !behindCam){
					closestDistance =  diff;
					distanceWorld = diffWorld;
					closestCreature = creature; 
				}
				
			}
		}

		// APPLIES FORCE TO THE PLAYER RB 
		if(closestCreature != null){
			// The swim sound plays at most every 0.5 s; after a kill pushTimer is 3 s, which
			// silences it for the pause.
			if(pushTimer <= 0){
				playRandomSound(swimFX,1.0f);
				pushTimer =  0.5f;
			}

			float minTargetDist = 8.0f;
			if(distanceWorld > minTargetDist){

				pushForce = 5.4f;
				
				playerRB.AddForce(camera.transform.forward * pushForce * Time.smoothDeltaTime,ForceMode.Impulse);
			}else{

				Debug.Log("ATTACK");
				// Push strength rises linearly from 5.4 at 8 units to 9 at 0; for example, 4 units
				// gives 7.2. trgtDir is not normalised, so the push also grows with distance.
				pushForce = map(distanceWorld,minTargetDist,0,5.4f,9.0f);
				Vector3 trgtPos = closestCreature.GetComponent<SeaCreature>().rb.position;
				trgtPos.y = trgtPos.y + 0.6f;
				Vector3 trgtDir = trgtPos - camera.transform.position;
				
				playerRB.AddForce(trgtDir * pushForce * Time.smoothDeltaTime,ForceMode.Impulse);
			}


			// CHECK IF IT IS CLOSE AND DEVOUR THE CREATURE
			if(distanceWorld < 3){
				killCreature(closestCreature);
				Debug.Log("KILL");
			}

		}

		if(Input.GetKeyDown(KeyCode.A)){
			createPieces();
		}

		// Per-axis Perlin drift, each component roughly -0.5 to 0.5, is added every frame in the
		// default force mode.
		float randomDirX = Mathf.PerlinNoise(rnd1,Time.timeSinceLevelLoad) - 0.5f;
		float randomDirY = Mathf.PerlinNoise(rnd2,Time.timeSinceLevelLoad) - 0.5f;
		float randomDirZ = Mathf.PerlinNoise(rnd3,Time.timeSinceLevelLoad) - 0.5f;
		playerRB.AddForce(randomDirX,randomDirY,randomDirZ);

		// FINISH
		if(h >= END_H && !end){
			end = true;
			gameObject.GetComponent<levelFader>().fadeOut(1,"island");
		}
	}

	/// <summary>
	/// Plays a death clip at volume 3, starts the blood, and sets both timers to eatTime, which
	/// starts Update's one-second brake and silences swim sounds for 3 s.
	/// </summary>
	public void killCreature(GameObject creature){
		playRandomSound(deathFX,3.0f);
		slugBlood.enableEmission = true;
		pushTimer = eatTimer = eatTime;
		creature.GetComponent<SeaCreature>().eaten = true;

	}

	/// <summary>
	/// Spawns the pieces prefab at the slugDeath object with a random rotation. It then spins child
	/// rigidbodies piece0 to piece4 with up to 30 torque per axis and nudges each with a 0.01
	/// impulse in a random direction.
	/// </summary>
	public void createPieces(){

		GameObject pieces = (GameObject)Instantiate(trilobitePiecesPrefab,GameObject.Find("slugDeath").transform.position,Random.rotation);
		for(int i = 0; i < 5; i++){
			float mag = 30.0f;
			Rigidbody pieceRb = pieces.transform.Find("piece" + i).GetComponent<Rigidbody>();
			Vector3 addTor = new Vector3(Random.Range(-mag,mag),Random.Range(-mag,mag),Random.Range(-mag,mag));
			pieceRb.AddTorque(addTor);
			Vector3 addForce = Random.onUnitSphere;
			pieceRb.AddForce(addForce * 0.01f,ForceMode.Impulse);
		}
	}

	/// <summary>
	/// The integer Random.Range excludes n, so any index from 0 to n-1 can be picked. Playback goes
	/// through the static audioSource assigned in Start.
	/// </summary>
	public static void playRandomSound(AudioClip[] soundArray, float vol){
		int n = soundArray.Length;
		audioSource.PlayOneShot(soundArray[Random.Range(0,n)],vol);
	}

	/*
	 * Returns value mapped from one range to another
	 */
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
	{
		// This is a linear, unclamped remap, and OldMax may lie below OldMin to invert the range.
		// For example, map(2.5, 3, 2, 1, 0) = (-0.5 × -1) / -1 + 1 = 0.5. OldMin and OldMax must
		// differ.
		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		
		return(NewValue);
	}
}
