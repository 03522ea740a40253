// Jobs 23-25: guide alignment, image target building, guide manipulation.
using UnityEngine;
using Xunit;
using Quality = ImageTargetBuilder.FrameQuality;

public class GuideTests : SceneTest
{
	/// <summary>
	/// For each gap, places two touches on a horizontal line centred at (600, 300), gap pixels
	/// apart, and runs one frame. Pinch(100, 200, 300) therefore spreads the fingers from 100 to
	/// 300 px. The final Touch() with no points lifts both fingers.
	/// </summary>
	private static void Pinch(params float[] gaps)
	{
		foreach (float gap in gaps)
		{
			EngineHost.Touch(new Vector2(600f - gap / 2f, 300f), new Vector2(600f + gap / 2f, 300f));
			EngineHost.Frame();
		}
		EngineHost.Touch();
	}

	[Fact]
	public void Job23_GuideAlignmentDragsPinchesTurnsAndLocks()
	{
		// The camera sits at the origin for this test, unlike the -10 z camera in Job25.
		MainCamera(Vector3.zero);
		GuideObjects();
		UI_PopUpManager popups = PopUps();
		capture = Obj("Capture");
		Add<Android_UI_Share>(Obj("Share"), "screenshotButton", capture, "shareButton", Obj("ShareButton"));
		GameObject reset = Obj("Reset"), lockButton = Obj("Lock", null, false), slider = Obj("Slider", null, false), bar = Obj("TopBar");
		var label = Add<UILabel>(Obj("Label"));
		var turn = Add<UISlider>(slider);
		var gyro = Add<Android_UI_Gyro>(Obj("UI"), "labl_Text", label, "reset_Button", reset, "lock_Button", lockButton, "rotationSlider", slider,
			"_tutorial", Obj("Tutorial", null, false), "_topbarUI", new[] { bar });
		// After Run, the gyro UI shows the drag-and-pinch prompt, instantiates the tutorial and
		// wires the rotation slider to rotate. Reset, capture and the bar stay hidden.
		Run();
		Assert.StartsWith("DRAG AND PINCH", label.text);
		Assert.NotNull(GameObject.Find("Tutorial(Clone)"));
		Assert.True(lockButton.activeSelf && slider.activeSelf && turn.eventReceiver == rotate);
		Assert.False(reset.activeSelf || capture.activeSelf || bar.activeSelf);
		// A 100 px swipe moves the position part 1 unit along x. Spreading the pinch from 100 to
		// 300 px brings zoom to 1.1, and the slider at 0.25 turns the model 90°.
		Swipe(new Vector2(600f, 300f), new Vector2(700f, 300f), 4);
		Pinch(100f, 200f, 300f);
		turn.sliderValue = 0.25f;
		Near(new Vector3(1f, 0f, 0f), position.transform.position);
		Near(1.1f, zoom.transform.localScale.x);
		Near(90f, rotate.transform.localEulerAngles.y);
		// Opening a pop-up hides the rotation slider and closing it restores the slider.
		popups.Display_PopUp(0);
		Assert.False(slider.activeSelf);
		popups.Close_DisplayedPopUp();
		Assert.True(slider.activeSelf);

		// Locking freezes drag and pinch but leaves rotation unlocked. It also shows the car with
		// capture, the bar and reset.
		gyro.LockExperience();
		Assert.True(car.activeSelf && capture.activeSelf && bar.activeSelf && reset.activeSelf && DragToMove.locked && PinchToZoom.locked);
		Assert.False(guideModel.activeSelf || RotateObject.locked);
		// Reset returns all three transforms to their start values and brings back the guide model
		// and the lock button.
		gyro.Button_Reset();
		Near(Vector3.zero, position.transform.position);
		Near(1f, zoom.transform.localScale.x);
		Near(0f, rotate.transform.localEulerAngles.y);
		Assert.True(guideModel.activeSelf && lockButton.activeSelf);
		Assert.False(car.activeSelf || capture.activeSelf || bar.activeSelf);
	}

	[Fact]
	public void Job24_FrameQualityColoursTheMarksAndGatesTheTarget()
	{
		Sharing();
		var builder = Add<UserDefinedTargetBuildingBehaviour>(Obj("Builder"));
		UISprite[] marks = { Add<UISprite>(Obj("Mark")), Add<UISprite>(Obj("Mark")) };
		GameObject refresh = Obj("Refresh", null, false), start = Obj("Start"), bar = Obj("TopBar"), hide = Obj("Hide");
		var label = Add<UILabel>(Obj("Instruction"));
		var setUp = Add<UDTSetUpTarget>(Obj("SetUp"), "targetBuildingBehaviour", builder, "lbl_instruction", label, "btn_refresh", refresh,
			"btn_start", start, "_tutorial", Obj("Tutorial", null, false), "_hideButton", hide, "_topbarUI", new[] { bar },
			"ImageTargetTemplate", Add<ImageTargetBehaviour>(Obj("Template"), "size", new Vector2(0.3f, 0.2f)));
		Add<TargetBuilder>(Obj("TargetBuilder"), "_targetBuildingBehaviour", builder, "_setUpTarget", setUp,
			"_scanModeUI", Add<AD_ScanModeUILogic>(Obj("ScanUI"), "hashmarks", marks));
		Run();
		// The marks ease toward the colour for the frame quality instead of jumping. After 10
		// frames of medium, red is between 0.5 and 0.95; after 100 more, the marks are fully
		// green.
		builder.frameQuality = Quality.FRAME_QUALITY_MEDIUM;
		EngineHost.Frames(10);
		Assert.Equal(Quality.FRAME_QUALITY_MEDIUM, UDTSetUpTarget.frameQuality);
		Assert.InRange(marks[1].color.r, 0.5f, 0.95f);
		EngineHost.Frames(100);
		Assert.Equal(Color.green, marks[0].color);
		builder.frameQuality = Quality.FRAME_QUALITY_LOW;
		EngineHost.Frames(100);
		Assert.Equal(Color.white, marks[1].color);
		// No quality hides the marks within one frame.
		builder.frameQuality = Quality.FRAME_QUALITY_NONE;
		EngineHost.Frame();
		Assert.Equal(0f, marks[0].alpha);

		// Confirming at no quality is refused with the low-detail message. After 160 frames the
		// prompt returns to the scan text and the bar stays hidden.
		setUp.ConfirmTarget();
		Assert.StartsWith("THE IMAGE HAS VERY LITTLE DETAIL", label.text);
		EngineHost.Frames(160);
		Assert.StartsWith("SCAN A TEXTURED SURFACE", label.text);
		Assert.False(bar.activeSelf);
		builder.frameQuality = Quality.FRAME_QUALITY_HIGH;
		EngineHost.Frame();
		// At high quality the target is built as "UserTarget", with width 0.3 taken from the
		// template's size x.
		setUp.ConfirmTarget();
		Assert.Equal("UserTarget", builder.builtTargetName);
		Assert.Equal(0.3f, builder.builtTargetWidth);
		Assert.True(refresh.activeSelf && bar.activeSelf && capture.activeSelf);
		Assert.False(label.enabled || start.activeSelf);

		// Checked beforehand so the assertion can show that ResetTarget clears the checkbox. The
		// medium quality survives the reset.
		hide.AddComponent<UICheckbox>().isChecked = true;
		builder.frameQuality = Quality.FRAME_QUALITY_MEDIUM;
		setUp.ResetTarget();
		EngineHost.Frame();
		Assert.True(label.enabled && start.activeSelf);
		Assert.False(refresh.activeSelf || bar.activeSelf || capture.activeSelf || hide.GetComponent<UICheckbox>().isChecked);
		Assert.Equal(Quality.FRAME_QUALITY_MEDIUM, UDTSetUpTarget.frameQuality);

		var finder = Add<UDTViewFinder>(Obj("Finder"), "hashmarks", marks);
		finder.DrawViewFinder(Color.green);
		Assert.InRange(marks[0].color.r, 0.95f, 0.999f);
		// Hiding the view finder zeroes every mark's alpha, not just the first.
		finder.HideViewFinder();
		Assert.Equal(0f, marks[1].alpha);
	}

	[Fact]
	public void Job25_GuidePartsMoveTurnScaleResetAndSwap()
	{
		// With the camera 10 units back, a (100, 100) px swipe moves the ground-plane position
		// part by (1, 0, 1) and the screen-space part by (1, 1, 0).
		MainCamera(new Vector3(0f, 0f, -10f));
		GuideObjects();
		GameObject screen = Obj("ScreenPosition");
		Add<DragInScreenSpace>(screen);
		Run();
		Swipe(new Vector2(600f, 300f), new Vector2(700f, 400f), 4);
		Near(new Vector3(1f, 0f, 1f), position.transform.position);
		Near(new Vector3(1f, 1f, 0f), screen.transform.position);
		// Locking only DragInScreenSpace freezes the screen part, while the position part moves
		// another (1, 0, 1).
		DragInScreenSpace.locked = true;
		Swipe(new Vector2(600f, 300f), new Vector2(700f, 400f), 4);
		Near(new Vector3(2f, 0f, 2f), position.transform.position);
		Near(new Vector3(1f, 1f, 0f), screen.transform.position);

		// The pinch opens from 100 to 300 px and closes back to 200, so the scale ends at 1.05.
		Pinch(100f, 200f, 300f, 200f);
		Near(1.05f, scale.transform.localScale.x);
		Send(rotate.GetComponent<RotateObject>(), "SetRotation", 45f);
		Near(45f, rotate.transform.localEulerAngles.y);
		// At 0.75 the vertical slider tilts the forward axis straight down.
		Send(rotateVertical.GetComponent<RotateObject>(), "OnSliderChange", 0.75f);
		Near(new Vector3(0f, -1f, 0f), rotateVertical.transform.rotation * Vector3.forward);
		// With all three handlers locked, further swipes, pinches and slider changes leave
		// position, scale and yaw as they were.
		DragToMove.locked = RotateObject.locked = PinchToZoom.locked = true;
		Swipe(new Vector2(600f, 300f), new Vector2(700f, 400f), 4);
		Pinch(100f, 300f);
		Send(rotate.GetComponent<RotateObject>(), "OnSliderChange", 0.5f);
		Near(new Vector3(2f, 0f, 2f), position.transform.position);
		Near(1.05f, scale.transform.localScale.x);
		Near(45f, rotate.transform.localEulerAngles.y);

		foreach (GameObject part in new[] { position, rotate, rotateVertical, scale })
			part.BroadcastMessage(part == position ? "ResetPosition" : part == scale ? "ResetScale" : "ResetRotation", SendMessageOptions.DontRequireReceiver);
		Near(Vector3.zero, position.transform.position);
		Near(1f, scale.transform.localScale.x);
		Near(Vector3.forward, rotate.transform.rotation * Vector3.forward);
		Near(Vector3.forward, rotateVertical.transform.rotation * Vector3.forward);
		GameObject model = car.transform.parent.gameObject;
		// EnableModel and EnableGuide swap which one of the car and the guide model is active.
		model.SendMessage("EnableModel");
		Assert.True(car.activeSelf && !guideModel.activeSelf);
		model.SendMessage("EnableGuide");
		Assert.True(guideModel.activeSelf && !car.activeSelf);
	}
}
