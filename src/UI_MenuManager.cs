/*
 * Fades the main and tabletop menu panels together, running both alpha tweens forward to show and
 * in reverse to hide.
 */
using UnityEngine;

public class UI_MenuManager : MonoBehaviour {

	public TweenAlpha mainMenuPanel;
	public  TweenAlpha tabletopMenuPanel;
	
	void Start() {
	
	}
	
	public void show_SubMenu() {	
		mainMenuPanel.enabled = true;
		mainMenuPanel.Play(true);

		tabletopMenuPanel.enabled = true;
		tabletopMenuPanel.Play(true);
	}
	
	public void hide_SubMenu() {
		mainMenuPanel.enabled = true;
		mainMenuPanel.Play(false);

		tabletopMenuPanel.enabled = true;
		tabletopMenuPanel.Play(false);
	}
}
