namespace Syritia.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// The items of a menu or a sub menu.
    /// </summary>
    public class MenuItemConfigurationCollection : List<MenuItemConfiguration>
    {
    }
}
