// Stand-in for the PlayMaker state-machine plug-in: the base of the game's state actions. PlayMaker
// calls OnEnter when the action's state is entered and OnExit when it is left; Finish marks the
// action done for that state.
using System;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public bool Finished { get; private set; }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public void Finish()
        {
            Finished = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public readonly string category;

        public ActionCategoryAttribute(string category)
        {
            this.category = category;
        }
    }
}
