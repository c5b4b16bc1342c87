/*
 * Each frame, copies the rotation of the camera found for the "Default" layer onto this object so
 * it faces the view. The camera is looked up once in Start.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
    private Camera targetCamera;

    [HideInInspector]
    public Transform cachedTransform;

    [HideInInspector]
    private Transform targetTransform;

    private static readonly string mainCameraLayer = "Default";

    private void Awake() {
        cachedTransform = transform;
    }

    private void Start() {
        targetCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer(mainCameraLayer));

        if (targetCamera == null) {
            Debug.LogWarning("Could not find camera on layer " + mainCameraLayer + " for billboard");
        } else {
            targetTransform = targetCamera.transform;
        }
    }

    /// <summary>
    /// LateUpdate runs after Update, so the rotation matches where the camera ended up this frame.
    /// </summary>
    private void LateUpdate() {
        // With no camera found, the object keeps its last rotation.
        if (targetCamera != null) {
            cachedTransform.forward = -targetCamera.transform.forward;
            cachedTransform.rotation = targetCamera.transform.rotation;
        }
    }
}
