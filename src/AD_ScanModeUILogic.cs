using System;
using UnityEngine;

/// <summary> AD_ScanOverlay.cs
///
/// $Description: This script is meant to "beautify" the targetbuilding user interface.
/// This script is independent of the logic of targetbuilding and does not contain any references to 
/// the AD_VirtualButtonOverlay.cs script or the TargetBuilder.cs script, which does most of the logic behind it.
/// 
/// When multiple games want to implement their own splashscreen, menu or any other user interface (such as targetbuilding),
/// they should do all changes to this script. Or they might even want to build their own copy.
/// The graphics/sprites are separated from the script on purpose, so you can swap out graphics without touching a single
/// line of code nor having to clear old references or spend time trying to figure out where the references got lost.
/// </summary>
public class AD_ScanModeUILogic : MonoBehaviour
{
	public UISprite[] hashmarks;
	private Color mLastViewFinderColor = Color.white;
	
	[SerializeField] GameObject[] _topbarUI;
	readonly System.Action mStartBuildingCallback;
	readonly System.Action mStopScanningCallback;
	#region PUBLIC_METHODS

	
	/// <summary>
	/// MEDIUM and HIGH both turn the marks green, any other quality except NONE turns them white,
	/// and NONE hides them.
	/// </summary>
	public void DrawUI(ImageTargetBuilder.FrameQuality frameQuality)
	{
		
		// check the frame quality and depending on it tell the view finder
		// to change its state:
		if (frameQuality != ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE)
		{
			// show the viewfinder and set its color according to the frame quality:
			if (frameQuality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_MEDIUM ||
				frameQuality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_HIGH)
			{
					DrawViewFinder(Color.green);
			}
			else
			{
					DrawViewFinder(Color.white);
			}
		}
		else
		{
			// hide the viewfinder:
				HideViewFinder();
		}
		
	}
	
	
	/// <summary>
	/// Show viewfinder and set the own specified color
	/// </summary>
	public void DrawViewFinder(Color color)
	{
	
		// We only update the color in case it has changed since the last call:
		bool colorHasChanged = !color.Equals(mLastViewFinderColor);

		// We only update the view finder (and add animations) in case it has changed:
		bool stateHasChanged = (!color.Equals(hashmarks[0].color) ||
		                        colorHasChanged);


		if (stateHasChanged)
		{

			for(int i = 0; i < hashmarks.Length; i++)
			{

				hashmarks[i].alpha = 1.0f;

				
				// In case the state has changed we also smoothly translate
				// to the new color
				hashmarks[i].color = (colorHasChanged) ? LerpColorContinuously(mLastViewFinderColor, color) : color;
			}

		}

		// Reads back the blended colour so each call advances the fade one step from where the
		// marks now are; hashmarks must hold at least one element.
		mLastViewFinderColor = hashmarks[0].color;

	}
	
	/// <summary>
	/// Moves at 0.75 colour units per second: white to green spans about 1.41, so roughly 1.9
	/// seconds.
	/// </summary>
	private static Color LerpColorContinuously(Vector4 from, Vector4 to)
	{

		Vector4 dif = to - from;
		
		Vector4 change = dif.normalized * 0.75f * Time.deltaTime;
		

		// Snaps to the target once a step would overshoot, so the fade ends exactly on it.
		if (change.magnitude > dif.magnitude)
		{
			return to;
		}
		else
		{
			return from + change;
		}
	}
	/// <summary>
	/// Hide the viewfinder
	/// </summary>
	
	public void HideViewFinder()
	{
		for (int i = 0; i < hashmarks.Length; i++)
		{

			// Only alpha is cleared; mLastViewFinderColor is left untouched, so a later draw
			// blends from it.
			hashmarks[i].alpha = 0.0f;


		}
	}

	#endregion // PUBLIC_METHODS
}
