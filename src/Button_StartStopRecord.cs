/*
 * Checking the record box enables the shared ScreenRecorder, shows the countdown, logs a metrics
 * event and starts a ten-second countdown coroutine that raises VideoStarted first; unchecking
 * disables recording and hides the countdown.
 */
using UnityEngine;
using System.Collections;

public class Button_StartStopRecord : MonoBehaviour {

	public UICheckbox recordButton;
	public GameObject countdown;
	public UILabel count;

	public static event System.Action VideoStarted;

	private void OnActivate(bool isChecked){
		if(isChecked){
			ScreenRecorder.instance.enabled = true;
			countdown.SetActive(true);
			StartCoroutine(StartVideoCountdown());

			Metrics.Event(AdditiveExperience.name + " - Video recorded");
		}
		else{
			ScreenRecorder.instance.enabled = false;
			countdown.SetActive(false);
		}
	}

	IEnumerator StartVideoCountdown(){
		if(VideoStarted != null)
			VideoStarted();

		float lastTime = Time.time;

		int timer = 10;
		count.text = "10";

		// The loop ends when the count reaches zero or unchecking hides the countdown; Time.time
		// deltas make each decrement wait at least a full second.
		while(timer > 0 && countdown.activeSelf){
			if(Time.time - lastTime >= 1){
				timer--;
				count.text = timer > 0 ? timer.ToString() : "0";
				lastTime = Time.time;
			}
			yield return null;
		}

		/*if timer is complete, without the button being pressed*/
		if(countdown.activeSelf){
			// Only reached when time ran out while still recording: stop through the unchecked
			// path and clear the checkbox to match.
			OnActivate(false);
			recordButton.isChecked = false;
		}
	}
}
