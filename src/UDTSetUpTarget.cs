/*
 * Walks the user through building a user-defined image target, showing a localized instruction and
 * tutorial. ConfirmTarget refuses to build while the stored frame quality is low or none;
 * otherwise it builds the target, shows the top bar and raises gained_Tracking. ResetTarget
 * restarts scanning, restores the instructions and raises lost_Tracking. Frame quality arrives
 * through UpdateFrameQuality and lives in a static field shared by all instances.
 */
using System.Collections;
using UnityEngine;

public class UDTSetUpTarget : MonoBehaviour
{
	public static ImageTargetBuilder.FrameQuality frameQuality = ImageTargetBuilder.FrameQuality.FRAME_QUALITY_LOW;
	public UserDefinedTargetBuildingBehaviour targetBuildingBehaviour;
	public ImageTargetBehaviour ImageTargetTemplate;
	public UILabel lbl_instruction;
	public GameObject btn_refresh, btn_start;
	public GameObject _tutorial;
	public GameObject _tutorial_fr;
	public GameObject _hideButton;
	[SerializeField] private GameObject[] _topbarUI;
	
	private readonly string lbl_instruction_1 = "THE IMAGE HAS VERY LITTLE DETAIL\nPLEASE TRY ANOTHER ONE";
	private readonly string lbl_instruction_2 = "SCAN A TEXTURED SURFACE \nTAP TO BEGIN WHEN THE HASHMARKS TURN GREEN";
	
	private readonly string lbl_instruction_1_fr ="CETTE IMAGE N'EST PAS TRÈS DÉTAILLÉE.\nVEUILLEZ EN CHOISIR UNE AUTRE.";
	private readonly string lbl_instruction_2_fr = "BALAYEZ UNE IMAGE À FORT CONTRASTE\nEN PLAÇANT VOTRE APPAREIL DIRECTEMENT AU-DESSUS";
	
	public static event System.Action gained_Tracking;
	public static event System.Action lost_Tracking;

	void Start()
	{
		if (French_Settings.is_French)
		{
			// Replacing _tutorial means Display_Tutorial also shows the French version from then
			// on.
			_tutorial = _tutorial_fr;
			lbl_instruction.text = lbl_instruction_2_fr;
		}

		GameObject.Instantiate(_tutorial);

		foreach (var item in _topbarUI)
		{
			item.SetActive(false);
		}
	}


	public void UpdateFrameQuality(ImageTargetBuilder.FrameQuality fq)
	{
		frameQuality = fq;
	}

	public void Display_Tutorial()
	{
		GameObject.Instantiate(_tutorial);
	}

	public void ConfirmTarget()
	{
		if (frameQuality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_LOW || frameQuality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE)
		{
			lbl_instruction.text = French_Settings.is_French ? lbl_instruction_1_fr : lbl_instruction_1;
			// After three seconds the coroutine restores the scanning text; each rejected tap
			// starts its own coroutine.
			StartCoroutine(ResetLabelAfterDelay(3f));
		}
		else
		{
			Debug.Log("SET IMAGE");
			// The new target's size is taken from the template's width.
			targetBuildingBehaviour.BuildNewTarget("UserTarget", ImageTargetTemplate.GetSize().x);

			lbl_instruction.enabled = false;
			btn_start.SetActive(false);
			btn_refresh.SetActive(true);

			foreach (var item in _topbarUI)
			{
				item.SetActive(true);
			}

			// The event is null when nothing is subscribed, so it is checked before invoking.
			if (gained_Tracking != null)
				gained_Tracking.Invoke();
			
		}
	}


	public void ResetTarget()
	{
		targetBuildingBehaviour.StartScanning();
		lbl_instruction.enabled = true;
		btn_start.SetActive(true);
		btn_refresh.SetActive(false);
		foreach (var item in _topbarUI)
		{
			item.SetActive(false);
		}

		if (lost_Tracking != null)
			lost_Tracking.Invoke();

		_hideButton.GetComponent<UICheckbox>().isChecked = false;
	}

	/// <summary>
	/// The wait counts scaled game time, so it stretches if Time.timeScale is lowered.
	/// </summary>
	private IEnumerator ResetLabelAfterDelay(float delayInSeconds)
	{
		var startTime = Time.time;
		while(Time.time - startTime < delayInSeconds)
		{
			yield return null;
		}

		lbl_instruction.text = French_Settings.is_French ? lbl_instruction_2_fr : lbl_instruction_2;
	}
}
