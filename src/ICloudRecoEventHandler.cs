using UnityEngine;

/// <summary>
/// Handler interface for cloud recognition events raised by the target finder.
/// </summary>
public interface ICloudRecoEventHandler {
	
	/// <summary>
	/// Called when target finder has been initialized.
	/// </summary>
	void OnInitialized();

	/// <summary>
	/// Called when target finder has failed initialization or deinitializaiton.
	/// </summary>
	/// <param name="initError">Initialize error.</param>
	void OnInitError(TargetFinder.InitState initError);

	/// <summary>
	/// Called when target finder has encountered an update error.
	/// </summary>
	/// <param name="updateError">Update error.</param>
	void OnUpdateError(TargetFinder.UpdateState updateError);

	/// <summary>
	/// Called when target finder state has changed.
	/// </summary>
	/// <param name="scanning">If set to <c>true</c> scanning.</param>
	void OnStateChanged(bool scanning);
	
	/// <summary>
	/// Raises the new search result event.
	/// </summary>
	/// <param name="targetSearchResult">Target search result.</param>
	void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
}
