// Jobs 8 and 18-22: the level indicator and the experience flows, driven by their buttons and the
// tracker's state.
using UnityEngine;
using Xunit;

public class FlowTests : SceneTest
{
	/// <summary>
	/// Label text the point-cloud flow shows while the device is not level, and again after
	/// UI_ResetSlam; two tests compare against it.
	/// </summary>
	private const string Step1 = "LINE UP WITH REAR DRIVER'S SIDE WHEEL & STAY LEVEL";
	/// <summary>
	/// Set by Experience and LevelFlow so each test can assert on the very objects it handed to the
	/// manager; the ground and surface tests assign only some of them.
	/// </summary>
	private GameObject sceneRoot, cameraRoot, topBar, guide, anim, start, lockButton, gyroGroup, verticalSlider, resetButton;
	private UILabel label;
	private UI_PopUpManager popups;
	/// <summary>
	/// A single clip instance, so manager.audio.played can be compared against it by reference.
	/// </summary>
	private readonly AudioClip clip = new AudioClip();

	/// <summary>
	/// xUnit builds a new FlowTests for each fact, so every flow writes into a fresh label.
	/// </summary>
	public FlowTests()
	{
		label = Add<UILabel>(Obj("Label"));
	}

	/// <summary>
	/// Builds the scene every experience manager needs, then adds T to a "UI" object that carries
	/// an AudioSource. The manager's experienceLevelName "Car" matches the AdditiveExperience
	/// levelName. The name/value pairs in fields are applied by Set after the common ones, so a
	/// caller can override a common field such as labl_Text.
	/// </summary>
	private T Experience<T>(params object[] fields) where T : UI_ExperienceRoot
	{
		MainCamera(Vector3.zero);
		sceneRoot = Obj("PointCloudSceneRoot");
		Add<PointCloudSceneRoot>(sceneRoot);
		Add<AdditiveExperience>(Obj("Experience"), "levelName", "Car");
		popups = PopUps();
		// Called before GuideObjects; capture, which the lock assertions read, is presumably set
		// up by one of these helpers.
		Sharing();
		GuideObjects();
		// The monitor sits on the car's parent, so the lock and reset steps can be checked through
		// DistanceMonitor.Instance.hasCrossedThreshold.
		Add<DistanceMonitor>(car.transform.parent.gameObject, "distanceThreshold", 1f);
		// Created inactive; the Job18 and Job22 assertions rely on the manager switching it on and
		// off.
		cameraRoot = Obj("GuideCamera", null, false);
		topBar = Obj("TopBar");
		GameObject root = Obj("UI");
		root.AddComponent<AudioSource>();
		// topBar_UI takes an array, so the single bar is wrapped in one.
		T manager = Add<T>(root, "experienceLevelName", "Car", "_camera_Root", cameraRoot, "topBar_UI", new[] { topBar }, "labl_Text", label);
		Set(manager, fields);
		return manager;
	}

	/// <summary>
	/// Adds the level-indicator controls, most created inactive, to the common experience scene. It
	/// also adds two arrows under the gyro group, each with a sprite and an anchor, because Job08
	/// reads their colour and relativeOffset.
	/// </summary>
	private T LevelFlow<T>() where T : UI_ExperienceRoot
	{
		resetButton = Obj("Reset", null, false);
		guide = Obj("BtnGuide", null, false);
		start = Obj("BtnStart", null, false);
		lockButton = Obj("Lock", null, false);
		anim = Obj("Anim");
		gyroGroup = Obj("Gyro", null, false);
		verticalSlider = Obj("VerticalSlider", null, false);
		verticalSlider.AddComponent<UISlider>();
		// Left is created before right, so Job08 can fetch them as children 0 and 1 of the gyro
		// group.
		GameObject left = Obj("Left", gyroGroup), right = Obj("Right", gyroGroup);
		foreach (GameObject arrow in new[] { left, right })
		{
			arrow.AddComponent<UISprite>();
			arrow.AddComponent<UIAnchor>();
		}
		T manager = Experience<T>("btn_Guide", guide, "btn_Start", start, "lock_Button", lockButton, "anim_Guide", anim,
			"btn_Reset", resetButton, "spriteGuide", Add<UISprite>(Obj("SpriteGuide")), "rotationVerticalSlider", verticalSlider,
			"UI_GyroGroup", gyroGroup, "left_Arrow", left, "right_Arrow", right, "positiveClip", clip);
		// popups is assigned inside Experience. The arguments to Experience are evaluated before
		// that call runs, so the pop-up controller can only be set once it returns.
		Set(manager, "_PopUp_Controller", popups);
		// udt_Scan_Button is set only when the manager is a UI_PointCloudManager.
		if (manager is UI_PointCloudManager)
			Set(manager, "udt_Scan_Button", Obj("Scan"));
		return manager;
	}

	[Fact]
	public void Job08_LevelIndicatorMovesArrowsAndOffersStart()
	{
		var manager = LevelFlow<UI_PointCloudManager>();
		var level = Add<SpriteColorOnLevel>(Obj("LevelSprite", manager.gameObject), "levelColor", Color.green, "unlevelColor", Color.red);
		// Gravity (0.1, -1, 0.4) is off level. The expected offsets are each component times -0.5:
		// z 0.4 gives -0.2 on the left arrow's y, and x 0.1 gives -0.05 on the right arrow's x.
		EngineHost.gravity = new Vector3(0.1f, -1f, 0.4f);
		Run();
		GameObject left = gyroGroup.transform.GetChild(0).gameObject, right = gyroGroup.transform.GetChild(1).gameObject;
		Near(-0.2f, left.GetComponent<UIAnchor>().relativeOffset.y);
		Near(-0.05f, right.GetComponent<UIAnchor>().relativeOffset.x);
		Assert.Equal(Color.red, left.GetComponent<UISprite>().color);
		Near(0.7f, right.GetComponent<UISprite>().color.g);
		Assert.False(start.activeSelf);

		// A tilt of (0.05, -1, 0.1) counts as level. The label, the single clip play, the start
		// button and the green level sprite all change on this one frame.
		EngineHost.gravity = new Vector3(0.05f, -1f, 0.1f);
		EngineHost.Frame();
		Assert.Equal("YOU ARE LEVEL. PRESS START.", label.text);
		Assert.Equal(new[] { clip }, manager.audio.played);
		Assert.True(start.activeSelf);
		Assert.Equal(Color.green, level.GetComponent<UISprite>().color);

		// Tilting to x 0.3 leaves level again, which reverses every change: start is hidden, the
		// label returns to Step1 and the sprite turns red.
		EngineHost.gravity = new Vector3(0.3f, -1f, 0f);
		EngineHost.Frame();
		Assert.False(start.activeSelf);
		Assert.Equal(Step1, label.text);
		Assert.Equal(Color.red, level.GetComponent<UISprite>().color);
	}

	[Fact]
	public void Job08_LevelMessagesOnlyOnChangeAndNoneAfterStart()
	{
		var manager = LevelFlow<UI_PointCloudManager>();
		// Five frames at the default gravity play the clip once, not five times, so the sound
		// fires only when the level state changes.
		Run(5);
		Assert.Single(manager.audio.played);
		// After UI_StartSlam, going off level and back shows the SLAM instruction and plays no
		// further clip.
		manager.UI_StartSlam();
		EngineHost.gravity = new Vector3(0.5f, -1f, 0f);
		EngineHost.Frame();
		EngineHost.gravity = new Vector3(0f, -1f, 0f);
		EngineHost.Frame();
		Assert.Equal("MOVE DEVICE TOWARD VEHICLE", label.text);
		Assert.Single(manager.audio.played);
	}

	[Fact]
	public void Job18_PointCloudFlowFromLevelToLockAndBack()
	{
		var manager = LevelFlow<UI_PointCloudManager>();
		Run();
		Assert.True(cameraRoot.activeSelf && guide.activeSelf && start.activeSelf && gyroGroup.activeSelf);
		Assert.False(topBar.activeSelf);
		// Starting initializes SLAM with points drawn and the guide animation shown.
		manager.UI_StartSlam();
		Assert.Equal(pointcloud_state.POINTCLOUD_STATE_INITED, PointCloudBehaviour.State);
		Assert.True(PointCloudBehaviour.drawPoints && anim.activeSelf);

		// Gaining tracking swaps the level controls for the lock button and the vertical slider.
		// The slider is wired to rotateVertical, and point drawing stops.
		Tracking(Track);
		Assert.True(lockButton.activeSelf && verticalSlider.activeSelf);
		Assert.False(capture.activeSelf || start.activeSelf || gyroGroup.activeSelf || PointCloudBehaviour.drawPoints);
		Assert.Equal(rotateVertical, verticalSlider.GetComponent<UISlider>().eventReceiver);

		// Locking shows the car, the capture button and the top bar, locks the drag and rotate
		// handlers and sets the pinch zoom delta to 0.015.
		manager.LockExperience();
		Assert.True(car.activeSelf && capture.activeSelf && topBar.activeSelf && DistanceMonitor.Instance.hasCrossedThreshold);
		Assert.False(guideModel.activeSelf || verticalSlider.activeSelf);
		Assert.True(DragInScreenSpace.locked && RotateObject.locked);
		Assert.Equal(0.015f, PinchToZoom.zoomDelta);

		// Reset returns SLAM to Idle and restores the guide controls and the Step1 prompt, undoing
		// every lock-time change checked above.
		manager.UI_ResetSlam();
		Assert.Equal(Idle, PointCloudBehaviour.State);
		Assert.True(cameraRoot.activeSelf && guide.activeSelf && guideModel.activeSelf && gyroGroup.activeSelf);
		Assert.False(topBar.activeSelf || lockButton.activeSelf || DragInScreenSpace.locked || DistanceMonitor.Instance.hasCrossedThreshold);
		Assert.Equal(Step1, label.text);
	}

	[Fact]
	public void Job18_LostTrackingPopUpOnlyAfterStartWithTutorialSeenAndNoPreview()
	{
		var manager = LevelFlow<UI_PointCloudManager>();
		Run();
		// has_TutorialBeenDismissed is static, so each test sets it explicitly instead of relying
		// on an earlier test.
		UI_PointCloudManager.has_TutorialBeenDismissed = true;
		Tracking(Track);
		// Before UI_StartSlam, losing tracking raises no pop-up.
		Tracking(Idle);
		Assert.False(instruction.activeSelf);
		manager.UI_StartSlam();
		// After start but with the tutorial not dismissed, a loss is still silent.
		UI_PointCloudManager.has_TutorialBeenDismissed = false;
		Tracking(Track);
		Tracking(Idle);
		Assert.False(instruction.activeSelf);

		UI_PointCloudManager.has_TutorialBeenDismissed = true;
		Tracking(Track);
		Tracking(Idle);
		// Only when the flow is started, the tutorial is dismissed and no preview is showing does
		// a loss bring up the lost-tracking text; the next Track hides it.
		Assert.True(instruction.activeSelf);
		Assert.Equal("View driver's side rear wheel\nagain to re-launch cloak.", popupText.text);
		Tracking(Track);
		Assert.False(instruction.activeSelf);
		// A visible preview suppresses the pop-up; the flag is cleared straight away so later
		// steps see no preview.
		PreviewDisplay.previewVisible = true;
		Tracking(Idle);
		PreviewDisplay.previewVisible = false;
		Assert.False(instruction.activeSelf);
	}

	[Fact]
	public void Job19_BrokenFlowHintsFiveSecondsAfterLossAndResetsToTheGuide()
	{
		UI_PointCloudManager.has_TutorialBeenDismissed = true;
		var manager = LevelFlow<UI_BrokenPCManager>();
		Run();
		Assert.True(start.activeSelf);
		manager.UI_StartSlam();
		Tracking(Track);
		Assert.True(lockButton.activeSelf && verticalSlider.activeSelf && !capture.activeSelf);
		manager.LockExperience();
		Assert.True(car.activeSelf && capture.activeSelf && topBar.activeSelf && DragInScreenSpace.locked);

		// The hint is still hidden after Tracking(Idle, 240) and is shown 20 frames later. A
		// 100-frame loss followed by tracking never raises it.
		Tracking(Idle, 240);
		Assert.False(instruction.activeSelf);
		EngineHost.Frames(20);
		Assert.True(instruction.activeSelf);
		Tracking(Track);
		Assert.False(instruction.activeSelf);
		Tracking(Idle, 100);
		Tracking(Track, 300);
		Assert.False(instruction.activeSelf);

		// Reset in this flow brings back the start button and the vertical rotation part along
		// with the guide.
		manager.UI_ResetSlam();
		Assert.True(guide.activeSelf && start.activeSelf && rotateVertical.activeSelf && guideModel.activeSelf);
		Assert.False(verticalSlider.activeSelf || lockButton.activeSelf || capture.activeSelf);
	}

	/// <summary>
	/// Counts releases, that is OnPress(false), so Job20 can see that releasing the help button
	/// delivers a release to the print button.
	/// </summary>
	private class PressProbe : MonoBehaviour
	{
		public int releases;

		void OnPress(bool isPressed) { if (!isPressed) releases++; }
	}

	[Fact]
	public void Job20_GroundFlowLocksTheModelAndResetsTheSliders()
	{
		GameObject tutorialButton = Obj("TutorialButton", null, false), print = Obj("Print"), guideUI = Obj("GuideUI");
		GameObject arrows = Obj("Arrows", null, false), slider = Obj("Slider", null, false);
		var probe = Add<PressProbe>(print);
		slider.AddComponent<UISlider>();
		verticalSlider = Obj("VerticalSlider", null, false);
		verticalSlider.AddComponent<UISlider>();
		lockButton = Obj("Lock", null, false);
		start = Obj("Start", null, false);
		var manager = Experience<UI_GroundManager>("labl_Text", label, "guide_UI", guideUI, "guide_Arrows", arrows,
			"_tutorialButton", tutorialButton, "_printButton", print, "reset_Button", Obj("Reset"), "start_Button", start,
			"lock_Button", lockButton, "rotationSlider", slider, "rotationVerticalSlider", verticalSlider);
		// A second monitor on the scene root, used to check that lock enables it and reset
		// disables it.
		DistanceMonitor rootMonitor = Add<DistanceMonitor>(sceneRoot);
		var help = Add<Button_TutorialHandler>(Obj("Help"));
		Run();
		Assert.True(tutorialButton.activeSelf);
		Assert.False(print.activeSelf || capture.activeSelf);
		Send(help, "OnPress", false);
		Assert.Equal(1, probe.releases);

		manager.ShowSlamUI();
		Assert.True(arrows.activeSelf && PointCloudBehaviour.drawPoints);
		Tracking(Track);
		Assert.True(lockButton.activeSelf && slider.activeSelf && verticalSlider.activeSelf);
		Assert.False(guideUI.activeSelf || arrows.activeSelf);
		// The slider value maps onto a full turn: 0.25 × 360 gives the expected 90° yaw.
		slider.GetComponent<UISlider>().sliderValue = 0.25f;
		Near(90f, rotate.transform.localEulerAngles.y);
		// Disabled first so the enabled check after LockExperience shows that locking turns it on.
		rootMonitor.enabled = false;
		manager.LockExperience();
		Assert.True(rootMonitor.enabled && car.activeSelf && capture.activeSelf && topBar.activeSelf && DragToMove.locked);

		// With a preview visible, Button_Reset leaves the locked car untouched.
		PreviewDisplay.previewVisible = true;
		manager.Button_Reset();
		Assert.True(DragToMove.locked && car.activeSelf);
		PreviewDisplay.previewVisible = false;
		// With no preview, reset clears everything: slider 0, vertical slider centred at 0.5, yaw
		// 0 and SLAM Idle.
		manager.Button_Reset();
		Assert.False(rootMonitor.enabled || DragToMove.locked || car.activeSelf || slider.activeSelf || capture.activeSelf);
		Assert.True(guideUI.activeSelf && start.activeSelf);
		Assert.Equal(0f, slider.GetComponent<UISlider>().sliderValue);
		Assert.Equal(0.5f, verticalSlider.GetComponent<UISlider>().sliderValue);
		Near(0f, rotate.transform.localEulerAngles.y);
		Assert.Equal(Idle, PointCloudBehaviour.State);
	}

	[Fact]
	public void Job21_SurfaceScanFlowStartsAndResetsSlam()
	{
		// Unlike the ground flow, this one starts with print shown and the tutorial button hidden.
		GameObject guideUI = Obj("GuideUI"), arrows = Obj("Arrows", null, false), print = Obj("Print", null, false), tutorialButton = Obj("TutorialButton");
		start = Obj("Start");
		var manager = Experience<UI_UDTManager>("guide_UI", guideUI, "guide_Arrows", arrows, "_tutorialButton", tutorialButton,
			"_printButton", print, "reset_Button", Obj("Reset"), "start_Button", start);
		Run();
		Assert.True(print.activeSelf);
		Assert.False(tutorialButton.activeSelf);
		Assert.Equal("SCAN A HIGH CONTRAST SURFACE", label.text);
		manager.Next_Step();
		Assert.Equal(pointcloud_state.POINTCLOUD_STATE_INITED, PointCloudBehaviour.State);
		Assert.True(arrows.activeSelf && PointCloudBehaviour.drawPoints);
		// Hidden by hand so that finding them active after Button_Reset shows the reset re-enabled
		// them.
		guideUI.SetActive(false);
		start.SetActive(false);
		manager.Button_Reset();
		Assert.Equal(Idle, PointCloudBehaviour.State);
		Assert.True(guideUI.activeSelf && start.activeSelf);
		Assert.False(arrows.activeSelf);
	}

	[Fact]
	public void Job22_PrintAdTrackerShowsItsGuideWhenTrackingIsLost()
	{
		GameObject printAds = Obj("PrintAds", null, false);
		var manager = Experience<UI_ImageTrackerManager>("sprite_Guide", printAds);
		Run();
		// While the image tracker tracks, the guide camera is off. Losing tracking shows the
		// print-ad guide and the camera again, with the scan prompt.
		Tracking(Track);
		Assert.False(cameraRoot.activeSelf);
		Tracking(Idle);
		Assert.True(printAds.activeSelf && cameraRoot.activeSelf);
		Assert.Equal("SCAN ONE OF THESE 2014 LORVITRA3 PRINT ADS`", label.text);
	}
}
