// Jobs 9-12: photo, preview, video and sharing.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test first builds its scene objects, then calls Run, then drives buttons and EngineHost
/// knobs and checks the results. The fields keep the objects of the recording scene so that tests
/// can still reach them after Recording returns.
/// </summary>
public class CaptureTests : SceneTest
{
	private const string Plugin = "com.dorbevik.socialsharing_plugin.SocialSharing_Activity";
	private ScreenRecorder recorder;
	private UICheckbox record;
	private UILabel count;
	private GameObject countdown, playButton;
	private Camera uiCam;

	/// <summary>
	/// Builds the recording scene: a recorder, a hidden play button and countdown, and a
	/// VideoPlayback object that is marked as a recorder delegate. The trailing arguments of Add
	/// come as a name followed by its value.
	/// </summary>
	private VideoPlayback Recording()
	{
		Add<AdditiveExperience>(Obj("Experience"), "levelName", "Ground");
		recorder = Add<ScreenRecorder>(Obj("Recorder"));
		// The recorder is disabled before Run, so its OnEnable, which tells the delegates
		// OnStartRecording, fires only when checking the Record box turns it on.
		recorder.enabled = false;
		uiCam = Add<Camera>(Obj("UICamera"));
		// The play button starts inactive, and the test expects it to be shown only once a video
		// is finished.
		playButton = Obj("Play", null, false);
		GameObject playback = Obj("VideoPlayback");
		playback.AddComponent<ScreenRecorderDelegate>();
		Add<ScreenRecorderRegistrar>(Obj("Registrar"));
		countdown = Obj("Countdown", null, false);
		count = Add<UILabel>(Obj("Count"));
		GameObject box = Obj("Record");
		record = Add<UICheckbox>(box);
		Add<Button_StartStopRecord>(box, "recordButton", record, "countdown", countdown, "count", count);
		return Add<VideoPlayback>(playback, "playPreviewButton", playButton, "uiCam", uiCam);
	}

	[Fact]
	public void Job09_PhotoIsSavedTurnedInPortraitAndPreviewed()
	{
		// A stale screenshot file is planted so that the test can check that taking a photo
		// deletes it.
		string old = Path.Combine(Application.persistentDataPath, "screenshot1.png");
		File.WriteAllText(old, "old");
		EngineHost.screenWidth = 8;
		EngineHost.screenHeight = 4;
		EngineHost.deviceOrientation = DeviceOrientation.Portrait;
		// An 8 by 4 screen has 32 pixels. ReadPixels indexes them as sy * 8 + sx, so index 0 is
		// the pixel at x 0, y 0. The portrait PNG must be 4 wide and 8 high with red first, and
		// EncodeToPNG writes the texture's top row first. So the turn must carry that corner to
		// the image's top-left.
		EngineHost.screenPixels = new Color[32];
		EngineHost.screenPixels[0] = Color.red;
		uiCam = Add<Camera>(Obj("UICamera"));
		Preview();
		Share_Manager share = Sharing(uiCam);
		Run();
		share.ButtonAction_PhotoCamera();
		// These checks run before any frame: the capture button is hidden, the UI camera is off
		// and the old file is already gone.
		Assert.False(capture.activeSelf || uiCam.enabled || File.Exists(old));
		EngineHost.Frames(2);

		string path = PhotoCamera.Instance.photoPath;
		Assert.Matches(@"^screenshot\d+\.png$", Path.GetFileName(path));
		Assert.Equal(DataPath, Path.GetDirectoryName(path));
		// The host keeps PlayerPrefs as Key=Value lines in PlayerPrefs.txt under DataPath.
		Assert.Contains("PhotoPath=" + path, File.ReadAllLines(Path.Combine(DataPath, "PlayerPrefs.txt")));
		ImageResult png = ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlue);
		Assert.Equal(new[] { 4, 8 }, new[] { png.Width, png.Height });
		Assert.Equal(new byte[] { 255, 0, 0 }, png.Data.Take(3));
		Assert.True(PreviewDisplay.previewVisible && uiCam.enabled && shareButton.activeSelf);
	}

	[Fact]
	public void Job10_PreviewShowsAtThreeQuartersAndClosesAgain()
	{
		UI_PopUpManager popups = PopUps();
		PreviewDisplay display = Preview();
		uiCam = Add<Camera>(Obj("UICamera"));
		Share_Manager share = Sharing(uiCam);
		Run();
		// 1440 by 810 is three quarters of 1920 by 1080.
		Near(new Vector3(1440f, 810f, 1f), display.tex.transform.localScale);
		Assert.False(display.previewContainer.activeSelf);
		// A pop-up is opened and the UI camera is switched off first, so the asserts after
		// ShowPreview show that showing a preview closes the pop-up and turns the camera back on.
		popups.Display_PopUp(1);
		uiCam.enabled = false;
		var photo = new Texture2D(2, 2);
		display.ShowPreview(photo);
		Assert.Same(photo, display.tex.mainTexture);
		Assert.True(display.previewContainer.activeSelf && PreviewDisplay.previewVisible && uiCam.enabled && shareButton.activeSelf);
		Assert.False(english[1].activeSelf || UI_PopUpManager.display || capture.activeSelf);

		// Pressing the photo button while a preview is up closes the preview, which clears its
		// texture and hides the share button.
		share.ButtonAction_PhotoCamera();
		Assert.False(display.previewContainer.activeSelf || PreviewDisplay.previewVisible || shareButton.activeSelf);
		Assert.Null(display.tex.mainTexture);
	}

	[Fact]
	public void Job11_RecordingCountsDownStopsAndPreviewsTheVideo()
	{
		// At 0.25 s a frame, four frames make one second. The 20 frames below take the count from
		// 10 to 5, and the 24 after them bring the total to 11 seconds, past the end of the
		// countdown.
		EngineHost.deltaTime = 0.25f;
		Preview();
		VideoPlayback video = Recording();
		Run();
		// The registrar is expected to give the recorder exactly the objects marked as delegates.
		Assert.Equal(new[] { video.gameObject }, ScreenRecorder.instance.delegates);
		record.isChecked = true;
		Assert.True(recorder.enabled && countdown.activeSelf);
		Assert.Equal("10", count.text);
		Assert.Equal("Ground - Video recorded", Metrics.events.Single());
		EngineHost.Frames(20);
		Assert.Equal("5", count.text);

		EngineHost.Frames(24);
		Assert.False(recorder.enabled || countdown.activeSelf || record.isChecked);
		Assert.True(File.Exists(recorder.videoFileName) && playButton.activeSelf && PreviewDisplay.previewVisible && uiCam.enabled);
		// PlayPreview is expected to hand the recorded file to the host's movie player, which
		// keeps its path in EngineHost.moviePath.
		video.PlayPreview();
		Assert.Equal(recorder.videoFileName, EngineHost.moviePath);
		PreviewDisplay.Instance.ClosePreview();
		Assert.False(playButton.activeSelf);
	}

	[Fact]
	public void Job11_UncheckingEarlyStopsTheCountdown()
	{
		EngineHost.deltaTime = 0.25f;
		Preview();
		Recording();
		Run();
		record.isChecked = true;
		// Eight frames make two seconds, so the count reads 8 when the box is unchecked. The 20
		// frames after that must leave it at 8, with the recorder off.
		EngineHost.Frames(8);
		record.isChecked = false;
		EngineHost.Frames(20);
		Assert.Equal("8", count.text);
		Assert.False(recorder.enabled || countdown.activeSelf);
	}

	[Fact]
	public void Job12_CaptureButtonsFollowTrackingAndSharesReachThePlugIn()
	{
		Add<PointCloudSceneRoot>(Obj("PointCloudSceneRoot"));
		Preview();
		Share_Manager share = Sharing();
		GameObject gyroCapture = Obj("GyroCapture");
		Android_UI_Share android = Add<Android_UI_Share>(Obj("AndroidShare"), "screenshotButton", gyroCapture, "shareButton", Obj("GyroShare"));
		Run();
		Assert.False(capture.activeSelf || videoCapture.activeSelf || shareButton.activeSelf || gyroCapture.activeSelf);
		Tracking(Track);
		Assert.True(capture.activeSelf && videoCapture.activeSelf && gyroCapture.activeSelf);
		Tracking(Idle);
		Assert.False(capture.activeSelf || gyroCapture.activeSelf);

		share.ButtonAction_PhotoCamera();
		EngineHost.Frames(2);
		share.ButtonAction_SocialShare();
		string photo = PhotoCamera.Instance.photoPath;
		// The host records each plugin call as Class.Method(arguments), and each of these share
		// calls ends with an empty last argument.
		Assert.Equal(Plugin + ".Present_SharingMenu_WithPictureAndText(" + photo + ", Look at my car, )", EngineHost.javaCalls.Last());
		share.ShareApp();
		Assert.Equal(Plugin + ".Share_Text(Get the app, )", EngineHost.javaCalls.Last());
		android.ButtonAction_SocialShare();
		Assert.StartsWith(Plugin + ".Present_SharingMenu_WithPictureAndText(" + photo + ", The Virtual Lorvitra3 AR app", EngineHost.javaCalls.Last());
		android.ShareApp();
		Assert.EndsWith("@ExampleBrand, 2014 Lorvitra3 augmented reality app from Lorvitra Canada)", EngineHost.javaCalls.Last());

		string succeeded = null, failed = null;
		Action<string> onSuccess = t => succeeded = t, onFailure = t => failed = t;
		// The events are static, so both handlers are removed before the assert; otherwise the
		// closures would outlive this test. RequireReceiver makes a missing receiver log an error.
		NativeSharing.SharedSuccess += onSuccess;
		NativeSharing.SharedFailed += onFailure;
		NativeSharing.Instance.gameObject.SendMessage("Action_Succeeded", "mail", SendMessageOptions.RequireReceiver);
		NativeSharing.Instance.gameObject.SendMessage("Action_Failed", "sms", SendMessageOptions.RequireReceiver);
		NativeSharing.SharedSuccess -= onSuccess;
		NativeSharing.SharedFailed -= onFailure;
		Assert.Equal(new[] { "mail", "sms" }, new[] { succeeded, failed });
	}

	[Fact]
	public void Job12_HiddenButtonsStayHiddenAndVideoSharesAreNotPhotos()
	{
		Add<PointCloudSceneRoot>(Obj("PointCloudSceneRoot"));
		PreviewDisplay display = Preview();
		Share_Manager share = Sharing();
		Recording();
		Run();
		// forceHideUI keeps the capture button hidden while tracking. An open preview does the
		// same, even across a loss and regain of tracking.
		share.forceHideUI = true;
		Tracking(Track);
		Assert.False(capture.activeSelf);
		share.forceHideUI = false;
		display.ShowPreview(new Texture2D(1, 1));
		Tracking(Idle);
		Tracking(Track);
		Assert.False(capture.activeSelf);
		display.ClosePreview();

		// While recording, the photo button is expected to bring up no preview.
		record.isChecked = true;
		share.ButtonAction_PhotoCamera();
		EngineHost.Frames(3);
		Assert.False(PreviewDisplay.previewVisible);
		// The console is redirected to catch the log, because a video share is expected to be
		// refused with a message. The console is restored before the assert runs.
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		share.ButtonAction_SocialShare();
		Console.SetOut(console);
		Assert.Contains("Currently not supported for Android", log.ToString());
	}
}
