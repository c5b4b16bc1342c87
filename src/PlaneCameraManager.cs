/*
 * Aims the camera at a target transform every LateUpdate, either easing toward it or snapping.
 * Reset points the target back to defaultPosition and straightens the drag pivot. DragView
 * switches the target to dragViewTransform and spins its pivot about the vertical axis.
 */
using UnityEngine;

public class PlaneCameraManager : MonoBehaviour {

    public Transform target;
    public Transform dragViewTransform;
    public Transform dragViewPivot;

    private Transform _myTransform;
    public Transform defaultPosition;
    public float damping = 6.0f;
    public bool smooth = true;
    public string property = string.Empty;
    public float sentitivity = 0.3f;

    public void Reset(bool immediate = false) {
        this.target = this.defaultPosition;
        this.dragViewPivot.localRotation = Quaternion.identity;
        if(immediate) {
            // An immediate reset snaps the view at once instead of easing over later frames.
            this._myTransform.LookAt(this.target);
        }
    }

    public void LookAt(Transform newTarget) {
        this.target = newTarget;
    }

    void Awake() {
        this._myTransform = this.transform;
        this.Reset(true);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	 void LookAtUpdate() {
        if(this.target) {
            if(smooth)
            {
                // Look at and dampen the rotation
                Quaternion rotation = Quaternion.LookRotation(target.position - this._myTransform.position);
                // Moves a fraction of the way each frame, e.g. damping 6 at 60 fps covers about a
                // tenth of the remaining angle.
                this._myTransform.rotation = Quaternion.Slerp(this._myTransform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                // Just lookat
                this._myTransform.rotation = Quaternion.FromToRotation(Vector3.forward, (target.position - _myTransform.position).normalized);
            }
        }
    }

    public void DragView(Vector2 delta) {
        this.target = this.dragViewTransform;
        // Drag is scaled by screen width, e.g. 100 px on a 1000 px screen at 0.3 gives 0.03
        // degrees; the clamp keeps each step under 180.
        float size = Mathf.Clamp(delta.x/Screen.width * this.sentitivity, -179.0f, 179.0f);
        this.dragViewPivot.eulerAngles += new Vector3(0.0f, size, 0.0f);
    }

    void LateUpdate() {
        LookAtUpdate();
    }
}
