/*
 * Drives each image-effect component through an engine reset, a camera from NewCamera and a few
 * Host.Frames calls. It then checks what the component left behind: the camera's blit material,
 * the overlay intensity, a focal transform or written files. Sphere places colliders on the
 * positive z axis, in front of the camera at the origin, for the gaze-based scripts to hit.
 */
using System;
using System.IO;
using System.IO.Compression;
using Assets.Pixelation.Scripts;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class EffectTests {

	static Camera NewCamera(string tag) {
		GameObject o = new GameObject("camera");
		o.tag = tag;
		return o.AddComponent<Camera>();
	}

	static GameObject Sphere(string name, Vector3 position, float radius) {
		GameObject o = new GameObject(name);
		o.transform.position = position;
		o.AddComponent<SphereCollider>().radius = radius;
		return o;
	}

	[Fact]
	public void DofFocusesOnTheGazedHitAndClearsWithNoHit() {
		Engine.Reset("test", 1);
		Camera camera = NewCamera("MainCamera");
		DepthOfField depth = camera.gameObject.AddComponent<DepthOfField>();
		DOF dof = new GameObject("dof").AddComponent<DOF>();
		dof.camera = camera.gameObject;
		dof.focus = new GameObject("focus").transform;
		GameObject target = Sphere("target", new Vector3(0, 0, 10), 1);
		Host.Frames(1);
		Assert.Same(dof.focus, depth.focalTransform);
		// The radius-1 sphere centred at z = 10 is first hit at z = 9, so the focus moves to that
		// surface point, not to the centre.
		Assert.Equal(new Vector3(0, 0, 9), dof.focus.position);
		// With the only collider inactive the ray hits nothing, and the focal transform must be
		// cleared rather than left at the old point.
		target.SetActive(false);
		Host.Frames(1);
		Assert.Null(depth.focalTransform);
	}

	[Theory]
	[InlineData(20f, 19f, 9.5f)]
	[InlineData(2f, 1f, 1.4197f)]
	[InlineData(0f, 950f, 475f)]
	public void ReticleSitsAtTheHitFacingTheCameraScaledByDistanceAndSize(float sphereZ, float distance, float scale) {
		Engine.Reset("test", 1);
		Camera camera = NewCamera("MainCamera");
		// The wall's surface at sphereZ - 1 gives the expected distance; with sphereZ 0 there is
		// no wall and 950 is expected. The far cases expect distance × size (19 × 0.5 = 9.5, 950 ×
		// 0.5 = 475), and the near case expects 1.4197.
		if (sphereZ > 0) Sphere("wall", new Vector3(0, 0, sphereZ), 1);
		Reticle reticle = new GameObject("reticle").AddComponent<Reticle>();
		reticle.CameraFacing = camera;
		reticle.size = 0.5f;
		Host.Frames(1);
		Assert.Equal(new Vector3(0, 0, distance), reticle.transform.position);
		Assert.Equal(Vector3.forward, reticle.transform.forward);
		Assert.Equal(scale, reticle.transform.localScale.x, 3);
	}

	[Fact]
	public void BlinkCameraClosesTheOverlayToMinusThreeAndOpensItBack() {
		Engine.Reset("test", 1);
		GameObject camera = NewCamera("MainCamera").gameObject;
		ScreenOverlay overlay = camera.AddComponent<ScreenOverlay>();
		blinkCamera blink = camera.AddComponent<blinkCamera>();
		blink.close(1f);
		Host.Frames(30);
		// Thirty frames are half of the one-second close, so the expected eased value is -3 × (1 -
		// cos(π/4)) ≈ -0.88, checked to two decimals.
		Assert.Equal(-3f * (1f - Mathf.Cos(Mathf.PI / 4)), overlay.intensity, 2);
		Host.Frames(31);
		Assert.Equal(-3f, overlay.intensity);
		blink.open(1f);
		Host.Frames(61);
		Assert.Equal(0f, overlay.intensity);
	}

	[Fact]
	public void PixelationSetsSquareBlocksFromTheMainCameraAndTurnsOffWithoutShaderSupport() {
		Engine.Reset("test", 1);
		Camera camera = NewCamera("MainCamera");
		camera.targetTexture = new RenderTexture(1920, 1080, 24);
		Pixelation pixelation = camera.gameObject.AddComponent<Pixelation>();
		pixelation.shader = new Shader();
		Host.Frames(1);
		Material material = camera.targetTexture.blitMaterial;
		// On a 1920 × 1080 target, 72 block rows and a block size of 1/128 by 1/72 make each block
		// 15 × 15 pixels (1920 / 128 = 1080 / 72 = 15).
		Assert.Equal(72f, material.GetVector("BlockCount").y, 3);
		Assert.Equal(1f / 72f, material.GetVector("BlockSize").y, 5);
		Assert.Equal(1f / 128f, material.GetVector("BlockSize").x, 5);

		Camera other = NewCamera("Untagged");
		Pixelation unsupported = other.gameObject.AddComponent<Pixelation>();
		unsupported.shader = new Shader { isSupported = false };
		Host.Frames(1);
		Assert.False(unsupported.enabled);
		Assert.True(pixelation.enabled);
	}

	[Fact]
	public void PostEffectAndIslandOverlayBlitThroughTheirMaterial() {
		Engine.Reset("test", 1);
		Camera camera = NewCamera("MainCamera");
		camera.targetTexture = new RenderTexture(1920, 1080, 24);
		PostEffect post = camera.gameObject.AddComponent<PostEffect>();
		post.effect = new Material((Shader)null);
		Host.Frames(1);
		Assert.Same(post.effect, camera.targetTexture.blitMaterial);

		Camera island = NewCamera("Untagged");
		island.targetTexture = new RenderTexture(1920, 1080, 24);
		IslandOverlay overlay = island.gameObject.AddComponent<IslandOverlay>();
		overlay.material = new Material((Shader)null);
		overlay.intensity = 0.4f;
		Host.Frames(1);
		Assert.Same(overlay.material, island.targetTexture.blitMaterial);
		Assert.Equal(0.4f, overlay.material.GetFloat("_Intensity"));
	}

	[Fact]
	public void RenderSkyboxWritesSixFacesOfTheCameraRender() {
		Engine.Reset("test", 1);
		string dir = Directory.CreateTempSubdirectory().FullName;
		Camera camera = NewCamera("MainCamera");
		camera.backgroundColor = new Color(1f, 0.5f, 0f);
		renderSkybox skybox = camera.gameObject.AddComponent<renderSkybox>();
		skybox.prefixName = Path.Combine(dir, "sky");
		skybox.size = 8;
		Host.Frames(1);
		foreach (string face in new[] { "front", "back", "left", "right", "up", "down" }) {
			byte[] png = File.ReadAllBytes(Path.Combine(dir, "sky_" + face + ".png"));
			// In the PNG layout, the signature and IHDR length and type put width in bytes 16–19
			// and height in 20–23, so each low byte is 8 here; byte 25 holds colour type 2, RGB.
			Assert.Equal(8, png[19]);
			Assert.Equal(8, png[23]);
			Assert.Equal(2, png[25]);
			// Each chunk is a 4-byte big-endian length, a 4-byte type, the data and a 4-byte CRC,
			// hence the step of 12 plus the length.
			int idat = 8;
			while (System.Text.Encoding.ASCII.GetString(png, idat + 4, 4) != "IDAT") idat += 12 + (png[idat] << 24 | png[idat + 1] << 16 | png[idat + 2] << 8 | png[idat + 3]);
			MemoryStream pixels = new MemoryStream();
			new ZLibStream(new MemoryStream(png, idat + 8, png.Length - idat - 8), CompressionMode.Decompress).CopyTo(pixels);
			// Byte 0 of the first scanline is its filter type, so bytes 1 to 3 are the first
			// pixel: the background (1, 0.5, 0) becomes 255, 128, 0.
			Assert.Equal(new byte[] { 255, 128, 0 }, pixels.ToArray()[1..4]);
		}
	}

	[Fact]
	public void RaycastPointerLogsWhatItHitsWithinMaxDistanceOnly() {
		Engine.Reset("test", 1);
		GameObject target = Sphere("buoy", new Vector3(0, 0, 10), 1);
		target.tag = "Respawn";
		raycastPointer pointer = new GameObject("pointer").AddComponent<raycastPointer>();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			Host.Frames(1);
			// The buoy's surface is 9 units away, so only the first frame logs a hit; after
			// maxDistance drops to 8 nothing is logged.
			pointer.maxDistance = 8f;
			Host.Frames(1);
		} finally {
			// Restored in finally so that a failing frame does not leave later tests writing into
			// this StringWriter.
			Console.SetOut(console);
		}
		Assert.Equal("We hit a buoy tagged Respawn" + Environment.NewLine, log.ToString());
	}
}
