/*
 * Component with no behaviour beyond an empty Start method.
 */
using UnityEngine;

public class PlaneCameraTarget : MonoBehaviour {


	void Start () {
	
	}
}
