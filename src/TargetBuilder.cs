using UnityEngine;

/// <summary>
/// The target-building logic: scans with the UserDefinedTargetBuildingBehaviour, hands each
/// reported frame quality to UDTSetUpTarget and draws the scan interface with the last one.
/// </summary>
public class TargetBuilder : MonoBehaviour, IUserDefinedTargetEventHandler {

	[SerializeField] private UserDefinedTargetBuildingBehaviour _targetBuildingBehaviour;
	[SerializeField] private UDTSetUpTarget _setUpTarget;
	[SerializeField] private AD_ScanModeUILogic _scanModeUI;

	private ImageTargetBuilder.FrameQuality _frameQuality = ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE;

	void Start() {
		_targetBuildingBehaviour.RegisterEventHandler(this);
		_targetBuildingBehaviour.StartScanning();
	}

	public void OnFrameQualityChanged(ImageTargetBuilder.FrameQuality frameQuality) {
		_frameQuality = frameQuality;
		_setUpTarget.UpdateFrameQuality(frameQuality);
	}

	void Update() {
		_scanModeUI.DrawUI(_frameQuality);
	}
}
