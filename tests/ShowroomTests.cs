// Jobs 1-5: the car showroom, the debug lock, scene navigation, the camera feed, gyro orientation.
using UnityEngine;
using Xunit;

public class ShowroomTests : SceneTest
{
	private Material sportPaint, sedanPaint;

	private void Showroom()
	{
		MainCamera(new Vector3(0f, 0f, -10f));
		car = Obj("Lorvitra3");
		car.layer = 8;
		car.AddComponent<SphereCollider>().radius = 2f;
		Obj("sedan", car, false);
		Obj("sport", car);
		Obj("hotspots", car);
		sportPaint = new Material();
		sedanPaint = new Material();
		Add<CarInteraction>(car, "sportMaterial", sportPaint, "sedanMaterial", sedanPaint,
			"colorSwatches", new[] { Color.red, Color.white, Color.black }, "layer", new LayerMask { value = 1 << 8 });
		Add<MainMenu>(Obj("Menu"), "car", car);
		Run();
	}

	private bool Sport { get { return car.transform.GetChild(1).gameObject.activeSelf && !car.transform.GetChild(0).gameObject.activeSelf; } }

	private void Paint(Color expected)
	{
		Assert.Equal(expected, sportPaint.color);
		Assert.Equal(expected, sedanPaint.color);
	}

	private static void Tap(float x, float y) { Swipe(new Vector2(x, y), new Vector2(x, y), 1); }

	[Fact]
	public void Job01_ShowroomSwipesTapsAndMenuButtons()
	{
		Showroom();
		Paint(Color.red);
		EngineHost.Click(150f, 30f);
		EngineHost.Frame();
		Paint(Color.white);
		EngineHost.Click(50f, 30f);
		EngineHost.Frame();
		Assert.False(Sport);
		EngineHost.Click(250f, 30f);
		EngineHost.Frame();
		Assert.False(car.transform.GetChild(2).gameObject.activeSelf);

		Swipe(new Vector2(900f, 360f), new Vector2(700f, 360f), 6);
		Assert.True(Sport);
		Swipe(new Vector2(700f, 360f), new Vector2(900f, 360f), 6);
		Assert.False(Sport);

		Tap(640f, 360f);
		Paint(Color.black);
		Tap(640f, 360f);
		Paint(Color.red);

		GameObject door = Obj("Door", null, false);
		door.layer = 8;
		door.transform.position = new Vector3(0f, 0f, -5f);
		door.AddComponent<SphereCollider>();
		Add<UDT_ChangeColor>(door, "_manager", car.GetComponent<CarInteraction>());
		door.SetActive(true);
		Tap(640f, 360f);
		Paint(Color.white);
	}

	[Fact]
	public void Job01_TapOnNothingChangesNothingAndSlowShortDragIsATap()
	{
		Showroom();
		Tap(5f, 5f);
		Paint(Color.red);
		Swipe(new Vector2(630f, 360f), new Vector2(650f, 360f), 20);
		Paint(Color.white);
		Assert.True(Sport);
	}

	[Fact]
	public void Job02_DebugLockHidesGuideAndStopsTurning()
	{
		GameObject guide = Obj("Guide"), model = Obj("Car", null, false), rotate = Obj("Rotate");
		Add<RotateObject>(rotate);
		Add<DebugRotateGUI>(rotate, "guide", guide, "car", model);
		Run();
		EngineHost.Click(50f + 1180f / 4f, 650f);
		EngineHost.Frame();
		Near(90f, rotate.transform.localEulerAngles.y);

		EngineHost.Click(70f, 200f);
		EngineHost.Frame();
		Assert.False(guide.activeSelf);
		Assert.True(model.activeSelf);
		Assert.True(DragToMove.locked && RotateObject.locked && PinchToZoom.locked);
		EngineHost.Click(50f + 1180f / 2f, 650f);
		EngineHost.Frame();
		Near(90f, rotate.transform.localEulerAngles.y);
	}

	private class KeyProbe : MonoBehaviour
	{
		public bool sawEscape;

		void OnGUI() { sawEscape = Input.GetKeyDown(KeyCode.Escape); }
	}

	[Fact]
	public void Job03_BackEscapeAndResetNavigate()
	{
		Add<BackButton>(Obj("Back"));
		Run();
		EngineHost.Click(20f, 20f);
		EngineHost.Frame();
		Assert.Equal("Initialization", Application.loadedLevelName);

		Add<Android_Back>(Obj("Back"));
		Run();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(EngineHost.quit);
		Add<Android_Back>(Obj("Back"));
		Run();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(EngineHost.quit);

		Add<ResetAxis>(Obj("Reset"));
		KeyProbe probe = Add<KeyProbe>(Obj("Probe"));
		Run();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Click(1200f, 700f);
		EngineHost.Frame();
		Assert.False(probe.sawEscape);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(probe.sawEscape);
	}

	[Fact]
	public void Job04_CameraFeedPlaysIntoTheMaterial()
	{
		GameObject background = Obj("Background");
		var material = new Material();
		Add<Renderer>(background, "material", material);
		Add<VideoBG>(background);
		Run();
		Assert.Equal(60, Application.targetFrameRate);
		var feed = (WebCamTexture)material.mainTexture;
		Assert.Equal(WebCamTexture.devices[0].name, feed.deviceName);
		Assert.Equal(new[] { 1280, 720, 30 }, new[] { feed.requestedWidth, feed.requestedHeight, feed.requestedFPS });
		Assert.True(feed.isPlaying);
	}

	[Fact]
	public void Job05_GyroTurnsGravityLookUpAndGyroCamera()
	{
		MainCamera(Vector3.zero);
		GameObject gravity = Obj("Gravity"), lookUp = Obj("LookUp"), lookUpGyro = Obj("LookUpGyro"), rig = Obj("Rig"), gyroCam = Obj("GyroCam", rig);
		Add<Gravity>(gravity);
		lookUp.transform.position = lookUpGyro.transform.position = new Vector3(0f, 0f, 5f);
		Add<GameObject_LookUp>(lookUp);
		Add<GameObject_LookUp>(lookUpGyro, "is_Gyro", true);
		Add<REP_GyroCamera>(gyroCam);
		EngineHost.gravity = new Vector3(1f, 0f, 0f);
		EngineHost.attitude = Quaternion.Euler(0f, 30f, 0f);
		Run();

		Near(new Vector3(1f, 0f, 0f), gravity.transform.rotation * Vector3.forward);
		Near(new Vector3(0f, -1f, -5f).normalized, lookUp.transform.rotation * Vector3.forward);
		Near(new Vector3(0f, 0f, -1f), lookUpGyro.transform.rotation * Vector3.forward);
		Near(new Vector3(1f, 0f, 0f), lookUpGyro.transform.up);
		Transform camParent = gyroCam.transform.parent;
		Assert.Equal("camParent", camParent.name);
		Assert.Equal(rig.transform, camParent.parent);
		Near(new Vector3(0f, -1f, 0f), camParent.rotation * Vector3.forward);
		Near(new Vector3(1f, 0f, 0f), camParent.up);
		Quaternion expected = EngineHost.attitude * new Quaternion(0f, 0f, 0.7071f, 0.7071f);
		Near(expected * Vector3.forward, gyroCam.transform.localRotation * Vector3.forward);
		Near(expected * Vector3.up, gyroCam.transform.localRotation * Vector3.up);
		EngineHost.screenOrientation = ScreenOrientation.PortraitUpsideDown;
		Add<REP_GyroCamera>(gyroCam = Obj("UpsideDownCam"));
		Run();
		Near(EngineHost.attitude * Vector3.forward, gyroCam.transform.localRotation * Vector3.forward);
	}

	[Fact]
	public void Job05_WithoutGyroLookUpAndGyroCameraLeaveTheirObject()
	{
		EngineHost.supportsGyroscope = false;
		MainCamera(Vector3.zero);
		GameObject lookUp = Obj("LookUp"), gyroCam = Obj("GyroCam");
		lookUp.transform.position = new Vector3(0f, 0f, 5f);
		lookUp.transform.rotation = gyroCam.transform.rotation = Quaternion.Euler(10f, 20f, 30f);
		Add<GameObject_LookUp>(lookUp, "is_Gyro", true);
		Add<REP_GyroCamera>(gyroCam);
		Run(3);
		Near(new Vector3(10f, 20f, 30f), lookUp.transform.eulerAngles);
		Near(new Vector3(10f, 20f, 30f), gyroCam.transform.eulerAngles);
	}

	private CameraMotion Motion(out GameObject cam, out GameObject root)
	{
		cam = Obj("Camera");
		root = Obj("SceneRoot", cam);
		root.transform.localPosition = new Vector3(0f, 0f, 3f);
		root.transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
		CameraMotion motion = Add<CameraMotion>(cam, "_sceneRoot", root);
		Run();
		return motion;
	}

	[Fact]
	public void Job05_CameraMotionTurnsByArrowsWithoutGyro()
	{
		EngineHost.supportsGyroscope = false;
		GameObject cam, root;
		CameraMotion motion = Motion(out cam, out root);
		motion.onRight_Pressed();
		EngineHost.Frame();
		Near(1.2f, cam.transform.localEulerAngles.y);
		for (int i = 0; i < 100; i++)
			motion.onDown_pressed();
		EngineHost.Frame();
		Near(85f, cam.transform.localEulerAngles.x);
		for (int i = 0; i < 200; i++)
			motion.onUp_Pressed();
		EngineHost.Frame();
		Near(275f, cam.transform.localEulerAngles.x);
	}

	[Fact]
	public void Job05_CameraMotionGyroPlayFreesRootAndStopReattachesIt()
	{
		GameObject cam, root;
		CameraMotion motion = Motion(out cam, out root);
		EngineHost.attitude = Quaternion.Euler(20f, 0f, 0f);
		motion.Gyroscope_Play();
		EngineHost.Frame();
		Near(EngineHost.attitude * Quaternion.Euler(0f, 0f, 180f) * Vector3.forward, cam.transform.localRotation * Vector3.forward);
		Assert.Null(root.transform.parent);

		motion.Gyroscope_Stop();
		EngineHost.attitude = Quaternion.Euler(0f, 70f, 0f);
		EngineHost.Frame();
		Assert.Equal(cam.transform, root.transform.parent);
		Near(new Vector3(0f, 0f, 3f), root.transform.localPosition);
		Near(new Vector3(0f, 45f, 0f), root.transform.localEulerAngles);
		Near(Quaternion.Euler(20f, 0f, 180f) * Vector3.forward, cam.transform.localRotation * Vector3.forward);
		motion.Gyroscope_Play();
		EngineHost.Frame();
		Near(EngineHost.attitude * Quaternion.Euler(0f, 0f, 180f) * Vector3.forward, cam.transform.localRotation * Vector3.forward);
	}
}
