// The scenes as the engine would load them: each builder makes the least objects that the scene's
// main script looks up, with the values its inspector would hold. Scene files are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>A built scene: what to print when it changes, what to print each second, and the
/// player's head, turned once a frame.</summary>
public class Scene {
	public Func<string>[] events = new Func<string>[0];
	public Func<string> values = () => "";
	public Action head = () => { };
	public float seconds = 120;
}

public static class Scenes {

	public static readonly string[] names = { "titles" };

	public static Scene Build(string name) {
		switch (name) {
			case "titles": return Titles();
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
}
