namespace Syritia.UIFramework
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A workspace: a layout of the main window with its control bars and, if it has one, the editor area.
    /// </summary>
    public interface IWorkspace
    {
        string SystemName { get; }

        string DisplayName { get; }

        string ToolTipText { get; }

        string SmallImageUri { get; set; }

        string LargeImageUri { get; set; }

        /// <summary>Gets whether the workspace shows the editor area.</summary>
        bool HasMdiArea { get; }

        /// <summary>Gets or sets whether the workspace can be chosen.</summary>
        bool Enabled { get; set; }

        /// <summary>Gets whether the workspace is shown first.</summary>
        bool Default { get; }

        /// <summary>Gets the system names of the control bars of the workspace.</summary>
        IEnumerable<string> ControlBarSystemNames { get; }

        event EventHandler EnabledChanged;

        event EventHandler SmallImageUriChanged;

        event EventHandler LargeImageUriChanged;
    }
}
