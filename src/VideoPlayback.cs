/*
 * After a screen recording stops, captures one frame without the UI camera and shows it in
 * PreviewDisplay with a play button. The button is hidden again when the preview closes, and
 * PlayPreview plays the recorded file full screen.
 */
using UnityEngine;
using System.Collections;

public class VideoPlayback : MonoBehaviour {

    private Texture2D previewTex;
	public GameObject playPreviewButton;

	public Camera uiCam;
    private static VideoPlayback _instance;

    public static VideoPlayback Instance {
        get {
            if(_instance == null) {
                GameObject container = new GameObject("VideoPlayback");
                container.AddComponent<VideoPlayback>();
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

	// Use this for initialization
	void Start () {
		PreviewDisplay.previewClosed += HidePlayButton;
	}
	
	/// <summary>
	/// Removing the handler keeps the static event from calling into a destroyed object.
	/// </summary>
	void OnDestroy() {
		PreviewDisplay.previewClosed -= HidePlayButton;
	}

    void OnStartRecording(RenderTexture target) {
        
    }

    void OnStopRecording(RenderTexture target) {
		StartCoroutine(TakeVideoPreview(target));
    }

	IEnumerator TakeVideoPreview(RenderTexture target) {
		
		yield return null;
		
		// The UI camera is off for one full frame so the captured pixels leave out the UI, then it
		// is turned back on.
		uiCam.enabled = false;
		
		Debug.Log("UI CAM STATUS: " + uiCam.enabled);
			
		yield return new WaitForEndOfFrame();
		
        // The previous preview texture is destroyed before a new one replaces it.
        if(previewTex != null)
            Destroy(previewTex);
        previewTex = new Texture2D(Screen.width, Screen.height);
        previewTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        previewTex.Apply();
      	PreviewDisplay.Instance.ShowPreview(previewTex);
		
		playPreviewButton.SetActive(true);
      
		yield return new WaitForEndOfFrame();
			
		uiCam.enabled = true;
		
		Debug.Log("UI CAM STATUS 2: " + uiCam.enabled);
	}

	public void PlayPreview () {
		Handheld.PlayFullScreenMovie(ScreenRecorder.instance.videoFileName, Color.black, FullScreenMovieControlMode.Full);
	}
	
	void HidePlayButton() {
		playPreviewButton.SetActive(false);
	}
}
