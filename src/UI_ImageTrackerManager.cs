/*
 * Adds a guide sprite and a scan prompt for print ads to the inherited guide activation.
 */
using UnityEngine;

public class UI_ImageTrackerManager : UI_ExperienceRoot {

	[SerializeField] private GameObject sprite_Guide;
	[SerializeField] private UILabel labl_Text;

	protected override void Activate_Guide() {
		base.Activate_Guide();
		sprite_Guide.SetActive(true);
		labl_Text.text = "SCAN ONE OF THESE 2014 LORVITRA3 PRINT ADS`";
	}
}
