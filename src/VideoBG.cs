using UnityEngine;

public class VideoBG : MonoBehaviour {

	private WebCamTexture videoTexture;

	void Awake(){
		Application.targetFrameRate = 60;
	}

	void Start () {
		//feed camera to a texture to use as a background.
		videoTexture = new WebCamTexture(WebCamTexture.devices[0].name, 1280, 720, 30);
		videoTexture.Play();

		gameObject.renderer.material.mainTexture = videoTexture;
	}

	void OnDestroy(){
		videoTexture.Stop();
	}
}
