using UnityEngine;

/// <summary>
/// This script registers your ScreenRecorderDelegate scripts at the start of your scene
/// </summary>
public class ScreenRecorderRegistrar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Only active objects are found, so recorders activated after Start are not registered.
		ScreenRecorderDelegate[] recorders = FindObjectsOfType(typeof(ScreenRecorderDelegate)) as ScreenRecorderDelegate[];
		
		GameObject[] delegates = new GameObject[recorders.Length];

		for (int i = 0; i < recorders.Length; i++) {
			delegates[i] = recorders[i].gameObject;
		}
		
		// Replaces the whole list rather than appending to it.
		ScreenRecorder.instance.delegates = delegates;
	}
}
