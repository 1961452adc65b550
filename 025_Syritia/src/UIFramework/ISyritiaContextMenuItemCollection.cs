using System.Collections.Generic;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a typed collection of ISyritiaContextMenuItem.
	/// </summary>
	public interface ISyritiaContextMenuItemCollection : IEnumerable<ISyritiaContextMenuItem> {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets the number of elements which are contained in the collection.
		/// </summary>
		int Count { get; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item.</param>
		/// <value>
		/// The element at the zero-based index.
		/// </value>
		ISyritiaContextMenuItem this[int index] { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Adds an item to the <see cref="Syritia.UIFramework.ISyritiaContextMenuItemCollection"/>.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Syritia.UIFramework.ISyritiaContextMenuItem"/> to add to the <see cref="Syritia.UIFramework.ISyritiaContextMenuItemCollection"/>.
		/// </param>
		/// <returns>
		/// The index at which the <see cref="Syritia.UIFramework.ISyritiaContextMenuItem"/> was
		/// added to the <see cref="Syritia.UIFramework.ISyritiaContextMenuItemCollection"/> or -1,
		/// if the <see cref="Syritia.UIFramework.ISyritiaContextMenuItem"/> has not been added.
		/// </returns>
		int Add(ISyritiaContextMenuItem value);
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The method inserts an item into the collection at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which value should be inserted.
		/// </param>
		/// <param name="value">
		/// The <see cref="Syritia.UIFramework.ISyritiaContextMenuItem"/> to add to the <see cref="Syritia.UIFramework.ISyritiaContextMenuItemCollection"/>.
		/// </param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// index is less than zero.-or-index is greater than the number of items in the
		/// collection.
		/// </exception>
		void Insert(int index, ISyritiaContextMenuItem value);

		/// <summary>
		/// Removes the given item from the collection.
		/// </summary>
		void Remove(ISyritiaContextMenuItem value);
		//--------------------------------------------------------------------------------
	}
}
