namespace Syritia.UIFramework
{
    /// <summary>
    /// How a command shows in the menus, toolbars and context menus. Some names are kept as aliases of the
    /// names that the menus of the WPF framework use.
    /// </summary>
    public enum CommandType
    {
        /// <summary>A plain command: a menu item or toolbar button.</summary>
        Normal = 0,

        /// <summary>A command that toggles a state.</summary>
        Toggle = 1,

        /// <summary>A command whose toolbar button drops down its sub commands.</summary>
        DropDown = 2,

        /// <summary>A collection command with sub commands.</summary>
        Collection = 3,

        /// <summary>A command whose display name, image and tool tip change at run time (a <see cref="DynamicUICommand"/>).</summary>
        Dynamic = 4,

        /// <summary>A sub command that menu buttons do not show.</summary>
        Hidden = 5,

        /// <summary>A separator.</summary>
        Separator = 6,

        /// <summary>A sub command that shows as a text.</summary>
        Label = 7,

        /// <summary>A sub command that shows as a button.</summary>
        Button = 8,

        /// <summary>A context menu command that does not open a modal dialog.</summary>
        Modeless = 9,

        /// <summary>A context menu command named from the common resources.</summary>
        Resource = 10,

        /// <summary>A context menu item replaced by the sub commands of its collection.</summary>
        CollectionProxy = 11,

        /// <summary>A context menu item whose sub menu holds the sub commands of its collection.</summary>
        CollectionParent = 12,

        /// <summary>A menu item replaced by the sub commands of its collection.</summary>
        CollectionItemCommand = 13,

        /// <summary>The menu name of <see cref="Normal"/>.</summary>
        DelegateCommand = Normal,

        /// <summary>The menu name of <see cref="Collection"/>.</summary>
        CollectionCommand = Collection,

        /// <summary>The menu name of <see cref="Dynamic"/>.</summary>
        UICommand = Dynamic
    }
}
