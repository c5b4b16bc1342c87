/*
 * On enable, anchors the widget's bottom at maxBottomOffset scaled by UIScaler.ratio, e.g. 50 ×
 * 1.5 gives 75.
 */
using UnityEngine;

public class MenuScaleFixer : MonoBehaviour {

    public float maxBottomOffset = 50.0f;

	// Use this for initialization
	void Start () {
	  
	}

    void OnEnable() {
        this.GetComponent<UIWidget>().bottomAnchor.Set(0.0f, this.maxBottomOffset * UIScaler.ratio);
    }

}
