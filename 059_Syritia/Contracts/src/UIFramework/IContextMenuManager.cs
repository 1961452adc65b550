namespace Syritia.UIFramework
{
    /// <summary>
    /// Makes the context menus that the configuration lists (section "Syritia.UIFramework.ContextMenus").
    /// </summary>
    public interface IContextMenuManager
    {
        /// <summary>Gets an empty context menu.</summary>
        IContextMenu GetContextMenu();

        /// <summary>Gets the configured context menu of that system name; an unknown name gives an empty menu.</summary>
        IContextMenu GetContextMenu(string systemName);

        /// <summary>Gets the configured context menu with a tag for the command parameter.</summary>
        IContextMenu GetContextMenu(string systemName, object tag);
    }
}
