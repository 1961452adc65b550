namespace Syritia.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// The items of a context menu or of a sub menu.
    /// </summary>
    public interface IContextMenuItemCollection : IEnumerable<IContextMenuItem>
    {
        IContextMenuItem this[int index] { get; set; }

        int Count { get; }

        int Add(IContextMenuItem value);

        void Insert(int index, IContextMenuItem value);

        void Remove(IContextMenuItem value);
    }
}
