namespace Syritia.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// The items of a context menu definition or of a sub menu.
    /// </summary>
    public class ContextMenuItemCollectionConfiguration : List<ContextMenuItemConfiguration>
    {
    }
}
