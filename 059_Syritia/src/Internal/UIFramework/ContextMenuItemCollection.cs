/*
 * Stores context menu items in the untyped list inherited from CollectionBase and exposes that
 * list through IContextMenuItem-typed indexer, add, insert and remove members. The typed
 * enumerator walks the same list and casts each entry as it is reached.
 */
using System.Collections.Generic;
using System.Collections;
using Syritia.UIFramework;
using Syritia.Components;

namespace Syritia.Internal.UIFramework
{
    internal class ContextMenuItemCollection : System.Collections.CollectionBase, IContextMenuItemCollection
    {
        #region Ctor

        public ContextMenuItemCollection()
        {

        }

        #endregion

        #region IContextMenuItemCollection Members

        /// <summary>
        /// The getter casts the base list entry back to IContextMenuItem, so an entry of another
        /// type put in through the untyped IList would fail here with InvalidCastException.
        /// </summary>
        public IContextMenuItem this[int index]
        {
            get
            {
                return (IContextMenuItem)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Returns the index the base list gave the new entry, which is its position at the end.
        /// </summary>
        public int Add(IContextMenuItem value)
        {
            return this.List.Add(value);
        }

        public void Insert(int index, IContextMenuItem value)
        {
            this.List.Insert(index, value);
        }

        public void Remove(IContextMenuItem value)
        {
            this.List.Remove(value);
        }

        #endregion


        #region IEnumerable<IContextMenuItem> Members

        /// <summary>
        /// Implemented explicitly, so CollectionBase's non-generic GetEnumerator stays the public
        /// one. This iterator is lazy, and the cast happens per item as the caller advances.
        /// </summary>
        IEnumerator<IContextMenuItem> IEnumerable<IContextMenuItem>.GetEnumerator()
        {
            foreach(IContextMenuItem item in List)
                yield return item;
        }


        #endregion
    }
}
