namespace Syritia.UIFramework
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// A window of the UI framework, an editor or a control bar, with its control and the window context
    /// that decides which commands it offers.
    /// </summary>
    public interface IFrameworkWindow : ISyritiaServiceProvider
    {
        /// <summary>Gets the system name of the window.</summary>
        string SystemName { get; }

        /// <summary>Gets the control that the window shows.</summary>
        object Control { get; }

        /// <summary>Gets the window context of the commands.</summary>
        string WindowContext { get; }

        /// <summary>Gets whether the window is shown.</summary>
        bool IsVisible { get; }

        /// <summary>Gets whether the window has the focus.</summary>
        bool IsActive { get; }

        /// <summary>Raised when the window got or lost the focus.</summary>
        event EventHandler IsActiveChanged;

        /// <summary>Raised when the window was shown or hidden.</summary>
        event EventHandler IsVisibleChanged;

        /// <summary>Shows the window and gives it the focus.</summary>
        void Activate();
    }
}
