using System;
using System.Globalization;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.Compiler.Model
{
	/// <summary>
	/// Represents a collection of framework nodes.
	/// </summary>
	/// <typeparam name="T">A class derived from CompilerProjectNode.</typeparam>
	[Serializable]
	public class CompilerProjectNodeCollection<T> : IList<T>
		where T : CompilerProjectNode
	{
		[NonSerialized]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly int Version = CompilerProjectNode.Version;

		private CompilerProjectNodeCollection<T>.InternalCompilerProjectNodeCollection<T> internalCollection;

		/// <summary>
		/// Initializes a new instance of the class using the specified framework node as a parent.
		/// </summary>
		/// <param name="parent">The framework node that is used as a parent.</param>
		public CompilerProjectNodeCollection(CompilerProjectNode parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			// The inner collection does the parent bookkeeping; this wrapper only forwards to it.
			internalCollection =
				new CompilerProjectNodeCollection<T>.InternalCompilerProjectNodeCollection<T>(parent);
		}

		/// <summary>
		/// Initializes a new instance of <see cref=" CompilerProjectNodeCollection&lt;T&gt;" /> using null as a parent.
		/// </summary>
		protected CompilerProjectNodeCollection()
		{
			internalCollection =
				new CompilerProjectNodeCollection<T>.InternalCompilerProjectNodeCollection<T>(null);
		}

		/// <summary>
		/// Gets the parent of this collection.
		/// </summary>
		public CompilerProjectNode Parent
		{
			get { return internalCollection.Parent; }
			protected internal set { internalCollection.Parent = value; }
		}

		/// <summary>
		/// Gets the element with the specified name.
		/// </summary>
		/// <param name="name">The name of the element to get.</param>
		/// <returns>
		/// The element with name <paramref name="name" /> or <c>null</c> element if there is no such element.
		/// </returns>
		public virtual T this[string name]
		{
			get
			{
				// Lookup is case-insensitive and returns the first match; an empty or null name
				// returns null.
				T result = null;
				if (!string.IsNullOrEmpty(name))
				{
					foreach (var item in internalCollection)
					{
						if (name.Equals(item.Name, StringComparison.OrdinalIgnoreCase))
						{
							result = item;
							break;
						}
					}
				}
				return result;
			}
			set
			{
				if (name == null)
					throw new ArgumentNullException("name");
				int index = -1;
				for (int i = 0; i < internalCollection.Count; i++)
				{
					var node = internalCollection[i];
					if (name.Equals(node.Name, StringComparison.OrdinalIgnoreCase))
					{
						index = i;
						break;
					}
				}
				// Replacing an existing match goes through SetItem with its ownership checks; a
				// new name is appended through InsertItem, which makes the same checks.
				if (index != -1)
					internalCollection[index] = value;
				else
					internalCollection.Add(value);
			}
		}

		/// <summary>
		/// Gets or sets the element at the specified zero-based index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <returns>
		/// The element at the specified index.
		/// </returns>
		public virtual T this[int index]
		{
			get { return internalCollection[index]; }
			set { internalCollection[index] = value; }
		}

		/// <summary>
		/// Adds a range of elements at the end of the collection.
		/// </summary>
		/// <param name="items">The items to add.</param>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="items"/> is null.</exception>
		public virtual void AddRange(IEnumerable<T> items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			foreach (T item in items)
			{
				Add(item);
			}
		}

		/// <summary>
		/// Adds an element at the end of the collection.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <exception cref="T:System.ArgumentNullException">
		///	<paramref name="item"/> is null.
		/// </exception>
		public virtual void Add(T item)
		{
			internalCollection.Add(item);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public virtual void Clear()
		{
			internalCollection.Clear();
		}

		/// <summary>
		/// Determines whether an element is in the collection.
		/// </summary>
		/// <param name="item">The element to check for an existance.</param>
		/// <returns>
		/// True if the element is contained within the collection; otherwise, false.
		/// </returns>
		public bool Contains(T item)
		{
			return internalCollection.Contains(item);
		}

		/// <summary>
		/// Copies the elements of the collection to an array.
		/// </summary>
		/// <param name="array">The array that is the destination for the copied items.</param>
		/// <param name="arrayIndex">The zero-based index of array at which copying begins.</param>
		public virtual void CopyTo(T[] array, int arrayIndex)
		{
			internalCollection.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of elements contained within the collection.
		/// </summary>
		public int Count
		{
			get { return internalCollection.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return ((ICollection<T>) internalCollection).IsReadOnly; }
		}

		/// <summary>
		/// Removes the first occurrence of a specific item from the collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <returns>True if item was removed; otherwise, false if the item could not be located.</returns>
		public virtual bool Remove(T item)
		{
			return internalCollection.Remove(item);
		}

		/// <summary>
		/// Determines the zero-based index of an element in the collection.
		/// </summary>
		/// <param name="item">The element to locate in the collection.</param>
		/// <returns>The index of the element if found; otherwise, -1.</returns>
		public virtual int IndexOf(T item)
		{
			return internalCollection.IndexOf(item);
		}

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="item">The element to insert into the collection.</param>
		/// <param name="index">Index to insert the element.</param>
		/// <exception cref="T:System.ArgumentNullException">
		///	item is null.
		/// </exception>
		public virtual void Insert(int index, T item)
		{
			internalCollection.Insert(index, item);
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///		index is less than zero. -or-index is greater than or equal to <see cref = " Count " />.
		/// </exception>
		public virtual void RemoveAt(int index)
		{
			internalCollection.RemoveAt(index);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An IEnumerator for the entire collection.</returns>
		public virtual IEnumerator<T> GetEnumerator()
		{
			return internalCollection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns a string that represents the current collection.
		/// </summary>
		/// <returns>A String that represents the current object.</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Count = {0}", this.Count);
		}

		/// <summary>
		/// Represents a collection of nodes that keeps the parent of its items up to date.
		/// </summary>
		/// <typeparam name="TInternal">A class derived from CompilerProjectNode.</typeparam>
		[Serializable]
		internal class InternalCompilerProjectNodeCollection<TInternal> : Collection<TInternal>
			where TInternal : CompilerProjectNode
		{
			[NonSerialized]
			private CompilerProjectNode parent;

			/// <summary>
			/// Initializes a new instance of the class using the specified framework node as a parent.
			/// </summary>
			/// <param name="parent">The framework node that is used as a parent.</param>
			public InternalCompilerProjectNodeCollection(CompilerProjectNode parent)
			{
				this.parent = parent;
			}

			/// <summary>
			/// Gets or sets the parent of this collection.
			/// </summary>
			public CompilerProjectNode Parent
			{
				get { return parent; }
				protected internal set { parent = value; }
			}

			/// <summary>
			/// The checks that InsertItem and SetItem make before they take a node.
			/// </summary>
			private void VerifyNewItem(TInternal item)
			{
				if (item == null)
					throw new ArgumentNullException("item");
				// Verify that the node doesn't already have another parent.
				if (item.Parent != null && item.Parent != parent)
					throw new ArgumentException(
						"The node cannot be added to the collection because another node or collection owns this node.");

				if (parent == item)
					throw new ArgumentException(
						"The parent cannot be set because a circular reference would result.");
			}

			/// <summary>
			/// Inserts an element into the collection at the specified index.
			/// </summary>
			/// <param name="item"> The element to insert. </param>
			/// <param name="index"> The zero-based index at which item should be inserted.</param>
			protected override void InsertItem(int index, TInternal item)
			{
				VerifyNewItem(item);
				// An item already in the collection is not inserted a second time, but its parent
				// is still reassigned.
				if (!Contains(item))
					base.InsertItem(index, item);
				item.Parent = parent;
			}

			/// <summary>
			/// Removes all elements from the collection.
			/// </summary>
			protected override void ClearItems()
			{
				CompilerProjectNode node;
				var enumerator = GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						node = enumerator.Current;
						// Parents are detached before the base list is cleared, while the items
						// can still be enumerated.
						node.Parent = null;
					}
				}
				finally
				{
					if (enumerator != null)
						enumerator.Dispose();
				}
				base.ClearItems();
			}

			/// <summary>
			/// Removes the element at the specified index of the collection.
			/// </summary>
			/// <param name="index"> The zero-based index of the element to remove.</param>
			protected override void RemoveItem(int index)
			{
				TInternal node = base[index];
				base.RemoveItem(index);
				// Reading the node first keeps a reference so its parent can be cleared after it
				// leaves the list.
				node.Parent = null;
			}

			/// <summary>
			/// Replaces the element at the specified index.
			/// </summary>
			/// <param name="index"> The zero-based index of the element to replace.</param>
			/// <param name="item"> The new value for the element at the specified index.</param>
			protected override void SetItem(int index, TInternal item)
			{
				VerifyNewItem(item);

				// Guards the read of the old item when the index equals Count; out-of-range
				// indexes are still rejected by base.SetItem.
				if (index < Count)
				{
					// Save the old item at the current index.
					TInternal oldItem = base[index];
					// The old item is detached before the new one is stored, so if the same node
					// is set again at its own index it still ends with the right parent.
					if(oldItem != null)
						oldItem.Parent = null;
				}

				base.SetItem(index, item);
				item.Parent = parent;
			}
		}
	}
}
