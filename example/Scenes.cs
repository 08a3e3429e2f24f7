// The scenes as the engine would load them: each builder makes the least objects that the scene's
// main script looks up, with the values its inspector would hold. Scene files are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>A built scene: what to print when it changes, what to print each second, and the
/// player's head, turned once a frame.</summary>
public class Scene {
	/// <summary>
	/// Run calls each of these every frame and prints one only when its text differs from the
	/// previous frame's. The texts are never null and the stored values start as null, so every
	/// event prints once on the first frame.
	/// </summary>
	public Func<string>[] events = new Func<string>[0];
	/// <summary>
	/// Printed at most once for each whole second of level time; an empty string prints nothing, so
	/// the default and Memento's scene give no value lines.
	/// </summary>
	public Func<string> values = () => "";
	/// <summary>
	/// Called before each Engine.Frame, so every frame starts with the aim this sets; the default
	/// leaves the camera where the scripts put it.
	/// </summary>
	public Action head = () => { };
	/// <summary>
	/// Level time after which Run stops waiting for a scene change and returns null; Memento lowers
	/// it to 3.
	/// </summary>
	public float seconds = 120;
}

public static class Scenes {

	/// <summary>
	/// Program checks its argument against this list before Build is called, so each entry needs a
	/// matching case below; a name listed here without a case would reach the default and throw.
	/// </summary>
	public static readonly string[] names = { "titles", "ocean", "island", "italy", "maleGaze", "panopticon", "memento" };

	public static Scene Build(string name) {
		switch (name) {
			case "titles": return Titles();
			case "ocean": return Ocean();
			case "island": return Island();
			case "italy": return Italy();
			case "maleGaze": return MaleGaze();
			case "panopticon": return Panopticon();
			case "memento": return Memento();
			// Unknown names throw rather than give null; Program's check against names keeps them
			// from getting here.
			default: throw new ArgumentException("no scene " + name);
		}
	}

	/// <summary>Builds the scene, presses the keys at their times and runs frames until the scene
	/// loads another; returns that scene's name, or null.</summary>
	public static string Run(string name, IEnumerable<KeyValuePair<KeyCode, float>> presses, Action<string> print) {
		// Run returns as soon as the active scene's name differs from name, so this reset must
		// leave a scene of that name active, or Run would stop after one frame.
		Engine.Reset(name, 1);
		Scene scene = Build(name);
		// A private copy, so removing sent presses leaves the caller's sequence untouched and each
		// press is sent once.
		List<KeyValuePair<KeyCode, float>> due = presses.ToList();
		string[] shown = new string[scene.events.Length];
		int second = 0;
		// The loop ends only when frames advance the level time or the active scene changes.
		while (Time.timeSinceLevelLoad < scene.seconds) {
			// ToList takes a snapshot because due is changed inside the loop, and removing while
			// enumerating the Where would throw. A press at 2 s (A@2) is sent before the first
			// frame that starts with the time at or past 2; a press at 0 goes before the very
			// first frame. Duplicate presses are all sent on the same frame.
			foreach (KeyValuePair<KeyCode, float> p in due.Where(p => p.Value <= Time.timeSinceLevelLoad).ToList()) {
				Input.Press(p.Key);
				due.Remove(p);
			}
			// The head is turned before the frame, so the scripts see this frame's aim.
			scene.head();
			Engine.Frame();
			// Taken after the frame, so printed times are those at the end of the frame that
			// caused the change.
			string time = Time.timeSinceLevelLoad.ToString("F2") + "s ";
			for (int i = 0; i < shown.Length; i++) {
				string now = scene.events[i]();
				if (now != shown[i]) print(time + now);
				shown[i] = now;
			}
			// second advances by one per frame at most. If the time jumps from 0.9 to 3.1, this
			// frame prints for second 1, and the next frames print again until second catches up
			// with the time.
			if (Time.timeSinceLevelLoad >= second + 1) {
				second++;
				string values = scene.values();
				if (values != "") print(time + values);
			}
			// Checked after printing, so the last frame's events and values appear before the
			// "loaded:" line.
			string active = SceneManager.GetActiveScene().name;
			if (active != name) {
				print("loaded: " + active);
				return active;
			}
		}
		// Reached only when the time limit passes with the same scene still active.
		print("no scene loaded after " + scene.seconds + "s");
		return null;
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent; a null
	/// parent makes it a world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		return o;
	}

	/// <summary>
	/// Tagged so that Camera.main finds it; Panopticon tags its own camera by hand instead.
	/// </summary>
	static Camera MainCamera(Transform parent, Vector3 localPosition) {
		GameObject o = Make("Main Camera", parent, localPosition);
		o.tag = "MainCamera";
		return o.AddComponent<Camera>();
	}

	static Scene Titles() {
		GameObject main = new GameObject("main");
		main.AddComponent<AudioSource>();
		Text title = new GameObject("title").AddComponent<Text>();
		Text credit = new GameObject("credit").AddComponent<Text>();
		credit.text = "a piece in seven scenes";
		mainTitles titles = main.AddComponent<mainTitles>();
		titles.titleField = title;
		titles.credit = credit;
		titles.titleStrings = new[] { "SEE", "BE SEEN", "LOOK AWAY" };
		// The credit's red channel shows how far Text.CrossFadeColor has moved the colour.
		return new Scene {
			events = new Func<string>[] {
				() => "title: \"" + title.text + "\"",
				() => credit.enabled ? "credit: " + credit.text + ", brightness " + credit.color.r.ToString("F1") : "credit hidden",
			},
			values = () => "phase " + titles.phase + ", sounds " + main.GetComponent<AudioSource>().plays,
		};
	}

	static Scene Ocean() {
		Make("world", null, Vector3.zero);
		GameObject player = Make("player", null, Vector3.zero);
		Rigidbody body = player.AddComponent<Rigidbody>();
		// Gravity is off, so only forces and the drag of 1 move the player.
		body.useGravity = false;
		body.drag = 1f;
		Camera camera = MainCamera(player.transform, Vector3.zero);
		GameObject water = Make("water", null, Vector3.zero);
		water.AddComponent<Renderer>();
		water.AddComponent<waterWave>().height = 0.2f;
		for (int i = 0; i < 5; i++) {
			// The five shafts stand in a row at x −8, −4, 0, 4 and 8, 6 below the surface.
			GameObject shaft = Make("underwaterShaft" + i, null, new Vector3(i * 4 - 8, -6, 6));
			shaft.AddComponent<Renderer>();
			shaft.AddComponent<shaftAnimator>().target = player;
		}
		LensFlare flare = Make("sunFlare", null, new Vector3(0, 50, 30)).AddComponent<LensFlare>();
		Light sun = Make("sun", null, new Vector3(0, 20, 0)).AddComponent<Light>();
		ParticleSystem blood = Make("slugBlood", camera.transform, new Vector3(0, -0.5f, 1)).AddComponent<ParticleSystem>();
		Make("slugDeath", camera.transform, new Vector3(0, -0.5f, 1));

		// These objects only serve as templates, handed to mainOcean's prefab fields below.
		GameObject source = Engine.Prefab(new GameObject("source"));
		source.AddComponent<AudioSource>();
		source.AddComponent<AudioLowPassFilter>();
		GameObject creature = Engine.Prefab(new GameObject("creature"));
		creature.AddComponent<Rigidbody>().useGravity = false;
		creature.AddComponent<Renderer>();
		creature.AddComponent<SphereCollider>().radius = 1f;
		creature.AddComponent<SeaCreature>();
		GameObject pieces = Engine.Prefab(new GameObject("trilobitePieces"));
		for (int i = 0; i < 5; i++) {
			GameObject piece = Make("piece" + i, pieces.transform, new Vector3(i * 0.1f, 0, 0));
			Rigidbody rb = piece.AddComponent<Rigidbody>();
			rb.useGravity = false;
			rb.drag = 0.5f;
			piece.AddComponent<Renderer>();
			piece.AddComponent<triloPiece>();
		}

		GameObject main = new GameObject("main");
		main.AddComponent<AudioSource>();
		main.AddComponent<levelFader>();
		mainOcean ocean = main.AddComponent<mainOcean>();
		ocean.slugPrefab = creature;
		ocean.sourcePrefab = source;
		ocean.trilobitePiecesPrefab = pieces;
		ocean.ambiance = Make("ambiance", null, Vector3.zero);
		ocean.elevationForce = 120f;
		ocean.colorDeep = new Color(0, 0.05f, 0.1f);
		ocean.colorShallow = new Color(0.2f, 0.5f, 0.6f);
		ocean.shaftMinColor = new Color(0.2f, 0.3f, 0.4f, 0.2f);
		ocean.shaftMaxColor = new Color(0.6f, 0.8f, 0.9f, 0.6f);
		ocean.sunFlareMinColor = new Color(0.3f, 0.4f, 0.5f);
		ocean.sunFlareMaxColor = Color.white;

		// Creatures leave the scene only when eaten.
		List<SeaCreature> seen = new List<SeaCreature>();
		return new Scene {
			events = new Func<string>[] {
				() => {
					// Union keeps every creature ever seen, so the spawned count never drops, and
					// destroyed ones stay in the list and are counted as eaten when they compare
					// equal to null. For example, 3 seen with 1 destroyed gives "spawned 3, eaten
					// 1".
					seen = seen.Union(Engine.All<SeaCreature>()).ToList();
					return "creatures spawned " + seen.Count + ", eaten " + seen.Count(c => c == null) + ", tracked " + ocean.slugs.Count;
				},
				() => "trilobite pieces " + Engine.All<triloPiece>().Count(),
			},
			// The pieces sink and, in their last second, fade.
			values = () => "depth " + player.transform.position.y.ToString("F2") + ", speed " + body.velocity.magnitude.ToString("F2")
				+ ", sun " + sun.intensity.ToString("F2") + ", flare " + flare.brightness.ToString("F2") + ", water opacity " + water.GetComponent<Renderer>().material.GetFloat("_opacity").ToString("F2")
				+ ", background " + camera.backgroundColor + ", blood " + blood.enableEmission + ", listener " + AudioListener.volume.ToString("F2")
				+ string.Concat(Engine.All<triloPiece>().Take(1).Select(p => ", piece y " + p.transform.position.y.ToString("F2") + " alpha " + p.GetComponent<Renderer>().material.color.a.ToString("F2"))),
			head = () => {
				// Aims at the creature with the smallest angle from the current forward, so the
				// gaze stays near the view's centre instead of jumping. With no creatures left,
				// the last aim is kept.
				SeaCreature target = Engine.All<SeaCreature>().OrderBy(c => Vector3.Angle(c.transform.position - camera.transform.position, camera.transform.forward)).FirstOrDefault();
				if (target != null) camera.transform.LookAt(target.transform.position);
			},
		};
	}

	static Scene Island() {
		GameObject player = Make("player", null, Vector3.zero);
		player.AddComponent<CharacterController>();
		Camera camera = MainCamera(player.transform, new Vector3(0, 0.5f, 0));
		ColorCorrectionCurves curves = camera.gameObject.AddComponent<ColorCorrectionCurves>();
		IslandOverlay overlay = camera.gameObject.AddComponent<IslandOverlay>();
		// IslandOverlay calls SetFloat on this material whenever it renders, so leaving it null
		// would throw there.
		overlay.material = new Material((Shader)null);
		GameObject fruit = Make("fruit", null, new Vector3(3, 1, 40));
		Make("fruit mesh", fruit.transform, Vector3.zero).AddComponent<Renderer>();
		AudioSource synth = Make("synth", null, Vector3.zero).AddComponent<AudioSource>();
		GameObject armContainer = Make("armContainer", null, Vector3.zero);
		GameObject arm = Make("arm", armContainer.transform, new Vector3(0.3f, -0.3f, 0.5f));
		arm.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { blendShapeCount = 1 };

		GameObject main = new GameObject("main");
		main.AddComponent<levelFader>();
		mainIsland island = main.AddComponent<mainIsland>();
		island.startArmColor = new Color(0.8f, 0.6f, 0.5f);
		island.endArmColor = new Color(0.4f, 0.9f, 0.4f);
		return new Scene {
			events = new Func<string>[] { () => "arm " + (arm.activeSelf ? "shown" : "hidden") },
			values = () => "distance " + Vector3.Distance(fruit.transform.position, camera.transform.position).ToString("F2") + ", camera height " + camera.transform.localPosition.y.ToString("F2")
				+ ", saturation " + curves.saturation.ToString("F2") + ", overlay " + overlay.intensity.ToString("F2") + ", synth " + synth.volume.ToString("F2")
				+ ", hand " + island.blendHand.ToString("F0") + ", listener " + AudioListener.volume.ToString("F2"),
			head = () => camera.transform.LookAt(fruit.transform.position),
		};
	}

	static Scene Italy() {
		GameObject player = Make("player", null, new Vector3(0, 0.8f, 0));
		player.AddComponent<CharacterController>();
		Camera camera = MainCamera(player.transform, new Vector3(0, 1, 0));
		GameObject phone = Make("phone", camera.transform, new Vector3(0.5f, -0.6f, 0.5f));
		AudioSource shutter = phone.AddComponent<AudioSource>();
		Make("phoneFlash", phone.transform, Vector3.zero).AddComponent<Renderer>();
		Make("phoneCamera", phone.transform, Vector3.zero).AddComponent<Camera>();
		foreach (string sound in new[] { "teleportSound", "movementSound", "ambientSound" }) Make(sound, null, Vector3.zero).AddComponent<AudioSource>();

		string[] names = { "ferrara", "firenze", "pisa", "roma", "puglia" };
		List<Landmark> landmarks = new List<Landmark>();
		for (int i = 0; i < names.Length; i++) {
			// Landmarks alternate sides, with even ones at x −20 and odd ones at x 20, and step 30
			// along z: ferrara is at (−20, 0, 40) and puglia at (−20, 0, 160).
			GameObject landmark = Make(names[i], null, new Vector3(i % 2 == 0 ? -20 : 20, 0, 40 + i * 30));
			landmark.AddComponent<AudioSource>();
			landmarks.Add(landmark.AddComponent<Landmark>());
			for (int k = 0; k < 2; k++) {
				Material look = Make("part" + k, landmark.transform, new Vector3(0, k * 3, 0)).AddComponent<Renderer>().material;
				// Even landmarks get the gradient values _topcolor, _bottomcolor and _size, while
				// odd ones get only a plain _Color. The two kinds of material therefore differ in
				// which properties are set.
				if (i % 2 == 0) {
					look.SetColor("_topcolor", new Color(0.9f, 0.8f, 0.6f));
					look.SetColor("_bottomcolor", new Color(0.5f, 0.4f, 0.3f));
					look.SetFloat("_size", 4f);
				} else {
					look.color = new Color(0.7f, 0.3f, 0.2f);
				}
			}
		}

		GameObject main = new GameObject("main");
		main.AddComponent<levelFader>();
		mainItaly italy = main.AddComponent<mainItaly>();
		italy.MIN_SPEED = 0.1f;
		return new Scene {
			events = new Func<string>[] {
				() => "phone " + (phone.activeSelf ? "raised" : "down") + ", shots " + shutter.plays,
				() => string.Join(", ", landmarks.Select(l => l.name + (l.digitized ? " digitized" : "") + (l.gameObject.activeSelf ? "" : ", gone"))),
			},
			values = () => "player " + player.transform.position + ", listener " + AudioListener.volume.ToString("F2") + string.Concat(landmarks.Where(l => l.dissolveCount > 0).Select(l => ", " + l.name + " dissolving " + l.dissolveCount.ToString("F2"))),
			head = () => {
				// Looks 2 units above the base of the nearest landmark not yet digitized. Once all
				// are digitized, the aim stays where it last was.
				Landmark next = landmarks.Where(l => !l.digitized).OrderBy(l => Vector3.Distance(l.transform.position, camera.transform.position)).FirstOrDefault();
				if (next != null) camera.transform.LookAt(next.transform.position + Vector3.up * 2);
			},
		};
	}

	static Scene MaleGaze() {
		Camera camera = MainCamera(null, new Vector3(0, 1.6f, 0));
		AudioSource ding = Make("elevatorDing", null, new Vector3(0, 3, 0)).AddComponent<AudioSource>();
		Make("guySkin", null, Vector3.zero).AddComponent<Renderer>();
		Renderer[] floors = new Renderer[6];
		// Six floor buttons in a row from x −1 to x 1 in steps of 0.4, at 2.5 height.
		for (int i = 0; i < 6; i++) floors[i] = Make("floor" + (i + 1), null, new Vector3(-1 + i * 0.4f, 2.5f, 1.5f)).AddComponent<Renderer>();
		string[] people = { "woman", "man", "girl" };
		List<ElevatorPerson> persons = new List<ElevatorPerson>();
		for (int i = 0; i < people.Length; i++) {
			GameObject person = Make(people[i], null, new Vector3(i - 1, 0, 2));
			persons.Add(person.AddComponent<ElevatorPerson>());
			GameObject body = Make("body", person.transform, new Vector3(0, 1.6f, 0));
			body.AddComponent<Renderer>();
			body.AddComponent<SphereCollider>().radius = 0.3f;
		}

		GameObject main = new GameObject("main");
		main.AddComponent<levelFader>();
		main.AddComponent<MainMaleGaze>();
		return new Scene {
			events = new Func<string>[] {
				() => "lit floors: " + string.Join(" ", floors.Where(f => f.material.GetColor("_EmissionColor").r > 1).Select(f => f.name)) + ", dings " + ding.plays,
			},
			values = () => string.Join(", ", persons.Select(p => p.name + " xRay " + p.xRay.ToString("F2") + " shown " + p.GetComponentsInChildren<Renderer>()[0].material.GetFloat("_xRay").ToString("F2"))),
			head = () => camera.transform.LookAt(persons[1].transform.position + new Vector3(0, 1.6f, 0)),
		};
	}

	static Scene Panopticon() {
		string[] parts = { "walls", "bedbox", "floor", "bed", "pillow", "sink", "toilet" };
		GameObject player = Make("player", null, Vector3.zero);
		// A plain object rather than MainCamera's, because MainPanopticon is given this object as
		// cam; the tag is set by hand so Camera.main still finds it.
		GameObject cam = Make("cam", player.transform, Vector3.zero);
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		AudioSource detection = Make("detection", null, Vector3.zero).AddComponent<AudioSource>();
		GameObject gui = Make("VRGUI", null, Vector3.zero);
		gui.AddComponent<Renderer>();
		gui.AddComponent<Reticle>().CameraFacing = camera;
		GameObject roomBaked = Make("roomBaked", null, new Vector3(0, -100, 0));
		GameObject room = Engine.Prefab(new GameObject("room"));
		for (int i = 0; i < parts.Length; i++) {
			Renderer baked = Make(parts[i], roomBaked.transform, Vector3.zero).AddComponent<Renderer>();
			baked.lightmapIndex = 1;
			// Each baked part gets its own offset of 0.1 times its index: "bed", at index 3, has
			// (0.5, 0.5, 0.3, 0).
			baked.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.1f * i, 0);
			Make(parts[i], room.transform, Vector3.zero).AddComponent<Renderer>();
		}
		foreach (string model in new[] { "prisoner", "prisonerWoman" }) {
			GameObject prisoner = Make(model, room.transform, Vector3.zero);
			prisoner.AddComponent<Animator>();
			prisoner.AddComponent<Renderer>();
			prisoner.AddComponent<Prisoner>();
		}
		// Pose points, in the cell's own space: the cell faces the centre along its forward.
		for (int i = 0; i < 3; i++) Make("obedient_" + i, room.transform, new Vector3(i * 0.3f - 0.3f, 0, -0.4f));
		for (int i = 0; i < 2; i++) Make("disobedient_" + i, room.transform, new Vector3(i * 0.4f - 0.2f, 0.2f, 0.3f));

		GameObject main = new GameObject("main");
		main.AddComponent<levelFader>();
		MainPanopticon panopticon = main.AddComponent<MainPanopticon>();
		panopticon.roomBaked = roomBaked;
		panopticon.roomPrefab = room;
		panopticon.cam = cam;
		panopticon.PUNISHED = 60;
		panopticon.detectColor = new Color(1, 0.1f, 0.1f);
		// Only prisoners whose cell has been set are counted here.
		Func<IEnumerable<Prisoner>> prisoners = () => Engine.All<Prisoner>().Where(p => p.cell != null);
		return new Scene {
			events = new Func<string>[] {
				() => "cells " + Engine.All<Transform>().Count(t => t.name == "room(Clone)") + ", lowest row " + prisoners().Min(p => p.cell.transform.position.y).ToString("F1") + ", highest row " + prisoners().Max(p => p.cell.transform.position.y).ToString("F1"),
				() => "reticle " + (gui.activeSelf ? "shown" : "hidden"),
			},
			values = () => "height " + player.transform.position.y.ToString("F2") + ", detection " + detection.volume.ToString("F2") + ", punished " + panopticon.punished
				+ string.Concat(prisoners().Where(p => p.exposure > 0).Select(p => ", exposure " + p.exposure.ToString("F2"))),
			// The player first looks up, then for the nearest disobedient prisoner.
			head = () => {
				// Reset every frame, so until 12 s the view is pitched 80 degrees up whatever the
				// scripts did. After that, LookAt replaces it only while a disobedient prisoner
				// exists, and otherwise the view stays pitched up.
				cam.transform.rotation = Quaternion.Euler(-80, 0, 0);
				if (Time.timeSinceLevelLoad < 12) return;
				Prisoner target = prisoners().Where(p => p.disobedient).OrderBy(p => Vector3.Distance(p.transform.position, cam.transform.position)).FirstOrDefault();
				if (target != null) cam.transform.LookAt(target.transform.position);
			},
		};
	}

	static Scene Memento() {
		GameObject character = Make("character", null, new Vector3(0, 0, 3));
		Animator animator = character.AddComponent<Animator>();
		character.AddComponent<Renderer>();
		Prisoner prisoner = character.AddComponent<Prisoner>();
		new GameObject("main").AddComponent<mementoMain>().character = character;
		// No values or head, so over its 3 seconds only changes in the character's state are
		// printed.
		return new Scene {
			events = new Func<string>[] { () => "character " + (prisoner.dead ? "dead, playing " + animator.currentState : "alive") },
			seconds = 3,
		};
	}
}
