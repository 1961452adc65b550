namespace Syritia.Components
{
    using System;

    /// <summary>
    /// The state of a command as menus, toolbars and context menus show it. The user interfaces test
    /// the <see cref="Enabled"/> bit (the context menus as <see cref="Available"/>) and the
    /// <see cref="Checked"/> bit, so a command that returns Enabled is enabled in all of them.
    /// </summary>
    [Flags]
    public enum CommandStates
    {
        /// <summary>Neither enabled nor checked.</summary>
        None = 0,

        /// <summary>The state is not known; the command is not enabled.</summary>
        Unknown = None,

        /// <summary>The command can be executed.</summary>
        Enabled = 0x01,

        /// <summary>The command is shown checked.</summary>
        Checked = 0x02,

        /// <summary>A toggle command in its on state; shown checked.</summary>
        Toggle = Checked,

        /// <summary>The command is shown and can be executed.</summary>
        Visible = Enabled,

        /// <summary>The command is shown and can be executed.</summary>
        Available = Visible,

        /// <summary>The default state of a command: shown and executable.</summary>
        Default = Available,

        /// <summary>The command is shown but cannot be executed.</summary>
        Disabled = 0x08,

        /// <summary>The command is hidden.</summary>
        Invisible = 0x10,
    }
}
