// Jobs 13-17: pop-ups, the tutorial, menus and bars, the language, the experience's start.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InterfaceTests : SceneTest
{
	private UI_PopUpManager popups;
	private PreviewDisplay display;
	private Button_CloseParent close;
	private Button_DestroyParent destroy;
	private GameObject doomed;

	/// <summary>
	/// Builds the pop-ups, a preview and a close button bound to the pop-up manager. It also builds
	/// a "Window" with a destroy button as its child, whose _root is that window.
	/// </summary>
	private void PopUpScene()
	{
		popups = PopUps();
		display = Preview();
		close = Add<Button_CloseParent>(Obj("Close"), "_master", popups);
		doomed = Obj("Window");
		destroy = Add<Button_DestroyParent>(Obj("Destroy", doomed), "_root", doomed);
		Run();
	}

	[Fact]
	public void Job13_PopUpsShowOneAtATimeAndClose()
	{
		int presented = 0, dismissed = 0;
		Action onPresented = () => presented++, onDismissed = () => dismissed++;
		// The events are static, so the handlers are removed before the counts are checked, to
		// keep them out of other tests.
		UI_PopUpManager.popup_Presented += onPresented;
		UI_PopUpManager.popup_Dismissed += onDismissed;
		PopUpScene();
		popups.Display_PopUp(1);
		// A second display request while one pop-up is open is ignored; pop-up 1 stays shown.
		popups.Display_PopUp(0);
		Assert.True(english[1].activeSelf && UI_PopUpManager.display);
		Assert.False(english[0].activeSelf);
		popups.Close_DisplayedPopUp();
		Assert.False(english[1].activeSelf);
		popups.Show_SwapInstructions();
		popups.Show_TapInstructions();
		Assert.True(instruction.activeSelf);
		Assert.Equal("Tap the vehicle to change car colour.", popupText.text);
		Send(close, "OnPress", false);
		Assert.False(instruction.activeSelf);
		popups.Show_PinchInstructions();
		// Showing a preview closes the open instruction and clears UI_PopUpManager.display.
		display.ShowPreview(new Texture2D(1, 1));
		Assert.False(instruction.activeSelf || UI_PopUpManager.display);
		UI_PopUpManager.popup_Presented -= onPresented;
		UI_PopUpManager.popup_Dismissed -= onDismissed;
		// Across the whole sequence, one presentation and four dismissals are expected.
		Assert.Equal(new[] { 1, 4 }, new[] { presented, dismissed });

		Send(destroy, "OnPress", false);
		// A frame runs before the check, so removal may happen after the press instead of during
		// it.
		EngineHost.Frame();
		Assert.True(doomed == null);
	}

	[Fact]
	public void Job13_APressWithoutReleaseDoesNothing()
	{
		PopUpScene();
		popups.Show_LostTrackingInstructions();
		// Only a release acts; a press of true neither closes the instruction nor destroys the
		// window.
		Send(close, "OnPress", true);
		Send(destroy, "OnPress", true);
		EngineHost.Frame();
		Assert.True(instruction.activeSelf && doomed != null);
	}

	/// <summary>
	/// Builds an inactive tutorial prefab with three page counters and three pages. The prefab also
	/// gets a close button and a page button placed under "Inst_3", which Job14 finds by name.
	/// </summary>
	private GameObject Tutorial()
	{
		GameObject prefab = Obj("Tutorial", null, false);
		var manager = Add<UI_Tutorial_Manager>(prefab);
		var counters = new UICheckbox[3];
		var pages = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			counters[i] = Add<UICheckbox>(Obj("Counter", prefab));
			pages[i] = Obj("Page", prefab);
		}
		Add<UI_TutorialButton>(Obj("PageButton", Obj("Inst_3", prefab)), "tut_man", manager);
		Set(manager, "slider_Counter", counters, "_instructionsToSlide", pages, "_closeButton", Obj("CloseButton", prefab));
		return prefab;
	}

	/// <summary>
	/// The current page is the index of the first checked counter. Array.FindIndex gives -1 if none
	/// is checked.
	/// </summary>
	private static int Page(UI_Tutorial_Manager manager)
	{
		return Array.FindIndex(Get<UICheckbox[]>(manager, "slider_Counter"), c => c.isChecked);
	}

	private static UI_Tutorial_Manager OpenTutorial() { return GameObject.Find("Tutorial(Clone)").GetComponent<UI_Tutorial_Manager>(); }

	/// <summary>
	/// 300 px apart on the same row; a swipe from Right to Left advances a page.
	/// </summary>
	private static readonly Vector2 Left = new Vector2(500f, 360f), Right = new Vector2(800f, 360f);

	[Fact]
	public void Job14_TutorialPagesCloseOnceAndReopenFromTheTutorialButton()
	{
		GameObject prefab = Tutorial(), logo = Obj("PointCloudLogo");
		logo.AddComponent<UISprite>();
		var fade = Add<TweenAlpha>(logo, "from", 0f, "to", 1f);
		fade.enabled = false;
		Add<AdditiveExperience>(Obj("Experience"), "levelName", "Car");
		Add<UI_ExperienceRoot>(Obj("UI"), "experienceLevelName", "Car", "_camera_Root", Obj("GuideCamera"), "prefab_Tutorial", prefab);
		var help = Add<Button_TutorialHandler>(Obj("Help"));
		// Two frames let the experience root instantiate the tutorial prefab.
		Run(2);
		UI_Tutorial_Manager tutorial = OpenTutorial();
		GameObject closeButton = Get<GameObject>(tutorial, "_closeButton");
		Assert.False(closeButton.activeSelf);
		// On the first page a backward swipe stays at page 0, and a forward swipe moves to page 1.
		Swipe(Left, Right, 5);
		Assert.Equal(0, Page(tutorial));
		Swipe(Right, Left, 5);
		Assert.Equal(1, Page(tutorial));
		// The page button jumps to the last page, which shows the close button. A forward swipe
		// there closes the tutorial, starts the logo fade and records the dismissal.
		Send(GameObject.Find("PageButton").GetComponent<UI_TutorialButton>(), "OnPress", false);
		Assert.Equal(2, Page(tutorial));
		Assert.True(closeButton.activeSelf);
		Swipe(Right, Left, 5);
		Assert.Null(GameObject.Find("Tutorial(Clone)"));
		Assert.True(fade.enabled && UI_PointCloudManager.has_TutorialBeenDismissed);

		fade.enabled = false;
		// Reopened from the help button, the tutorial already shows its close button, and a
		// backward swipe leaves it on page 2. Closing it this time does not start the fade.
		Send(help, "OnPress", false);
		EngineHost.Frames(2);
		tutorial = OpenTutorial();
		Assert.True(Get<GameObject>(tutorial, "_closeButton").activeSelf);
		Swipe(Left, Right, 5);
		Assert.Equal(2, Page(tutorial));
		tutorial.Close_Tutorial();
		Assert.False(fade.enabled);
	}

	[Fact]
	public void Job14_ShortOrBriefSwipesDoNotTurnThePage()
	{
		UnityEngine.Object.Instantiate(Tutorial());
		Run(2);
		// A 100 px swipe and a swipe over only 2 frames both leave the page at 0, in contrast to
		// the 300 px, 5-frame swipes that turn it.
		Swipe(new Vector2(700f, 360f), new Vector2(600f, 360f), 5);
		Swipe(Right, Left, 2);
		Assert.Equal(0, Page(OpenTutorial()));
	}

	[Fact]
	public void Job15_MenusFadeAndTheTopBarSlides()
	{
		TweenAlpha[] panels = new[] { "Main", "Tabletop" }.Select(n => Add<TweenAlpha>(Obj(n), "from", 0f, "to", 1f, "duration", 0.5f)).ToArray();
		foreach (TweenAlpha panel in panels)
		{
			panel.enabled = false;
			panel.gameObject.AddComponent<UISprite>().alpha = 0f;
		}
		var menu = Add<UI_MenuManager>(Obj("Menu"), "mainMenuPanel", panels[0], "tabletopMenuPanel", panels[1]);
		GameObject bar = Obj("TopBar");
		var slide = Add<TweenPosition>(bar, "to", new Vector3(0f, 100f, 0f), "duration", 0.5f);
		var hide = Add<Button_HideTopBAr>(Obj("HideTopBar"), "topBar_Group", slide);
		// The 30 frames after each call let the 0.5 s tweens finish before the alphas are
		// compared.
		Run(30);
		menu.show_SubMenu();
		EngineHost.Frames(30);
		Assert.All(panels, p => Assert.Equal(1f, p.GetComponent<UISprite>().alpha));
		menu.hide_SubMenu();
		EngineHost.Frames(30);
		Assert.All(panels, p => Assert.Equal(0f, p.GetComponent<UISprite>().alpha));

		// The bar's slide has already run to (0, 100, 0). Each release then toggles it, while the
		// press alone does nothing.
		Near(new Vector3(0f, 100f, 0f), bar.transform.localPosition);
		Send(hide, "OnPress", true);
		Send(hide, "OnPress", false);
		EngineHost.Frames(30);
		Near(Vector3.zero, bar.transform.localPosition);
		Send(hide, "OnPress", false);
		EngineHost.Frames(30);
		Near(new Vector3(0f, 100f, 0f), bar.transform.localPosition);
	}

	[Fact]
	public void Job16_FrenchPhoneShowsFrenchSpritesLabelsAndTexts()
	{
		// A French LANG makes French_Settings.is_French true. This switches sprites, labels, the
		// monitor text, the pop-up text and the share text.
		Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
		GameObject fr = Obj("Fr", null, false), en = Obj("En", null, false);
		Add<UI_FrenchRoot>(Obj("Root"), "list_FrenchSprites", new[] { fr }, "list_EnglishSprites", new[] { en });
		var title = Add<UILabel>(Obj("Title"), "text", "Start");
		Add<UI_French_Label>(Obj("Labels"), "_label_ToUpdate", new[] { title }, "_fr_text", new[] { "Commencer" });
		popups = PopUps();
		Share_Manager share = Sharing();
		MainCamera(Vector3.zero);
		var monitor = Add<DistanceMonitor>(Obj("Model"), "initialText", "Too close", "initialTextFrench", "Trop près");
		Add<SpeedMonitor>(Obj("Speed"), "maxAccel", 2f);
		// Tracking plus the set acceleration are expected to make the speed monitor draw its
		// French warning.
		PointCloudBehaviour.State = Track;
		EngineHost.userAcceleration = new Vector3(1f, 1f, 1f);
		Run(2);
		Assert.True(French_Settings.is_French && fr.activeSelf);
		Assert.False(en.activeSelf);
		Assert.Equal("Commencer", title.text);
		Assert.Equal("Trop près", monitor.initialText);
		Assert.Contains("Ralentissez", EngineHost.labels);
		popups.Display_PopUp(0);
		Assert.True(french[0].activeSelf);
		popups.Show_TapInstructions();
		Assert.Equal("Touchez le véhicule pour\nchanger sa couleur", popupText.text);
		share.ShareApp();
		Assert.EndsWith("Share_Text(Prends l'app, )", EngineHost.javaCalls.Last());
	}

	/// <summary>
	/// Only the root whose level name matches the "Car" experience activates; the "Ground" root's
	/// camera stays off. Tracking shows the top bar, hides the guide camera and stops point
	/// drawing.
	/// </summary>
	[Fact]
	public void Job17_TheMatchingRootActivatesAndFollowsTracking()
	{
		Add<PointCloudSceneRoot>(Obj("PointCloudSceneRoot"));
		Add<AdditiveExperience>(Obj("Experience"), "levelName", "Car");
		GameObject prefab = Obj("Tutorial", null, false), guideCamera = Obj("GuideCamera"), bar = Obj("TopBar"), other = Obj("OtherCamera");
		popups = PopUps();
		Add<UI_ExperienceRoot>(Obj("UI"), "experienceLevelName", "Car", "_camera_Root", guideCamera, "prefab_Tutorial", prefab, "topBar_UI", new[] { bar });
		Add<UI_ExperienceRoot>(Obj("Other"), "experienceLevelName", "Ground", "_camera_Root", other);
		Run();
		Assert.NotNull(GameObject.Find("Tutorial(Clone)"));
		Assert.True(guideCamera.activeSelf);
		Assert.False(bar.activeSelf || other.activeSelf);
		PointCloudBehaviour.drawPoints = true;
		Tracking(Track);
		Assert.True(bar.activeSelf);
		Assert.False(guideCamera.activeSelf || PointCloudBehaviour.drawPoints);
		// While a pop-up is open, losing tracking does not bring the camera back; it returns
		// within one frame of closing.
		popups.Display_PopUp(0);
		PointCloudBehaviour.State = Idle;
		EngineHost.Frames(3);
		Assert.False(guideCamera.activeSelf);
		popups.Close_DisplayedPopUp();
		EngineHost.Frame();
		Assert.True(guideCamera.activeSelf);
		Assert.False(bar.activeSelf);

		// If tracking comes back while the pop-up is open, closing it keeps the camera hidden.
		popups.Display_PopUp(0);
		EngineHost.Frame();
		Tracking(Track);
		popups.Close_DisplayedPopUp();
		EngineHost.Frames(2);
		Assert.False(guideCamera.activeSelf);
	}

	[Fact]
	public void Job17_NotifierActivatesANamedRootWithTheFrenchTutorial()
	{
		Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
		GameObject prefab = Obj("Tutorial", null, false), prefabFrench = Obj("TutorialFr", null, false), guideCamera = Obj("GuideCamera");
		var root = Add<UI_ExperienceRoot>(Obj("GroundUI"), "experienceLevelName", "Ground", "_camera_Root", guideCamera, "prefab_Tutorial", prefab, "prefab_Tutorial_fr", prefabFrench);
		// The notifier activates the root named "GroundUI" even with no matching experience. With
		// French set, it opens the French tutorial.
		Add<UI_Notifier>(Obj("Notifier"), "root_ToFind", "GroundUI");
		Run();
		Assert.NotNull(GameObject.Find("TutorialFr(Clone)"));
		Assert.Null(GameObject.Find("Tutorial(Clone)"));
		Assert.True(guideCamera.activeSelf);
		// Without a French prefab, Button_Tutorial falls back to the English one.
		Set(root, "prefab_Tutorial_fr", null);
		root.Button_Tutorial();
		Assert.NotNull(GameObject.Find("Tutorial(Clone)"));
	}
}
