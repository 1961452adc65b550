/*
 * Keeps a filtered, optionally sorted view of one named composition of a parent
 * AutomationComposite. It holds only children of type T that the filter accepts, which by default
 * means names carrying the list's prefix, and keys them by name with that prefix removed. Edits
 * are checked against multiplicity bounds and the parent's own Can* rules, then forwarded to the
 * parent. While bound, the list listens to the parent's ListChanged event and context_ListChanged
 * mirrors those changes, so edit methods skip their own item updates. While unbound, they update
 * the items directly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Represents a collection of dependent objects.
	/// </summary>
	/// <typeparam name="T">The type of the dependents.</typeparam>
	public sealed class CompositionList<T> : DomainObjectList<string, T> where T : class, IDomainObject
	{
        /// <summary>
        /// Being static in a generic class, one lock is shared by every CompositionList of the same
        /// T, so their UpdateList rebuilds never run at the same time.
        /// </summary>
        private static readonly object lockObj = new object();

        private class DefaultFilter : IFilter
		{
			private readonly Type childType;
			private readonly string prefix;

			public DefaultFilter(Type childType, string prefix)
			{
				this.childType = childType;
				this.prefix = prefix;
			}

			public bool Match(object item)
			{
				// Ordinal prefix test: with prefix "Parts#", a child named "Parts#Axis" matches,
				// while "Tools#Axis" or an object of another type does not.
				return childType.IsInstanceOfType(item) && ((IDomainObject)item).Name.StartsWith(prefix, StringComparison.Ordinal);
			}
		}

		private class DefaultNaming : INaming
		{
			private readonly string prefix;

			public DefaultNaming(string name)
			{
				prefix = name + "#";
			}

			public string Complete(string appendix)
			{
				return prefix + appendix;
			}

			public string Extract(string name)
			{
				if (name != null)
				{
					// Only the first '#' counts: "Parts#Axis" gives "Axis" and "a#b#c" gives
					// "b#c", while a name without '#' or ending in '#' (e.g. "Parts#") comes back
					// unchanged.
					int length = name.IndexOf('#');
					if (length >= 0 && length < name.Length - 1)
						return name.Substring(length + 1);
				}
				return name;
			}
		}

		/// <summary>
		/// Stays null when the property has no CompositionAttribute, in which case the multiplicity
		/// properties fall back to the base values.
		/// </summary>
		private CompositionAttribute composition;
		private AutomationComposite context;
		private IListAssistant assistant;
		private event ListChangedEventHandler listChanged;

		public override event ListChangedEventHandler ListChanged
		{
			add
			{
				// The parent is subscribed when the first handler arrives, unless already bound, and
				// unsubscribed when the last one leaves.
				if (!IsBound)
				{
                    context.ListChanged += context_ListChanged;
					IsBound = true;
				}
				listChanged += value;
			}
			remove
			{
				listChanged -= value;
				if (listChanged == null)
				{
					IsBound = false;
                    context.ListChanged -= context_ListChanged;
				}
			}
		}
		public override AutomationObject Context
		{
			get { return context; }
		}
		public override RelationTypes Relation
		{
			get { return RelationTypes.Composition; }
		}
		public override int UpperMultiplicity
		{
			get
			{
				if (composition != null)
					return composition.Upper;
				return base.UpperMultiplicity;
			}
		}
		public override int LowerMultiplicity
		{
			get
			{
				if (composition != null)
					return composition.Lower;
				return base.LowerMultiplicity;
			}
		}
		public override bool IsReadOnly
		{
			get { return context.Root.ReadOnly; }
		}
		protected override IListAssistant Assistant
		{
			get { return assistant; }
		}

		public CompositionList(AutomationComposite context, string name) : this(context, name, new DefaultFilter(typeof(T), name + "#"), new DefaultNaming(name))
		{
		}

		public CompositionList(AutomationComposite context, string name, IFilter filter) : this(context, name, filter, new DefaultNaming(name))
		{
		}

		/// <summary>
		/// The context must be stored before UpdateList runs, because the rebuild reads the
		/// parent's children.
		/// </summary>
		public CompositionList(AutomationComposite context, string name, IFilter filter, INaming naming) : base(name, filter, naming)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			this.context = context;

			// The composition name must match a property of the parent's interface type, or
			// construction fails.
			PropertyInfo info = DomainObjectsHelper.GetProperty(context.InterfaceType, name);
			if (info == null)
				throw new ArgumentException("Invalid composition name.", "name");

			// The assistant is looked up by the property's full name, e.g.
			// "Namespace.IParent.Parts".
			TryGetAssistant(info.DeclaringType.FullName + "." + info.Name, this, out assistant);

			object[] attrs = info.GetCustomAttributes(typeof(CompositionAttribute), false) as CompositionAttribute[];
			if (attrs != null && attrs.Length > 0)
				composition = (CompositionAttribute)attrs[0];

			UpdateList();
		}

		public override bool CanAdd(Type type, int index)
		{
			// Only T itself or an interface derived from T may be added.
			if (!AllowEdit || type == null || (type != typeof(T) && !Helper.IsSubinterfaceOf(type, typeof(T))))
				return false;

			// A negative index means append; any index past Count is rejected.
			if (index >= 0 && index > Count)
				return false;

			if (Count >= UpperMultiplicity)
				return false;

			if (!context.CanAdd(type))
				return false;

			return base.CanAdd(type, index);
		}

		public override bool CanMove(T obj, IDomainObjectList targetList, int index)
		{
			if (obj == null || !Contains(obj))
				return false;

			if (targetList == null || targetList.Relation != Relation)
				return false;

			// The object must implement the target list's interface, matched by its simple name.
			if (obj.GetType().GetInterface(targetList.InterfaceType.Name) == null)
				return false;

			if (index >= 0 && index > targetList.Count)
				return false;

            if (!context.CanMove(obj as AutomationObject, targetList.Context as AutomationComposite, index))
				return false;

			return base.CanMove(obj, targetList, index);
		}

		public override bool CanMove(T obj, IDomainObject target, PropertyInfo property)
		{
			if (obj == null || target == null || property == null || !Contains(obj))
				return false;

			AutomationObject ao = obj as AutomationObject;
			if (ao == null)
				return false;
			AutomationComposite ac = target as AutomationComposite;
			if (ac == null)
				return false;

			try
			{
				// The target property must still be empty; an already set value blocks the move.
				if (property.GetValue(target, null) != null)
					return false;
				if (!context.CanMove(ao, ac, -1))
					return false;
			}
			catch
			{
				return false; // e.g. property getter throws exception
			}

			return base.CanMove(obj, target, property);
		}

		public override bool CanReplace(T obj, T newObj)
		{
			// A null argument, a missing object or editing not being allowed all return false.
			if (!AllowEdit || obj == null || newObj == null || !Contains(obj))
				return false;

			if (!context.CanReplace(obj as AutomationObject, newObj as AutomationObject))
				return false;

			return base.CanReplace(obj, newObj);
		}

		public override bool CanRemove(T obj)
		{
			if (!AllowRemove || obj == null || !Contains(obj))
				return false;

			// Removal stops at the lower bound: with Lower = 1 and one item left, this returns
			// false.
			if (Count <= LowerMultiplicity)
				return false;

			if (!context.CanRemove(obj as AutomationObject))
				return false;

			return base.CanRemove(obj);
		}

		public override T AddNew()
		{
			if (composition != null && Count >= composition.Upper)
				throw new InvalidOperationException();

			// The new child's name is the type name minus its first character, completed by
			// Naming; for T named IAxis and list "Parts" it is "Parts#Axis".
			T obj = context.AddNew<T>(Naming.Complete(typeof(T).Name.Substring(1)));

			// When bound, the parent's ItemAdded event inserts the object through
			// context_ListChanged, so it is inserted here only while unbound.
			if (obj != null && !IsBound)
				BaseInsertItem(Count, obj);

			return obj;
		}

		protected override bool CanAdd(T obj, int index, bool throwException)
		{
			if (obj == null)
			{
				if (throwException)
					throw new ArgumentNullException("obj");
				return false;
			}
			if (IsReadOnly)
			{
				if (throwException)
					throw new InvalidOperationException("The collection is read only.");
				return false;
			}
			if (index >= 0 && index > Count)
			{
				if (throwException)
					throw new ArgumentOutOfRangeException("index", index, "Out of range.");
				return false;
			}
			if (Count >= UpperMultiplicity)
			{
				if (throwException)
					throw new InvalidOperationException("Upper multiplicity reached");
				return false;
			}
			CanResult res = new CanResult();
			if (!context.CanAdd(obj as AutomationObject, res))
			{
				if (throwException)
					throw new ArgumentException(res.Reason);
				return false;
			}

			return base.CanAdd(obj, index, throwException);
		}

		protected override T InsertObject(int index, T value)
		{
			// Copy object if parented
			AutomationObject ao = value as AutomationObject;
			if (value != null && ao != null)
			{
				// A parented object is copied under this root, so adding it never takes it away
				// from its current owner.
				if (ao.Parent != null)
					ao = ao.Copy(context.Root);
				// The name is re-prefixed for this list, e.g. "Tools#Axis" becomes "Parts#Axis",
				// so the filter and key lookup find the object.
				ao.Name = Naming.Complete(Naming.Extract(ao.Name));
				value = ao as T;
			}

			// Called after renaming so the checks see the object that is actually inserted; any
			// failure throws instead of returning false.
			CanAdd(value, index, true);

			// Inserting before the item now at index means using that item's position in the
			// parent, which can differ from its position in this filtered view.
			if (index < Count)
			{
				AutomationObject current = this[index] as AutomationObject;
				context.Insert(context.IndexOf(current), ao);
			}
			else
				context.Add(ao);

			if (!IsBound)
				BaseInsertItem(index, value);

			return value;
		}

		protected override void SetObject(int index, T value)
		{
			T current = this[index];
			context.Replace(current as AutomationObject, value as AutomationObject);
			SetItem(index, value);
		}

		protected override void SetObject(string name, T value)
		{
			if (value == null) throw new ArgumentNullException("value");
			if (name == null) throw new ArgumentNullException("name");

			// An existing key is replaced in place at the same position; an unknown key appends a
			// new child at the end.
			T current = this[name];
			if (current != null)
			{
				int index = IndexOf(current);

                // copy object if parented
                AutomationObject ao = value as AutomationObject;
                if (ao.Parent != null)
                    ao = ao.Copy(context.Root);
                ao.Name = Naming.Complete(name);
                context.Replace(current as AutomationObject, ao);
                current = ao as T;

				if (!IsBound)
					BaseSetItem(index, current);
			}
			else
			{
                // copy if parented
                AutomationObject ao = value as AutomationObject;
                if (ao.Parent != null)
                    ao = ao.Copy(context.Root);
                ao.Name = Naming.Complete(name);
                context.Add(ao);
                current = ao as T;

				if (!IsBound) // if bound, ListChanged event updates the list
					BaseInsertItem(Count, current);
			}
		}

		protected override T GetObject(string name)
		{
			// A missing key yields null instead of throwing.
			if (!Dictionary.ContainsKey(name))
				return null;

			return Dictionary[name];
		}

		protected override bool ContainsObject(string name)
		{
			return Contains(name);
		}

		protected override void ClearObjects()
		{
			// The parent removes every item of this list; other children of the parent stay.
			context.RemoveRange(this);

			if (!IsBound)
				BaseClearItems();
		}

		protected override void RemoveObject(int index)
		{
			T current = this[index];

			// Refuses removal below the lower bound or when the parent forbids it.
			if (!CanRemove(current))
				throw new InvalidOperationException();

			AutomationObject ao = current as AutomationObject;
			context.Remove(ao);

			if (!IsBound)
				BaseRemoveItem(index);
		}

		protected override string GetKeyForItem(T item)
		{
			// The key is the name without the list prefix, e.g. "Parts#Axis" gives "Axis".
			return Naming.Extract(item.Name);
		}

		public override void Move(T obj, IDomainObjectList targetList, int index)
		{
			if (targetList == null)
				throw new ArgumentNullException("targetList");

			if (!CanMove(obj, targetList, index))
				throw new InvalidOperationException("Move");

			AutomationObject aobj = obj as AutomationObject;
			int oldIndex = IndexOf(obj);

			// Recalculate the target index
			if (index < 0)
				index = targetList.Count;

			// Convert index to automation index
			int newIndex;
			// The parent position is taken from the item currently at the target index; appending
			// uses the last item's Index + 1, and an empty target list uses 0.
			if (index < targetList.Count)
				newIndex = (targetList[index] as AutomationObject).Index;
			else if (targetList.Count > 0)
				newIndex = (targetList[targetList.Count - 1] as AutomationObject).Index + 1;
			else
				newIndex = 0;

			if (targetList.Equals(this))
			{
				context.Move(aobj, aobj.Parent, newIndex);

				if (!IsBound)
				{
					BaseRemoveItem(oldIndex);
					// After removal the later items shift down by one: moving from 1 to 3 in a
					// list of five reinserts at 2, which again sits before the item that was at 3.
					BaseInsertItem(oldIndex < index ? index - 1 : index, obj);
				}
			}
			else
			{
				// The name specified will be weighed against the Naming of the
				// targetList to be sure that the name is acceptable to the target list.

				AutomationComposite currentComposite = aobj.Parent;
				AutomationComposite targetComposite = (AutomationComposite)targetList.Context;
				// The key is kept but re-prefixed by the target's naming, e.g. "Parts#Axis" moved
				// to the list "Tools" with default namings becomes "Tools#Axis".
				string newName = ((INamingProvider)targetList).Naming.Complete(Naming.Extract(obj.Name));

				currentComposite.Move(aobj, targetComposite, newIndex, newName);

				if (!IsBound)
					BaseRemoveItem(IndexOf(obj));
			}
		}

		public override void Move(T obj, IDomainObject target, PropertyInfo property)
		{
			if (obj == null) throw new ArgumentNullException("obj");
			if (target == null) throw new ArgumentNullException("target");
			if (property == null) throw new ArgumentNullException("property");

			if (!Contains(obj))
				throw new ArgumentException("Not a child.", "obj");

			AutomationObject ao = obj as AutomationObject;
			if (ao == null)
				throw new ArgumentException("Invalid object type.", "obj");

			AutomationComposite ac = target as AutomationComposite;
			if (ac == null)
				throw new ArgumentException("Invalid target type.", "target");

            // The child is moved into the target under the property's name, then the target
            // reports a change of that property.
            context.Move(ao, ac, -1, property.Name);
			ac.OnPropertyChanged(property.Name);
		}

		public override int GetHashCode()
		{
			// Consistent with Equals, which compares the parent by reference and the name by
			// value.
			return context.GetHashCode() ^ Name.GetHashCode();
		}
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;

			CompositionList<T> other = obj as CompositionList<T>;
			return other != null && ReferenceEquals(context, other.context) && Name == other.Name;
		}

		public override void Rename(T obj, string value)
		{
			if (obj == null) throw new ArgumentNullException("obj");
			if (value == null) throw new ArgumentNullException("value");

			// Surrounding spaces are dropped, so " Axis " becomes "Parts#Axis" and a
			// whitespace-only name is rejected.
			value = value.Trim();
			if (value.Length == 0)
				throw new ArgumentException("Invalid empty string.", "value");

			AutomationObject ao = obj as AutomationObject;
			ao.Name = Naming.Complete(value);
		}

		public override void ConnectBinding()
		{
			// Both binding calls are guarded by IsBound, so repeated calls never add or remove the
			// handler twice.
			if (!IsBound)
			{
                context.ListChanged += context_ListChanged;
				IsBound = true;
			}
		}

		public override void DisconnectBinding()
		{
			if (IsBound)
			{
				IsBound = false;
                context.ListChanged -= context_ListChanged;
			}
		}
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			Helper.RaiseEvent(listChanged, this, e);
		}

		protected override void OnRemoveSort()
		{
			base.OnRemoveSort();
			UpdateList();
			// The rebuild restores the parent's order, and the Reset tells listeners to reread the
			// whole list.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
		protected override void OnApplyFilter()
		{
			// The items are rebuilt with the current filter before the base handling runs.
			UpdateList();
			base.OnApplyFilter();
		}
		protected override void OnRemoveFilter()
		{
			UpdateList();
			base.OnRemoveFilter();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribes only while bound, because the parent is subscribed only while bound.
				if (IsBound)
                    context.ListChanged -= context_ListChanged;
				// Clearing happens while context is still set, before the fields are nulled.
				ClearItems();
				listChanged = null;
				context = null;
			}
			base.Dispose(disposing);
		}

		private void UpdateList()
		{
			lock (lockObj)
			{
				// Rebuilds from scratch: the parent's children of type T are kept in parent order
				// when the filter matches, then sorted if a sort is active.
				BaseClearItems();
				foreach (T item in context.GetChildren<T>())
					if (InnerFilter.Match(item))
						BaseInsertItem(Count, item);

				if (IsSorted)
					SortItems();
			}
		}
		/// <summary>
		/// Returns the position the object has among the filtered items of the parent list: for
		/// [A(match), X(no match), B(match)] and B it returns 1. It returns -1 when the object is
		/// absent or filtered out.
		/// </summary>
		private int GetNewIndex(IList list, T obj)
		{
			int index = 0;
			foreach (AutomationObject item in list)
			{
				if (InnerFilter.Match(item))
				{
					if (ReferenceEquals(item, obj))
						return index;
					index++;
				}
			}
			return -1;
		}
		private void context_ListChanged(object sender, ListChangedEventArgs e)
		{
			try
			{
				IList list = sender as IList;

				if (e.ListChangedType == ListChangedType.ItemAdded)
				{
					// The added object is read from the parent list at e.NewIndex; objects of
					// another type or rejected by the filter are ignored.
					T obj = list[e.NewIndex] as T;
					if (obj != null && InnerFilter.Match(obj))
					{
						int currIndex = IndexOf(obj);
						// An object this list already inserted itself is not inserted twice, but
						// the event is still raised.
						if (currIndex < 0) // adding new
						{
							currIndex = GetNewIndex(list, obj);
							BaseInsertItem(currIndex, obj);
						}

						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, currIndex));
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemDeleted)
				{
					// The event does not say which object went, so the first item no longer in the
					// parent list is taken as the deleted one, and only that one is removed.
					foreach (T currObj in this)
					{
						if (!list.Contains(currObj))
						{
							int currIndex = IndexOf(currObj);
							if (currIndex < 0) break;

							BaseRemoveItem(currIndex);
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, currIndex));
							break;
						}
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemChanged)
				{
					T newObj = list[e.NewIndex] as T;
					if (newObj != null)
					{
						// The replaced item is found as the first one missing from the parent
						// list, and its slot receives the new object read at e.NewIndex.
						foreach (T obj in this)
						{
							if (!list.Contains(obj))
							{
								int currIndex = IndexOf(obj);
								if (currIndex < 0) break;

								BaseSetItem(currIndex, newObj);
								OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, currIndex));
								break;
							}
						}
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemMoved)
				{
					T movedObj = list[e.NewIndex] as T;
					if (movedObj != null)
					{
						int oldIndex = IndexOf(movedObj);
						if (oldIndex >= 0)
						{
							int index = GetNewIndex(list, movedObj);

							BaseRemoveItem(oldIndex);
							// A moved object that no longer passes the filter gets -1 from
							// GetNewIndex and is reported as deleted instead of moved.
							if (index >= 0)
							{
								BaseInsertItem(index, movedObj);
								OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, index, oldIndex));
							}
							else
								OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, oldIndex));
						}
					}
				}
				else
				{
					// Any other change type rebuilds the whole view and reports a Reset.
					UpdateList();
					if (IsSorted)
						SortItems();
					OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
				}
			}
			catch (Exception ex)
			{
				// On any failure the error is traced and the list falls back to a full rebuild and
				// Reset, so it again matches the parent.
				Tracing.TraceError(ex, "Updating list event '{0}' for composition '{1}' failed!", e.ListChangedType, this);
				UpdateList();
				if (IsSorted)
					SortItems();
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
			}
		}
	}
}
