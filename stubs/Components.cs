// Stand-in for the Unity engine's built-in components: camera, physics, renderers, materials and
// textures, lights, particles, animation and audio. Cameras project and ray casts hit spheres for
// real; drawing, sound and animation are plain (a renderer, a device): they keep their values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public float farClipPlane = 1000;
		public Color backgroundColor;
		// Where the camera's image effects draw; a fresh texture stands for the screen when null.
		public RenderTexture targetTexture;

		/// <summary>
		/// Unlike Unity, which returns the first enabled camera with the MainCamera tag, this stub
		/// does not check enabled.
		/// </summary>
		public static Camera main { get { return Engine.Cameras().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		float halfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Perspective projection; z is the depth in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(0.5f + l.x / (l.z * halfHeight * aspect) * 0.5f, 0.5f + l.y / (l.z * halfHeight) * 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s) {
			Vector3 d = new Vector3((s.x / pixelWidth * 2 - 1) * halfHeight * aspect, (s.y / pixelHeight * 2 - 1) * halfHeight, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
		// A renderer: each face is filled with the background colour.
		public bool RenderToCubemap(Cubemap cubemap) {
			for (int f = 0; f < 6; f++) {
				for (int i = 0; i < cubemap.faces[f].Length; i++) cubemap.faces[f][i] = backgroundColor;
			}
			return true;
		}
		internal bool Sees(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return v.z > 0 && v.z < farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public static class Physics {
		// The nearest sphere in front of the ray's origin, within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity) {
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (SphereCollider s in Engine.All<SphereCollider>().Where(c => c.enabled)) {
				Vector3 sc = s.transform.lossyScale;
				float r = s.radius * Math.Max(Math.Abs(sc.x), Math.Max(Math.Abs(sc.y), Math.Abs(sc.z)));
				Vector3 oc = ray.origin - s.transform.position;
				float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > best) continue;
				best = t;
				hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = s };
			}
			return hit.collider != null;
		}
	}

	/// <summary>
	/// Unity also has Acceleration and VelocityChange modes, which this stub lacks.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true;
		Vector3 force, torque;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Impulse) velocity += f / mass; else force += f;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 t) { torque += t; }

		internal void Step(float dt) {
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
			velocity = (velocity + force / mass * dt) * Mathf.Clamp01(1 - drag * dt);
			angularVelocity = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1 - angularDrag * dt);
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	// Moves without collisions.
	public class CharacterController : Component {
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Shader : Object {
		public bool isSupported = true;
	}

	public class Material : Object {
		public Shader shader;
		Dictionary<string, object> values = new Dictionary<string, object>();
		HashSet<string> keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
		public Material(Material source) { shader = source.shader; name = source.name; values = new Dictionary<string, object>(source.values); keywords = new HashSet<string>(source.keywords); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string property) { return values.ContainsKey(property); }
		public void SetColor(string property, Color c) { values[property] = c; }
		public Color GetColor(string property) { return Get(property, Color.white); }
		public void SetFloat(string property, float f) { values[property] = f; }
		public float GetFloat(string property) { return Get(property, 0f); }
		public void SetVector(string property, Vector4 v4) { values[property] = v4; }
		public Vector4 GetVector(string property) { return Get(property, new Vector4()); }
		T Get<T>(string property, T unset) { object v; return values.TryGetValue(property, out v) ? (T)v : unset; }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
	}

	public class Renderer : Component {
		Material shared;
		bool own;
		public bool enabled = true;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset;

		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		// Each renderer gets its own copy of its material the first time it is read.
		public Material material {
			get {
				if (!own) {
					shared = shared == null ? new Material((Shader)null) : new Material(shared);
					own = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
		/// <summary>
		/// Unity tests the renderer's bounds, and includes scene views and shadow casting; this
		/// stub tests only the transform's position against each camera.
		/// </summary>
		public bool isVisible { get { return enabled && Engine.Cameras().Any(c => c.Sees(transform.position)); } }
		internal override void Reset() { own = false; }
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer {
		public float time = 5;
	}

	public class Mesh : Object {
		public int blendShapeCount;
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		Dictionary<int, float> weights = new Dictionary<int, float>();
		public void SetBlendShapeWeight(int index, float weight) { weights[index] = weight; }
		public float GetBlendShapeWeight(int index) { float w; return weights.TryGetValue(index, out w) ? w : 0; }
		internal override void Reset() { base.Reset(); weights = new Dictionary<int, float>(weights); }
	}

	public class LensFlare : Behaviour {
		public Color color = Color.white;
		public float brightness = 1;
	}

	public class Light : Behaviour {
		public float intensity = 1;
		public float range = 10;
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
	}

	// Plays nothing: it keeps the speed and the state last asked for.
	public class Animator : Behaviour {
		public float speed = 1;
		public string currentState { get; private set; }
		public void Play(string stateName) { currentState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
	}

	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
	public enum CubemapFace { PositiveX, NegativeX, PositiveY, NegativeY, PositiveZ, NegativeZ }

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		TextureFormat format;
		Color[] pixels;
		static Texture2D white;
		// One shared texture, made on first use: levelFader draws it every frame.
		public static Texture2D whiteTexture {
			get {
				if (white == null) {
					white = new Texture2D(4, 4, TextureFormat.RGBA32, false);
					white.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray());
				}
				return white;
			}
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }

		// Rows are stored bottom up and written top down.
		public byte[] EncodeToPNG() {
			int n = format == TextureFormat.RGB24 ? 3 : 4;
			byte[] data = new byte[width * height * n];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color c = pixels[(height - 1 - y) * width + x];
					float[] channels = { c.r, c.g, c.b, c.a };
					for (int k = 0; k < n; k++) data[(y * width + x) * n + k] = (byte)Math.Round(Mathf.Clamp01(channels[k]) * 255);
				}
			}
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, n == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class Cubemap : Texture {
		internal Color[][] faces = new Color[6][];
		public Cubemap(int size, TextureFormat format, bool mipmap) {
			width = height = size;
			for (int f = 0; f < 6; f++) faces[f] = new Color[size * size];
		}
		public Color[] GetPixels(CubemapFace face) { return (Color[])faces[(int)face].Clone(); }
	}

	public class RenderTexture : Texture {
		/// <summary>What the last Graphics.Blit drew into this texture, and through which material.</summary>
		public Texture blitSource;
		public Material blitMaterial;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	// A renderer: a blit only records what it drew.
	public static class Graphics {
		/// <summary>
		/// Unity treats a null destination as the screen; this stub writes to dest, so a null
		/// destination throws here.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) {
			dest.blitSource = source;
			dest.blitMaterial = mat;
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	// A renderer: draws nothing.
	public static class GUI {
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class AudioClip : Object { }

	// A device: sources keep their values and count their plays.
	public class AudioSource : Behaviour {
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		public bool isPlaying;
		public int plays;
		public void Play() { isPlaying = true; plays++; }
		/// <summary>
		/// Unity plays the given clip scaled by volumeScale; this stub ignores both arguments and
		/// only counts a play.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { plays++; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioLowPassFilter : Behaviour {
		public float cutoffFrequency = 5000;
	}
}
