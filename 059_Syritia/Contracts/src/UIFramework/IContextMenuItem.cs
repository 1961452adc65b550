namespace Syritia.UIFramework
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// An item of a context menu.
    /// </summary>
    public interface IContextMenuItem
    {
        /// <summary>Gets the command of the item.</summary>
        CommandInfo CommandInfo { get; }

        /// <summary>Gets the system name of the command ("-" for a separator).</summary>
        string CommandName { get; }

        /// <summary>Gets or sets the display name.</summary>
        string DisplayName { get; set; }

        /// <summary>Gets or sets the URI of the image.</summary>
        string ImageUri { get; set; }

        /// <summary>Gets or sets the state of the command.</summary>
        CommandStates Status { get; set; }

        /// <summary>Gets the sub items.</summary>
        IContextMenuItemCollection SubItems { get; }

        /// <summary>Gets whether the item has sub items.</summary>
        bool HasSubItems { get; }

        /// <summary>Gets or sets the parameter of the command.</summary>
        object Tag { get; set; }

        /// <summary>Raised when the item was clicked.</summary>
        event EventHandler Click;
    }
}
