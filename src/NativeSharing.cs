/*
 * Offers picture and text sharing through a native Android plugin object and reports results
 * through two static events. The static constructor fetches the plugin only when running on
 * Android, so _plugin stays null elsewhere. The public Share_ methods forward to private helpers
 * that call into the plugin, and Action_Succeeded and Action_Failed pass a result name on to any
 * subscribers.
 */
using System;
using UnityEngine;

public class NativeSharing : MonoBehaviour 
{
	public static event Action<string> SharedSuccess;
	public static event Action<string> SharedFailed;

    /// <summary>
    /// Identifier strings offered to callers; nothing in this class reads them.
    /// </summary>
    public static readonly string ACTVT_FACEBOOK = "UIActivityTypePostToTwitter";
    public static readonly string ACTVT_WEIBO = "UIActivityTypePostToWeibo";
    public static readonly string ACTVT_SMS = "UIActivityTypeMessage";
    public static readonly string ACTVT_EMAIL = "UIActivityTypeMail";
    public static readonly string ACTVT_PRINT = "UIActivityTypePrint";
    public static readonly string ACTVT_COPYPASTE = "UIActivityTypeCopyToPasteboard";
    public static readonly string ACTVT_ASSIGNCNTCT = "UIActivityTypeAssignToContact";
    public static readonly string ACTVT_SAVE = "UIActivityTypeSaveToCameraRoll";

    private static NativeSharing _instance;
    private static AndroidJavaObject _plugin;

    private void Awake(){
        _instance = this;
    }

    public static NativeSharing Instance {
        get {
            // Reuses an object named NativeSharing if one exists, otherwise creates it. Awake on
            // the added component also sets _instance.
            if(_instance == null) {
                GameObject container = GameObject.Find("NativeSharing");
                if(container == null) {
                    container = new GameObject("NativeSharing");
                    container.AddComponent<NativeSharing>();
                }
                _instance = container.GetComponent<NativeSharing>();
            }
            return _instance;
        }
    }

    static NativeSharing()
    {
        if (Application.platform != RuntimePlatform.Android) return;
        // The using block disposes the Java class handle once the plugin instance has been fetched
        // from it.
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.dorbevik.socialsharing_plugin.SocialSharing_Activity"))
        {
            _plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        }
    }

	public void Share_Picture_WithCaption_AndTitle(string filePath, string text_ToShare, string mail_Title)
	{
		Share_Picture (filePath, text_ToShare, mail_Title);
	}

	public void Share_Video_WithCaption_AndTitle(string fileName, string caption, string mailTitle)
	{
		Share_Video(fileName, caption, mailTitle);
	}

	public void Share_With_Text(string text, string mailTitle)
	{
		Share_Text(text, mailTitle);
	}

    #region Android
    private static void Share_Picture(string filePath, string text_ToShare, string mail_Title)
    {
        _plugin.Call("Present_SharingMenu_WithPictureAndText", filePath, text_ToShare, mail_Title);
    }

    private void Share_Video(string _name, string _text, string _title)
    {
        Debug.Log("Currently not supported for Android");
    }

    private void Share_Text(string text_ToShare, string mail_Title)
    {
        // Unlike the picture share, this calls a static Java method rather than a method on the
        // plugin instance.
        _plugin.CallStatic("Share_Text", text_ToShare, mail_Title);
    }

	private void NativeShare_UsingNativeMenu(string filePath, string text_ToShare, string mail_Title)
	{
		// mail_Title is not passed on; the native menu receives an empty title.
		_plugin.Call("Present_SharingMenu_WithPictureAndText", filePath, text_ToShare, string.Empty);
	}
    #endregion

	private void Action_Succeeded(string ActionName)
	{
		// Raises the event only when it has subscribers and passes the action name unchanged.
		if (SharedSuccess != null) SharedSuccess(ActionName);
	}
	
	private void Action_Failed(string ActionName)
	{
		if (SharedFailed != null) SharedFailed(ActionName);
	}
}
