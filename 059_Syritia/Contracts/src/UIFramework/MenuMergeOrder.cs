namespace Syritia.UIFramework
{
    /// <summary>
    /// The merge orders of the standard menus, for menu items that give none. The names are the command
    /// names or the display names of the items, with "_" for ".".
    /// </summary>
    public enum MenuMergeOrder
    {
        File = 1000,
        Edit = 2000,
        View = 3000,
        Tools = 7000,
        Window = 8000,
        Help = 9000
    }
}
