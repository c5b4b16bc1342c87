/*
 * PlayMaker action that blocks input while its state is active: entering blocks ControlManager and
 * flags the scene's PlaneSelectController, and exiting releases both.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("PelriLor")]
public class PlaneSelectBlockInput : FsmStateAction
{
    public override void OnEnter() {
        PlaneSelectController controller = GameObject.FindObjectOfType<PlaneSelectController>();
        ControlManager.BlockInput();
        // The controller is optional; ControlManager is blocked either way.
        if(controller != null) {
            GameObject.FindObjectOfType<PlaneSelectController>().blockInput = true;
        }
        this.Finish();
    }

    public override void OnExit() {
        ControlManager.ReleaseInput();
        PlaneSelectController controller = GameObject.FindObjectOfType<PlaneSelectController>();
        if(controller != null) {
            GameObject.FindObjectOfType<PlaneSelectController>().blockInput = false;
        }
    }
}
