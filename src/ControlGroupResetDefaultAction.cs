/*
 * PlayMaker action that restores a control group's default control and finishes immediately.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("PelriLor")]
public class ControlGroupResetDefaultAction : FsmStateAction
{
	public ControlGroup group;
	
	public override void OnEnter ()
	{
		group.SetDefaultControl();
		Finish();
	}
}
