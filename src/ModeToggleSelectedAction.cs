/*
 * PlayMaker action that sets a UIModeToggle's selected state from the configured flag, then
 * finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("PelriLor")]
public class ModeToggleSelectedAction : FsmStateAction
{
	public UIModeToggle toggle;
	public bool selected;
	
	public override void OnEnter ()
	{
		this.toggle.setSelected(this.selected);
		Finish();
	}
}
