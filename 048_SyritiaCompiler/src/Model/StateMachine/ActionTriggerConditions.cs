/*
 * Flag values for when an action triggers; OnChange equals OnEntry | OnExit (3), and Always equals
 * WhileActive | WhileInactive (12).
 */
namespace Syritia.Compiler.Model.StateMachine {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Flags]
    public enum ActionTriggerConditions
    {
        None = 0,
        OnEntry = 1,
        OnExit = 2,
        WhileActive = 4,
        WhileInactive = 8,
        OnChange = 3,
        Always = 12,
    }
}
