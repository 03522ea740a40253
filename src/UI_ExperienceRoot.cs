/*
 * Base for the experience UIs. Start hides the camera root and top bar, and activates the UI if
 * AdditiveExperience.name matches experienceLevelName. Activation subscribes to tracking, preview,
 * recording and popup events, registers as the tutorial button receiver, spawns a tutorial prefab
 * and shows the camera root. A tracking gain hides the camera root and shows the top bar; a
 * tracking loss shows the guide again, or waits in a coroutine while a popup or preview is up.
 */
using UnityEngine;
using System.Collections;

public class UI_ExperienceRoot : MonoBehaviour {

	public static bool experienceNeedsTracking = false;
	public string experienceLevelName;

	#region variable

	[SerializeField] protected GameObject _camera_Root;
	[SerializeField] private GameObject prefab_Tutorial;
	[SerializeField] private GameObject prefab_Tutorial_fr;
	[SerializeField] protected GameObject[] topBar_UI;

	/// <summary>
	/// Copied from French_Settings in Start before Activate_UI, so subclasses can read it there.
	/// </summary>
	protected bool is_French;
	private bool is_PreviewShown;
	/// <summary>
	/// Makes OnDestroy unsubscribe only for instances that were activated.
	/// </summary>
	private bool is_Listening;
	/// <summary>
	/// Keeps a second Wait_ForDismissedUI from starting while one is still running.
	/// </summary>
	private bool coroutine_Started;

	#endregion

	#region Unity_Methods

	private void Start() {
		is_French = French_Settings.is_French;
		_camera_Root.SetActive(false);

		/*IF ADDITIVE EXPERIENCE IS THE SCENE TO BE LOADED, ACTIVATE UI*/
		if(AdditiveExperience.name == experienceLevelName)
			Activate_UI();

		foreach(var _g in topBar_UI){
			_g.SetActive(false);
		}
	}

	private void OnDestroy() {
		if(is_Listening)
			Disable_Listener();
	}

	#endregion

	#region Control_Functions

	protected void Enable_Listener() {
		is_Listening = true;
		PointCloudSceneRoot.gained_Tracking += OnGainedTracking;
		PointCloudSceneRoot.lost_Tracking += OnLostTracking;
		// A recording start counts as a shown preview, and popups share the preview handlers.
		Button_StartStopRecord.VideoStarted += OnPreviewShown;
		PreviewDisplay.previewShown += OnPreviewShown;
		PreviewDisplay.previewClosed += OnPreviewDismissed;
		UI_PopUpManager.popup_Presented += OnPreviewShown;
		UI_PopUpManager.popup_Dismissed += OnPreviewDismissed;
	}

	protected void Disable_Listener() {
		PointCloudSceneRoot.gained_Tracking -= OnGainedTracking;
		PointCloudSceneRoot.lost_Tracking -= OnLostTracking;
		UI_PopUpManager.popup_Presented -= OnPreviewShown;
		UI_PopUpManager.popup_Dismissed -= OnPreviewDismissed;
		Button_StartStopRecord.VideoStarted -= OnPreviewShown;
		PreviewDisplay.previewShown -= OnPreviewShown;
		PreviewDisplay.previewClosed -= OnPreviewDismissed;
	}

	public virtual void Activate_UI() {
		Debug.Log("Activating UI");

		Enable_Listener();
		Button_TutorialHandler._receiver = gameObject;

		// The French prefab is used only when it is set; with no English prefab either, nothing is
		// spawned.
		if(is_French && prefab_Tutorial_fr != null)
			Instantiate(prefab_Tutorial_fr);
		else if(prefab_Tutorial != null)
			Instantiate(prefab_Tutorial);
		_camera_Root.SetActive(true);
	}

	#endregion

	#region CALLBACKS_FROM_PARENT

	public virtual void OnPreviewShown () {
		_camera_Root.SetActive(false);
		is_PreviewShown = true;
	}

	/// <summary>
	/// With tracking present, the camera root stays hidden; otherwise it comes back as the guide.
	/// </summary>
	public virtual void OnPreviewDismissed () {

		if(PointCloudBehaviour.HasTracking()){
			is_PreviewShown = false;
			return;
		}

		is_PreviewShown = false;
		_camera_Root.SetActive(true);
	}

	public virtual void OnGainedTracking() {
		_camera_Root.SetActive(false);
		PointCloudBehaviour.drawPoints = false;

		foreach(var _g in topBar_UI){
			_g.SetActive(true);
		}

	}

	public virtual void OnLostTracking() {

		// Any open popup or preview defers the guide until all of them are gone.
		if(UI_PopUpManager.display || is_PreviewShown || PreviewDisplay.previewVisible){
			if(!coroutine_Started)
				StartCoroutine(Wait_ForDismissedUI());
		}
		else
			Activate_Guide();
	}

	#endregion

	#region UI_Methods

	/// <summary>
	/// Polls every frame. If tracking returns first it exits without showing the guide; otherwise
	/// it shows the guide once every overlay closes.
	/// </summary>
	private IEnumerator Wait_ForDismissedUI() {
		coroutine_Started = true;
		bool NOT_Tracking = true;

		while((UI_PopUpManager.display || is_PreviewShown || PreviewDisplay.previewVisible) && NOT_Tracking) {

			if(PointCloudBehaviour.HasTracking())
				NOT_Tracking = false;
			yield return null;
		}

		coroutine_Started = false;
		if(NOT_Tracking)
			Activate_Guide();
	}

	protected virtual void Activate_Guide() {
		_camera_Root.SetActive(true);
		foreach(var _g in topBar_UI){
			_g.SetActive(false);
		}
	}

	#endregion
	
	#region BUTTON_CALLBACKS

	public virtual void Button_Tutorial() {
		Instantiate((is_French && prefab_Tutorial_fr != null) ? prefab_Tutorial_fr : prefab_Tutorial);
	}



	#endregion
}
