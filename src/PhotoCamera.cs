/*
 * Captures the screen to a PNG in the persistent data folder and shows it in PreviewDisplay. The
 * image is turned a quarter turn first when the device was last seen in portrait. TakePhoto picks
 * a unique path, stores it in PlayerPrefs and starts a coroutine that reads pixels at the end of
 * the frame. Update keeps isLandscape in step with the device, and Awake deletes earlier
 * screenshot files.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class PhotoCamera : MonoBehaviour {
	private static PhotoCamera _instance;

	public static PhotoCamera Instance {
        get {
            // Awake runs inside AddComponent and sets _instance, so the new component is returned.
            if(_instance == null) {
                GameObject container = new GameObject("PhotoCamera");
                container.AddComponent<PhotoCamera>();
            }
            return _instance;
        }
	}

	private Texture2D _preview;
	public string photoPath {
		get {
			return _photoPath;
		}
	}
	private string _photoPath;

    private bool isLandscape;

    void Awake() {
        _instance = this;

        //Standard non-conformist resolution
        _preview = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		_photoPath = string.Empty;

        CleanUp();
    }

    void Update() {
        // Orientations other than LandscapeLeft and Portrait, such as face up, leave isLandscape
        // unchanged.
        if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && !isLandscape) {
            isLandscape = true;
        } else if(Input.deviceOrientation == DeviceOrientation.Portrait && isLandscape) {
            isLandscape = false;
        }
    }
    
    void CleanUp() {
        string directory = Application.persistentDataPath;
        string[] filePaths = Directory.GetFiles(directory);
        if(filePaths == null) {
            return;
        }

        foreach(string path in filePaths) {
            // Any file whose path contains screenshot is deleted, which matches the names
            // TakePhoto creates.
            if(path.Contains("screenshot")) {
                File.Delete(path);
            }
        }
    }

    void OnDestroy() {
        _preview = null;
        if(_instance == this) {
            _instance = null;
        }
    }
	
    public string TakePhoto() {
		// DateTime.Now.Ticks gives each capture a distinct name. The path is returned before the
		// file has been written.
		_photoPath = Application.persistentDataPath + "/" + "screenshot" + DateTime.Now.Ticks + ".png";

		PlayerPrefs.SetString("PhotoPath", _photoPath);
		PlayerPrefs.Save();

        QualitySettings.antiAliasing = 0;

        StartCoroutine(_takePhoto()); 
		return _photoPath;
    }
    
    IEnumerator _takePhoto()
    {
        // Pixels are read only after this frame has finished rendering, so the capture holds the
        // full frame.
        yield return new WaitForEndOfFrame();
        
        Debug.Log("Capture preview");
        // Take screenshot and save for sharing
        _preview.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        _preview.Apply();
        
        yield return new WaitForEndOfFrame();

        Debug.Log("Begin saving preview to disk");
        byte[] bytes = _preview.EncodeToPNG();

        // A portrait capture is re-encoded rotated. Pixel (x, y) moves to (y, width - x - 1) in a
        // texture with width and height swapped, so in a 4x2 image pixel (0,0) lands at index
        // 3*2+0 = 6.
        if(!isLandscape) {
            Color[] origPix = _preview.GetPixels();
            Color[] newPix = new Color[origPix.Length];

            for (int x = 0; x < _preview.width; x++) {
                for (int y = 0; y < _preview.height; y++) {
                    int nx = y;
                    int ny = _preview.width - x - 1;
                    newPix[(ny * _preview.height) + nx] = origPix[(y * _preview.width) + x];
                }
            }

            Texture2D portraitTex = new Texture2D(_preview.height, _preview.width, TextureFormat.RGB24, false);
            portraitTex.SetPixels(newPix);
            portraitTex.Apply();

            bytes = portraitTex.EncodeToPNG();
            Destroy(portraitTex);
        }
        
        Debug.Log("Writing to: " + _photoPath);
        File.WriteAllBytes(_photoPath, bytes);
        
        Debug.Log("End saving preview to disk");

        //Show preview
        PreviewDisplay.Instance.ShowPreview(_preview);
    }

    public byte[] PhotoBytes() {
        return _preview.EncodeToPNG();
    }
}
