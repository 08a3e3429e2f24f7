/*
 * Builds small scenes of plain game objects for each gameplay script, runs them with Host.Frames,
 * and checks positions, scales, colours, material values and destruction. The At, MainCamera, Car
 * and Creature helpers build the objects the scripts are given. The frame counts in the asserts
 * treat 60 frames as one second of engine time.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests {

	static GameObject At(string name, Vector3 position) {
		GameObject o = new GameObject(name);
		o.transform.position = position;
		return o;
	}

	static Camera MainCamera() {
		GameObject o = new GameObject("Main Camera");
		o.tag = "MainCamera";
		return o.AddComponent<Camera>();
	}

	[Fact]
	public void BillboardOpensClosesAndReactsToBeingWatchedWhileItsLogosCycle() {
		Engine.Reset("test", 1);
		GameObject board = At("billboard", new Vector3(0, 0, 5));
		board.transform.localScale = new Vector3(2, 2, 2);
		GameObject logos = new GameObject("logos");
		logos.transform.parent = board.transform;
		for (int i = 0; i < 3; i++) new GameObject("logo" + i).transform.parent = logos.transform;
		AudioSource sound = logos.AddComponent<AudioSource>();
		logoCycle cycle = logos.AddComponent<logoCycle>();
		cycle.delay = 0.5f;
		Billboard billboard = board.AddComponent<Billboard>();
		billboard.audioSource = sound;
		billboard.logoScript = cycle;
		// The board starts at zero scale, and the logo cycle shows only its first child until its
		// 0.5 s delay passes 30 frames later.
		Host.Frames(1);
		Assert.Equal(Vector3.zero, board.transform.localScale);
		Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => logos.transform.GetChild(i).gameObject.activeSelf));
		Host.Frames(30);
		Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => logos.transform.GetChild(i).gameObject.activeSelf));

		// Opening enables the sound at once and grows the board back to its initial (2, 2, 2) over
		// about a second, reaching half of that at 30 frames.
		billboard.open();
		Assert.True(sound.enabled);
		Host.Frames(30);
		Assert.Equal(1f, board.transform.localScale.x, 1);
		Host.Frames(31);
		Assert.Equal(new Vector3(2, 2, 2), board.transform.localScale);

		float volume = sound.volume;
		// Being watched moves the board off its rest position at once and sets the logo delay to
		// 0.2. Over the next 25 frames the volume rises, the board eases home, and the delay ends
		// between MIN_SPEED and MAX_SPEED.
		billboard.watched();
		Assert.NotEqual(new Vector3(0, 0, 5), board.transform.position);
		Assert.Equal(0.2f, cycle.delay);
		Host.Frames(5);
		Assert.True(sound.volume > volume);
		Host.Frames(6);
		float back = Vector3.Distance(board.transform.position, new Vector3(0, 0, 5));
		Host.Frames(3);
		Assert.True(Vector3.Distance(board.transform.position, new Vector3(0, 0, 5)) < back);
		Host.Frames(11);
		Assert.Equal(new Vector3(0, 0, 5), board.transform.position);
		Assert.Equal(0.5f, cycle.targetVolume);
		Assert.InRange(cycle.delay, billboard.MIN_SPEED, billboard.MAX_SPEED);

		// Closing disables the sound at once and shrinks the board to zero within 61 frames.
		billboard.close();
		Assert.False(sound.enabled);
		Host.Frames(61);
		Assert.Equal(Vector3.zero, board.transform.localScale);
	}

	[Fact]
	public void PopupOpensThenClosesAndDestroysItselfWhenLookedAwayFrom() {
		Engine.Reset("test", 1);
		new GameObject("player");
		Camera camera = MainCamera();
		GameObject panel = At("popup", new Vector3(0, 0, 5));
		panel.transform.localScale = new Vector3(3, 3, 3);
		new GameObject("window").transform.parent = panel.transform;
		GameObject background = new GameObject("background");
		background.transform.parent = panel.transform;
		SpriteRenderer sprite = background.AddComponent<SpriteRenderer>();
		GameObject logos = new GameObject("logos");
		logos.transform.parent = panel.transform;
		Animator animator = logos.AddComponent<Animator>();
		popup pop = panel.AddComponent<popup>();
		pop.colors = new[] { Color.blue };
		Host.Frames(1);
		Assert.Equal(Vector3.zero, panel.transform.localScale);
		Assert.Equal(Color.blue, sprite.color);
		Assert.Equal(0f, animator.speed);
		Assert.Equal("logos", animator.currentState);
		Host.Frames(31);
		Assert.Equal("stay", pop.state);
		Assert.Equal(3f, panel.transform.localScale.x, 2);

		// A 50° yaw turns the camera away from the panel at z = 5. That moves the popup from stay
		// to close, and once it has shrunk the panel is destroyed and compares equal to null.
		camera.transform.rotation = Quaternion.Euler(0, 50, 0);
		Host.Frames(31);
		Assert.Equal("close", pop.state);
		Assert.True(panel.transform.localScale.x < 3 && panel.transform.localScale.x > 0);
		Host.Frames(31);
		Assert.True(panel == null);
	}

	static GameObject Car(Vector3 position, float yaw) {
		GameObject car = At("road", position);
		car.transform.rotation = Quaternion.Euler(0, yaw, 0);
		GameObject body = new GameObject("car");
		body.transform.parent = car.transform;
		body.transform.localPosition = Vector3.zero;
		body.AddComponent<LensFlare>();
		body.AddComponent<TrailRenderer>().time = 2f;
		car.AddComponent<Car>();
		return car;
	}

	[Fact]
	public void CarsLightWhiteFromTheFrontRedFromBehindDimWithDistanceAndSelfDestruct() {
		Engine.Reset("test", 1);
		new GameObject("player");
		MainCamera();
		// The front car, 10 units ahead, is turned 180° to face the camera; the rear car is 30
		// units ahead and faces away. Facing picks white or red, and distance dims the flare:
		// 0.775 at 10 against 0.325 at 30.
		GameObject front = Car(new Vector3(0, 0, 10), 180);
		GameObject rear = Car(new Vector3(0, 0, 30), 0);
		TrailRenderer trail = front.transform.Find("car").GetComponent<TrailRenderer>();
		// The trail stays disabled with time 0 for two frames and gets its 2 s time back on the
		// third.
		Host.Frames(2);
		Assert.False(trail.enabled);
		Assert.Equal(0f, trail.time);
		Host.Frames(1);
		Assert.True(trail.enabled);
		Assert.Equal(2f, trail.time);
		LensFlare frontFlare = front.transform.Find("car").GetComponent<LensFlare>();
		LensFlare rearFlare = rear.transform.Find("car").GetComponent<LensFlare>();
		Assert.Equal(Color.white, frontFlare.color);
		Assert.Equal(Color.white, trail.material.GetColor("_TintColor"));
		Assert.Equal(Color.red, rearFlare.color);
		Assert.Equal(0.775f, frontFlare.brightness, 3);
		Assert.Equal(0.325f, rearFlare.brightness, 3);
		// After 121 frames in all, both cars have destroyed themselves.
		Host.Frames(118);
		Assert.True(front == null && rear == null);
	}

	static GameObject Creature(Vector3 position) {
		GameObject creature = At("creature", position);
		creature.AddComponent<Rigidbody>().useGravity = false;
		creature.AddComponent<SeaCreature>();
		return creature;
	}

	[Fact]
	public void ScreenSpacePointerPicksTheMostCentralCreaturePreferringTheNearerAndNoneBehind() {
		Engine.Reset("test", 1);
		screenSpacePointer pointer = MainCamera().gameObject.AddComponent<screenSpacePointer>();
		GameObject offCentre = Creature(new Vector3(2, 0, 10));
		GameObject central = Creature(new Vector3(0, 0, 10));
		pointer.targets = new ArrayList { offCentre, central };
		Host.Frames(1);
		Assert.Same(central, pointer.bestTarget);

		// The nearer creature is 0.1 units off centre at distance 5, while the farther one is
		// exactly central, so nearness wins over a small screen offset.
		GameObject nearer = Creature(new Vector3(0.1f, 0, 5));
		GameObject farther = Creature(new Vector3(0, 0, 20));
		pointer.targets = new ArrayList { nearer, farther };
		Host.Frames(1);
		Assert.Same(nearer, pointer.bestTarget);

		// A creature behind the camera gives no best target.
		pointer.targets = new ArrayList { Creature(new Vector3(0, 0, -10)) };
		Host.Frames(1);
		Assert.Null(pointer.bestTarget);
	}

	[Fact]
	public void ScreenSpacePointerPlainHighlightsTheBestTargetAndResetsTheOthers() {
		Engine.Reset("test", 1);
		screenSpacePointerPlain pointer = MainCamera().gameObject.AddComponent<screenSpacePointerPlain>();
		GameObject best = At("best", new Vector3(0, 0, 10));
		GameObject other = At("other", new Vector3(4, 0, 10));
		other.transform.localScale = new Vector3(5, 5, 5);
		pointer.targets = new[] { best, other };
		foreach (GameObject target in pointer.targets) target.AddComponent<Renderer>().material.color = Color.blue;
		// Only the best target is enlarged to 2 and tinted red; the other goes back to unit scale
		// and white, although it started at scale 5 and blue.
		Host.Frames(1);
		Assert.Equal(new Vector3(2, 2, 2), best.transform.localScale);
		Assert.Equal(Color.red, best.GetComponent<Renderer>().material.color);
		Assert.Equal(Vector3.one, other.transform.localScale);
		Assert.Equal(Color.white, other.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void ShaftAnimatorCyclesOffsetAndOpacityAndTurnsAwayFromItsTarget() {
		Engine.Reset("test", 1);
		GameObject shaft = At("shaft", Vector3.zero);
		Material material = shaft.AddComponent<Renderer>().material;
		shaftAnimator animator = shaft.AddComponent<shaftAnimator>();
		animator.target = At("player", new Vector3(0, 5, 10));
		Host.Frames(1);
		float offset = material.GetFloat("_offsetY"), opacity = material.GetFloat("_opacity");
		Assert.InRange(offset, 0f, animator.maxOffset);
		Assert.InRange(opacity, animator.MIN_ALPHA, animator.MAX_ALPHA);
		// The target lies toward +z, so facing away gives forward (0, 0, -1); the target's height
		// of 5 does not tilt the shaft.
		Assert.Equal(new Vector3(0, 0, -1), shaft.transform.forward);
		Host.Frames(30);
		Assert.NotEqual(offset, material.GetFloat("_offsetY"));
		Assert.NotEqual(opacity, material.GetFloat("_opacity"));
		// The offset on frame 301 and the opacity on frame 361 match frame 1, so their cycles fit
		// 300 and 360 frames.
		Host.Frames(270);
		Assert.Equal(offset, material.GetFloat("_offsetY"), 2);
		Host.Frames(60);
		Assert.Equal(opacity, material.GetFloat("_opacity"), 2);
	}

	[Fact]
	public void RotatorsSpinAsTheirCommentsSay() {
		Engine.Reset("test", 1);
		ConstantRotation constant = new GameObject("constant").AddComponent<ConstantRotation>();
		constant.axis = new Vector3(0, 2, 0);
		oculusRotate oculus = new GameObject("oculus").AddComponent<oculusRotate>();
		rotatePlanet planet = new GameObject("planet").AddComponent<rotatePlanet>();
		// After 30 frames the expected yaws are 30° for ConstantRotation with axis (0, 2, 0), 10°
		// for oculusRotate and 30° for rotatePlanet.
		Host.Frames(30);
		Assert.Equal(30f, constant.transform.eulerAngles.y, 2);
		Assert.Equal(10f, oculus.transform.eulerAngles.y, 2);
		Assert.Equal(30f, planet.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void SlugCamFollowsItsTargetOnXAndZAndWaterBobs() {
		Engine.Reset("test", 1);
		slugCam follower = At("follower", new Vector3(0, 7, 0)).AddComponent<slugCam>();
		follower.target = At("slug", new Vector3(3, -4, 5));
		waterWave wave = At("water", new Vector3(1, 0, 1)).AddComponent<waterWave>();
		wave.height = 2f;
		// The follower keeps its height of 7 while its x and z end 2 past the target's (3 → 5, 5 →
		// 7). The water's y is the sine of 1 s of elapsed time times a height of 2.
		Host.Frames(60);
		Assert.Equal(new Vector3(5, 7, 7), follower.transform.position);
		Assert.Equal(new Vector3(1, Mathf.Sin(1f) * 2f, 1), wave.transform.position);
	}

	[Fact]
	public void BlendShapesRiseEachFrameAndWrapAfterAHundred() {
		Engine.Reset("test", 1);
		GameObject face = new GameObject("face");
		SkinnedMeshRenderer skin = face.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = new Mesh { blendShapeCount = 2 };
		face.AddComponent<blendShapesController>();
		// Weights rise by 1 each frame to 100 on frame 100 for both shapes, then wrap to 0 on
		// frame 101.
		Host.Frames(100);
		Assert.Equal(100f, skin.GetBlendShapeWeight(0));
		Assert.Equal(100f, skin.GetBlendShapeWeight(1));
		Host.Frames(1);
		Assert.Equal(0f, skin.GetBlendShapeWeight(0));
		Assert.Equal(0f, skin.GetBlendShapeWeight(1));
	}

	/// <summary>
	/// Counts constructions so the test can see Instance create the object lazily, once. The count
	/// starts at 0 because nothing else uses this nested type.
	/// </summary>
	class Settings : BloomProNS.Singleton<Settings> {
		public static int made;
		public Settings() { made++; }
	}

	[Fact]
	public void SingletonMakesOneInstanceOnFirstUse() {
		Assert.Equal(0, Settings.made);
		Assert.Same(Settings.Instance, Settings.Instance);
		Assert.Equal(1, Settings.made);
	}
}
