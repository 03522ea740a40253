/*
 * Shows a captured texture in a scaled UI panel and announces opening and closing through static
 * events. The static previewVisible flag lets other scripts, such as DistanceMonitor, hold back
 * alerts while the panel is open.
 */
using UnityEngine;

public class PreviewDisplay : MonoBehaviour {
    private static PreviewDisplay _instance;

	public static PreviewDisplay Instance {
		get {
			if(_instance == null) {
				print ("FOUND NULL");
				GameObject container = GameObject.Find("PreviewDisplay");
				if(container == null) {
					container = new GameObject("PreviewDisplay");
					container.AddComponent<PreviewDisplay>();
				}
				_instance = container.GetComponent<PreviewDisplay>();
			}
			return _instance;
		}
	}

	public GameObject previewContainer;
	public UIRoot root;
	public UITexture tex;
	
	public float relativePreviewSize = 0.75f;
	
	void Awake() {
		
		_instance = this;
		previewVisible = false;
		
		//Scaling based on uiRoot.activeHeight allows latest aspect ratios to fit, e.g. 16:9
		//Ratio considers calculated width as well as height available from uiRoot
		float imageRatio = root.activeHeight * 1f / Screen.height;
		// The screen width is converted into the UI root's units. With activeHeight 720 on a
		// 1136x640 screen the ratio is 1.125 and the width is 1278, so at 0.75 the texture is
		// scaled to 958.5 by 540.
		float widthActive = Screen.width * imageRatio;
		
		Debug.Log("Active: " + root.activeHeight + " | Height: " + Screen.height + " | ActiveWidth: " + widthActive + " | Width: " + Screen.width);
		
		previewContainer.SetActive(false);
		tex.gameObject.transform.localScale = new Vector3(widthActive * relativePreviewSize, root.activeHeight * relativePreviewSize, 1);
	}
	
	public static event System.Action previewShown;
	public static event System.Action previewClosed;
	
	public void ShowPreview(Texture2D previewTexture) {
		print ("SHOW PREVIEW");
		tex.mainTexture = previewTexture;
		
		previewContainer.SetActive(true);
		
		// previewShown fires before previewVisible is set, so handlers still read false.
		if(previewShown != null) {
			previewShown();
		}

		previewVisible = true;
	}
	
	public static bool previewVisible;
	
	public void ClosePreview() {
		previewContainer.SetActive(false);
		tex.mainTexture = null;

		if(previewClosed != null) {
			previewClosed();
		}

		previewVisible = false;
	}

}
