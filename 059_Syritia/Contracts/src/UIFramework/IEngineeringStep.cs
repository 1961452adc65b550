namespace Syritia.UIFramework
{
    using System;

    /// <summary>
    /// A step of the engineering work flow, with the workspace that it shows.
    /// </summary>
    public interface IEngineeringStep
    {
        string SystemName { get; }

        string AutomationId { get; }

        string DisplayName { get; }

        string ToolTipText { get; }

        string ImageUri { get; set; }

        bool Enabled { get; set; }

        /// <summary>Gets the system name of the workspace that the step activates.</summary>
        string DefaultWorkSystemName { get; }

        event EventHandler EnabledChanged;

        event EventHandler ImageUriChanged;
    }
}
