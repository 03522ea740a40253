/*
 * Lets other objects enable the sibling DistanceMonitor and set its threshold through messages
 * handled by method name.
 */
using UnityEngine;

[RequireComponent(typeof(DistanceMonitor))]
public class EnableDistanceMonitor : MonoBehaviour {

	DistanceMonitor monitor;
	
	// Use this for initialization
	void Start () {
		monitor = gameObject.GetComponent<DistanceMonitor>();
	}
	
	void OnCrossedThreshold() {
		Debug.Log("Enabling");
		monitor.enabled = true;
	}
	
	void SetThreshold(float distance) {
		monitor.distanceThreshold = distance;
	}

}
