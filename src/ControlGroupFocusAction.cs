/*
 * PlayMaker state action that focuses a control group on entry, first discarding a different
 * focused group if asked, optionally restores its default control, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("PelriLor")]
public class ControlGroupFocusAction : FsmStateAction
{
	public ControlGroup group;
	public bool discardPreviousFocus;
	public bool setDefaultControl;
	
	public override void OnEnter ()
	{
		if(this.discardPreviousFocus && ControlGroup.focused != null && ControlGroup.focused != this.group) {
			ControlGroup.focused.Discard();
		}

		group.Focus();
		if(setDefaultControl) {
			group.SetDefaultControl();
		}
		Finish();
	}
}
