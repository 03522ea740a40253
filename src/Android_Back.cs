using UnityEngine;

/// <summary>
/// Listens for the Back Button Click on Android devices
/// </summary>
public class Android_Back : MonoBehaviour 
{
#if UNITY_ANDROID || UNITY_IPHONE
    void Update ()
	{	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Application.loadedLevelName == "Menu")
				Application.Quit();
			else
				Application.LoadLevelAsync("Menu");
		}
	}
#endif
}
