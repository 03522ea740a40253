/*
 * Holds inspector settings only: a tracking mode choice and two scene scale values that default to
 * 1.
 */
using UnityEngine;

public class PointCloudExperienceSettings : MonoBehaviour {

    public enum PCMode{
        SLAM,
        ImageTarget
    }

    public PCMode mode;

    public float sceneScale = 1f;
    public float iPadSceneScale = 1f;

    void Awake(){
    }

    void OnDestroy(){
    }
}
