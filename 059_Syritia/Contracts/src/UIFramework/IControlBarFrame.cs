namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    /// <summary>
    /// The frame of a control bar (a tool window of the workspace); it is the site of its control.
    /// </summary>
    public interface IControlBarFrame : IFrameworkWindow, IServiceContainer, ISite, IDisposable
    {
        /// <summary>Gets the caption.</summary>
        string Caption { get; }

        /// <summary>Gets the configuration that the control bar was made from.</summary>
        ControlBarConfiguration ControlBarConfiguration { get; }

        /// <summary>Gets or sets whether the control bar is shown.</summary>
        new bool IsVisible { get; set; }
    }
}
