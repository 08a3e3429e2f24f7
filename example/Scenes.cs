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
	public Func<string>[] events = new Func<string>[0];
	public Func<string> values = () => "";
	public Action head = () => { };
	public float seconds = 120;
}

public static class Scenes {

	public static readonly string[] names = { "titles", "ocean", "island", "italy" };

	public static Scene Build(string name) {
		switch (name) {
			case "titles": return Titles();
			case "ocean": return Ocean();
			case "island": return Island();
			case "italy": return Italy();
			default: throw new ArgumentException("no scene " + name);
		}
	}

	/// <summary>Builds the scene, presses the keys at their times and runs frames until the scene
	/// loads another; returns that scene's name, or null.</summary>
	public static string Run(string name, IEnumerable<KeyValuePair<KeyCode, float>> presses, Action<string> print) {
		Engine.Reset(name, 1);
		Scene scene = Build(name);
		List<KeyValuePair<KeyCode, float>> due = presses.ToList();
		string[] shown = new string[scene.events.Length];
		int second = 0;
		while (Time.timeSinceLevelLoad < scene.seconds) {
			foreach (KeyValuePair<KeyCode, float> p in due.Where(p => p.Value <= Time.timeSinceLevelLoad).ToList()) {
				Input.Press(p.Key);
				due.Remove(p);
			}
			scene.head();
			Engine.Frame();
			string time = Time.timeSinceLevelLoad.ToString("F2") + "s ";
			for (int i = 0; i < shown.Length; i++) {
				string now = scene.events[i]();
				if (now != shown[i]) print(time + now);
				shown[i] = now;
			}
			if (Time.timeSinceLevelLoad >= second + 1) {
				second++;
				print(time + scene.values());
			}
			string active = SceneManager.GetActiveScene().name;
			if (active != name) {
				print("loaded: " + active);
				return active;
			}
		}
		print("no scene loaded after " + scene.seconds + "s");
		return null;
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		return o;
	}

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
		body.useGravity = false;
		body.drag = 1f;
		Camera camera = MainCamera(player.transform, Vector3.zero);
		GameObject water = Make("water", null, Vector3.zero);
		water.AddComponent<Renderer>();
		water.AddComponent<waterWave>().height = 0.2f;
		for (int i = 0; i < 5; i++) {
			GameObject shaft = Make("underwaterShaft" + i, null, new Vector3(i * 4 - 8, -6, 6));
			shaft.AddComponent<Renderer>();
			shaft.AddComponent<shaftAnimator>().target = player;
		}
		LensFlare flare = Make("sunFlare", null, new Vector3(0, 50, 30)).AddComponent<LensFlare>();
		Light sun = Make("sun", null, new Vector3(0, 20, 0)).AddComponent<Light>();
		ParticleSystem blood = Make("slugBlood", camera.transform, new Vector3(0, -0.5f, 1)).AddComponent<ParticleSystem>();
		Make("slugDeath", camera.transform, new Vector3(0, -0.5f, 1));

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
		List<SeaCreature> spawned = new List<SeaCreature>();
		return new Scene {
			events = new Func<string>[] {
				() => "creatures spawned " + spawned.Union(Engine.All<SeaCreature>()).Count(),
				() => "eaten " + (spawned = spawned.Union(Engine.All<SeaCreature>()).ToList()).Count(c => c == null) + ", tracked " + ocean.slugs.Count,
				() => "trilobite pieces " + Engine.All<triloPiece>().Count(),
			},
			// The pieces sink and, in their last second, fade.
			values = () => "depth " + player.transform.position.y.ToString("F2") + ", speed " + body.velocity.magnitude.ToString("F2")
				+ ", sun " + sun.intensity.ToString("F2") + ", flare " + flare.brightness.ToString("F2") + ", water opacity " + water.GetComponent<Renderer>().material.GetFloat("_opacity").ToString("F2")
				+ ", background " + camera.backgroundColor + ", blood " + blood.enableEmission + ", listener " + AudioListener.volume.ToString("F2")
				+ string.Concat(Engine.All<triloPiece>().Take(1).Select(p => ", piece y " + p.transform.position.y.ToString("F2") + " alpha " + p.GetComponent<Renderer>().material.color.a.ToString("F2"))),
			head = () => {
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

		string[] names = { "ferrara", "firenze", "pisa", "roma" };
		List<Landmark> landmarks = new List<Landmark>();
		for (int i = 0; i < names.Length; i++) {
			GameObject landmark = Make(names[i], null, new Vector3(i % 2 == 0 ? -20 : 20, 0, 40 + i * 30));
			landmark.AddComponent<AudioSource>();
			landmarks.Add(landmark.AddComponent<Landmark>());
			for (int k = 0; k < 2; k++) {
				Material look = Make("part" + k, landmark.transform, new Vector3(0, k * 3, 0)).AddComponent<Renderer>().material;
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
				Landmark next = landmarks.Where(l => !l.digitized).OrderBy(l => Vector3.Distance(l.transform.position, camera.transform.position)).FirstOrDefault();
				if (next != null) camera.transform.LookAt(next.transform.position + Vector3.up * 2);
			},
		};
	}
}
