namespace Syritia.UIFramework
{
    /// <summary>
    /// A context menu: its items are made from commands and shown at a position of a control.
    /// </summary>
    public interface IContextMenu
    {
        /// <summary>Gets the system name of the configured context menu.</summary>
        string SystemName { get; }

        /// <summary>Gets the condition under which the menu is shown.</summary>
        string Condition { get; }

        /// <summary>Gets the items.</summary>
        IContextMenuItemCollection Items { get; }

        /// <summary>Creates an item without a command.</summary>
        IContextMenuItem CreateMenuItem();

        /// <summary>Creates an item without a command, with a tag for the command parameter.</summary>
        IContextMenuItem CreateMenuItem(object tag);

        /// <summary>Creates the item of a command ("-" for a separator).</summary>
        IContextMenuItem CreateMenuItem(string commandName);

        /// <summary>Creates the item of a command with a tag for the command parameter.</summary>
        IContextMenuItem CreateMenuItem(string commandName, object tag);

        /// <summary>Shows the menu at a position relative to the parent control (a WPF or Windows Forms one).</summary>
        void Show(object parent, double positionX, double positionY);
    }
}
