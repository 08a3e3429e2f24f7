// Stand-in for the Unity engine's runtime services: time, screen, cursor, input (a device: the host
// presses keys), logging, attributes, Resources, scene management and VR settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime, smoothDeltaTime, time, timeSinceLevelLoad, realtimeSinceStartup;
		public static int frameCount;
	}

	public static class Application {
		public static int targetFrameRate = -1;
	}

	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
		public static bool lockCursor;
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class SystemInfo {
		public static bool supportsImageEffects = true;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public enum KeyCode { None = 0, A = 97, Q = 113, UpArrow = 273, DownArrow = 274, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public static class Input {
		static HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>The host presses a key or mouse button for the next frame.</summary>
		public static void Press(KeyCode key) { down.Add(key); }
		internal static void Clear() { down.Clear(); }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
	}

	public static class Resources {
		// The file Resources/<path>.* beside the build output: .mat gives a Material, .wav an AudioClip.
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			switch (Path.GetExtension(file)) {
				case ".mat": return new Material((Shader)null) { name = name };
				case ".wav": return new AudioClip { name = name };
				default: return null;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class AsyncOperation {
		internal string scene;
		public bool allowSceneActivation = true;
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		internal static string active;
		public static Scene GetActiveScene() { return new Scene { name = active }; }
		public static void LoadScene(string name) { active = name; }
		// The scene becomes active at the end of the first frame in which allowSceneActivation is true.
		public static AsyncOperation LoadSceneAsync(string name) {
			AsyncOperation load = new AsyncOperation { scene = name };
			Engine.loads.Add(load);
			return load;
		}
	}
}

namespace UnityEngine.VR {

	public enum VRDeviceType { None, Oculus }

	// No headset here.
	public static class VRSettings {
		public static VRDeviceType loadedDevice { get { return VRDeviceType.None; } }
	}
}
