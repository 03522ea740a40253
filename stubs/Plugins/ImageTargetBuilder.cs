// Stand-in for the image-target builder (not the builder itself): a camera device, so the host sets
// the camera's frame quality, and the behaviour reports it to its handlers while scanning and keeps
// the target it was asked to build.
using System.Collections.Generic;
using UnityEngine;

public class ImageTargetBuilder
{
	public enum FrameQuality { FRAME_QUALITY_NONE, FRAME_QUALITY_LOW, FRAME_QUALITY_MEDIUM, FRAME_QUALITY_HIGH }
}

public interface IUserDefinedTargetEventHandler
{
	void OnFrameQualityChanged(ImageTargetBuilder.FrameQuality frameQuality);
}

public class UserDefinedTargetBuildingBehaviour : MonoBehaviour
{
	/// <summary>Host knob: the quality of what the camera sees.</summary>
	public ImageTargetBuilder.FrameQuality frameQuality;
	public string builtTargetName;
	public float builtTargetWidth;

	private readonly List<IUserDefinedTargetEventHandler> mHandlers = new List<IUserDefinedTargetEventHandler>();
	private bool mScanning;
	private ImageTargetBuilder.FrameQuality? mReported;

	public void RegisterEventHandler(IUserDefinedTargetEventHandler handler) { mHandlers.Add(handler); }

	public void StartScanning()
	{
		mScanning = true;
		mReported = null;
	}

	public void BuildNewTarget(string targetName, float sceneSizeWidth)
	{
		builtTargetName = targetName;
		builtTargetWidth = sceneSizeWidth;
		mScanning = false;
	}

	void Update()
	{
		if (!mScanning || mReported == frameQuality)
			return;
		mReported = frameQuality;
		foreach (IUserDefinedTargetEventHandler handler in mHandlers)
			handler.OnFrameQualityChanged(frameQuality);
	}
}

public class ImageTargetBehaviour : MonoBehaviour
{
	public Vector2 size = new Vector2(1f, 1f);

	public Vector2 GetSize() { return size; }
}

public class TargetFinder
{
	public enum InitState { }
	public enum UpdateState { }
	public struct TargetSearchResult { }
}
