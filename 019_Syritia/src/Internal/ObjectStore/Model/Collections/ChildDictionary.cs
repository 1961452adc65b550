namespace Syritia.Internal.ObjectStore.Model.Collections
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// The children of a composite in their order; a child is also found by its name, which is
	/// unique among its siblings. A slot may hold null while the children are being loaded.
	/// </summary>
	[Serializable]
	public class ChildDictionary : List<AutomationObject>, IList<IObject>
	{
		public ChildDictionary()
		{
		}

		public ChildDictionary(int capacity)
			: base(capacity)
		{
		}

		public ChildDictionary(IEnumerable<AutomationObject> children)
			: base(children)
		{
		}

		/// <summary>
		/// The child with the name, or null. Setting replaces the child of that name in its place,
		/// or appends the object when there is none.
		/// </summary>
		public AutomationObject this[string name]
		{
			get
			{
				int index = IndexOf(name);
				return index < 0 ? null : this[index];
			}
			set
			{
				int index = IndexOf(name);
				if (index < 0)
					Add(value);
				else
					this[index] = value;
			}
		}

		public int IndexOf(string name)
		{
			return FindIndex(child => child != null && child.Name == name);
		}

		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		public ChildDictionary OnlyPersistable()
		{
			ChildDictionary result = new ChildDictionary(this.Count);
			foreach (AutomationObject child in this)
				if (child != null && !child.IsTransient)
					result.Add(child);
			return result;
		}

		#region IList<IObject>

		IObject IList<IObject>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (AutomationObject)value; }
		}

		bool ICollection<IObject>.IsReadOnly
		{
			get { return false; }
		}

		int IList<IObject>.IndexOf(IObject item)
		{
			return IndexOf(item as AutomationObject);
		}

		void IList<IObject>.Insert(int index, IObject item)
		{
			Insert(index, (AutomationObject)item);
		}

		void ICollection<IObject>.Add(IObject item)
		{
			Add((AutomationObject)item);
		}

		bool ICollection<IObject>.Contains(IObject item)
		{
			return Contains(item as AutomationObject);
		}

		void ICollection<IObject>.CopyTo(IObject[] array, int arrayIndex)
		{
			foreach (AutomationObject child in this)
				array[arrayIndex++] = child;
		}

		bool ICollection<IObject>.Remove(IObject item)
		{
			return Remove(item as AutomationObject);
		}

		IEnumerator<IObject> IEnumerable<IObject>.GetEnumerator()
		{
			foreach (AutomationObject child in this)
				yield return child;
		}

		#endregion
	}

	/// <summary>
	/// All descendants of a composite that are of the type T, parents before their children.
	/// </summary>
	internal sealed class RecursiveCollection<T> : IEnumerable<T>
	{
		private readonly AutomationComposite root;
		private readonly bool inherited;

		public RecursiveCollection(AutomationComposite root)
			: this(root, false)
		{
		}

		public RecursiveCollection(AutomationComposite root, bool inherited)
		{
			if (root == null)
				throw new ArgumentNullException("root");
			this.root = root;
			this.inherited = inherited;
		}

		public IEnumerator<T> GetEnumerator()
		{
			Stack<IEnumerator<AutomationObject>> stack = new Stack<IEnumerator<AutomationObject>>();
			stack.Push(Children(root).GetEnumerator());
			while (stack.Count > 0)
			{
				IEnumerator<AutomationObject> current = stack.Peek();
				if (!current.MoveNext())
				{
					stack.Pop();
					continue;
				}
				AutomationObject child = current.Current;
				if (child == null)
					continue;
				if (child is T)
					yield return (T)(object)child;
				AutomationComposite composite = child as AutomationComposite;
				if (composite != null)
					stack.Push(Children(composite).GetEnumerator());
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private IEnumerable<AutomationObject> Children(AutomationComposite composite)
		{
			// A copy, so that the walk is not disturbed by changes of the children.
			return new List<AutomationObject>(inherited ? composite.GetChildren<AutomationObject>(true) : composite.GetChildren<AutomationObject>());
		}
	}

	/// <summary>
	/// Walks the objects of all collections of an object pool.
	/// </summary>
	internal sealed class ObjectPoolEnumerator : IEnumerator<AutomationObject>
	{
		private readonly IEnumerator<AutomationObject> inner;

		public ObjectPoolEnumerator(ContainerObjectCollection[] entries)
		{
			List<AutomationObject> all = new List<AutomationObject>();
			foreach (ContainerObjectCollection entry in entries)
				all.AddRange(entry);
			inner = all.GetEnumerator();
		}

		public AutomationObject Current
		{
			get { return inner.Current; }
		}

		object IEnumerator.Current
		{
			get { return inner.Current; }
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}

		public void Dispose()
		{
			inner.Dispose();
		}
	}
}
