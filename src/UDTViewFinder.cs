/*
 * Tints and shows the scan hashmarks, easing them toward a requested color at a fixed rate per
 * second, and hides them by setting alpha to zero.
 */
using UnityEngine;

public class UDTViewFinder : MonoBehaviour
{
	public UISprite[] hashmarks;

	private Color mLastViewFinderColor = Color.white;

	public void DrawViewFinder(Color color)
	{
		bool colorChanged = !color.Equals(mLastViewFinderColor);
		bool resetAlpha = !color.Equals(hashmarks[0].color) || colorChanged;

		if (resetAlpha)
		{
			for (int i = 0; i < hashmarks.Length; ++i)
			{
				hashmarks[i].alpha = 1;
				hashmarks[i].color = colorChanged ? LerpColorContinuously(mLastViewFinderColor, color) : color;
			}
		}

		// Storing the color actually applied lets the next call carry on the fade from where this
		// one stopped.
		mLastViewFinderColor = hashmarks[0].color;
	}

	private static Color LerpColorContinuously(Vector4 from, Vector4 to)
	{
		Vector4 diff = to - from;
		// Moves at most 0.75 units of RGBA distance per second. White to green is √2 ≈ 1.41 apart
		// (red and blue each drop by 1), so the fade takes about 1.9 s, and the last step snaps to
		// the target.
		Vector4 framedDiff = diff.normalized * 0.75f * Time.deltaTime;

		return (framedDiff.magnitude > diff.magnitude) ? to : from + framedDiff;
	}

	public void HideViewFinder()
	{
		Debug.LogWarning("HIDE VIEW FINDER");
		for (int i = 0; i < hashmarks.Length; ++i)
		{
			hashmarks[i].alpha = 0;
		}
	}
}
