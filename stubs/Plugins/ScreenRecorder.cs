// Stand-in for the native screen recorder (not the recorder itself): enabling it starts a recording,
// disabling it writes the video file (empty here: nothing is rendered) and tells the delegates.
using System;
using System.IO;
using UnityEngine;

public class ScreenRecorder : MonoBehaviour
{
	public static ScreenRecorder instance;

	public GameObject[] delegates;
	public string videoFileName;
	private RenderTexture mTarget;

	void Awake()
	{
		instance = this;
		mTarget = new RenderTexture(Screen.width, Screen.height, 24);
	}

	void OnEnable() { Tell("OnStartRecording"); }

	void OnDisable()
	{
		videoFileName = Path.Combine(Application.persistentDataPath, "video" + DateTime.Now.Ticks + ".mp4");
		File.WriteAllBytes(videoFileName, new byte[0]);
		Tell("OnStopRecording");
	}

	private void Tell(string message)
	{
		foreach (GameObject target in delegates)
			target.SendMessage(message, mTarget, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Marks an object that the recorder tells of its recordings.</summary>
public class ScreenRecorderDelegate : MonoBehaviour { }
