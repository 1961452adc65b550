/*
 * Keeps an ordered, keyed collection of domain objects and adds the data-binding contracts on top
 * of KeyedCollection. The sealed SetItem, InsertItem, RemoveItem and ClearItems overrides send
 * every Collection change to the abstract SetObject, InsertObject, RemoveObject and ClearObjects.
 * The Base* helpers do the real storage change and attach or detach item PropertyChanged handlers
 * while the list is bound. Add, remove, move and replace checks go to an optional IListAssistant,
 * and no assistant means allowed. Sorting stores a descriptor and direction and then rebuilds the
 * item order through Compare. Filtering stores an IFilter and raises a Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    public abstract class DomainObjectList<TKey, T>
        : System.Collections.ObjectModel.KeyedCollection<TKey, T>, IDomainObjectList<T>, IDomainObjectList, IBindingListView,
          ITypedList, ICancelAddNew, IRaiseItemChangedEvents, INamingProvider, IDisposable
        where T: class, IDomainObject
	{
        /// <summary>
        /// Cache of bindable property descriptors per item interface type, filled lazily by
        /// GetItemProperties; as a static field of a generic class there is one cache per closed
        /// DomainObjectList&lt;TKey, T&gt; type.
        /// </summary>
        private static Dictionary<Type, PropertyDescriptorCollection> itemTypeProperties =
            new Dictionary<Type, PropertyDescriptorCollection>();

        /// <summary>
        /// Registry from a name to an assistant type, used by TryGetAssistant; like the cache
        /// above, it is separate for each closed generic type.
        /// </summary>
        private static Dictionary<string, Type> assistants = new Dictionary<string, Type>();

        internal static void AddAssistant(string name, string assistantTypeName)
        {
            // Type.GetType with throwOnError true throws if the name cannot be resolved; a second
            // registration under the same name replaces the first.
            assistants[name] = Type.GetType(assistantTypeName, true);
        }

        internal static void AddAssistant(string name, Type assistantType)
        {
            if (assistantType == null)
                throw new ArgumentNullException("assistantType");
            assistants[name] = assistantType;
        }

        internal static bool TryGetAssistant(string name, IDomainObjectList list, out IListAssistant assistant)
        {
            Type at;
            if (assistants.TryGetValue(name, out at))
            {
                // A new assistant is built on every successful call, by the constructor that
                // accepts the list; Activator throws if the type has no such constructor or does
                // not implement IListAssistant.
                assistant = (IListAssistant)Activator.CreateInstance(at, list);
                return true;
            }
            assistant = null;
            return false;
        }

        public string Name
        {
            get { return name; }
        }

        public Type InterfaceType
		{
			get { return typeof (T); }
		}

        public virtual int UpperMultiplicity
        {
            get { return int.MaxValue; }
        }

        public virtual int LowerMultiplicity
        {
            get { return 0; }
        }

        bool IDomainObjectList.Contains(string name)
        {
            return ContainsObject(name);
        }
		
        #region Attach Notification
		// This adds PropertyChangedEventHandler Hooks off all the BindingList

		// <summary>
		// Determines whether this list is to be bound
		// </summary>
		protected virtual bool IsBound
		{
			get
			{
				return isBound;
			}
			set
			{
				// Handlers are attached or detached only when the flag really changes, so setting
				// the same value twice never doubles the subscriptions; items added later are
				// hooked by the Base* helpers, which read the isBound field.
				if (value != isBound)
				{
					// Hook up or unhook from the INotifyPropertyType event of all the
					// objects
					if (value)
					{
						foreach (T item in this)
						{
							this.HookPropertyChanged(item);
						}
					}
					else
					{
						foreach (T item in this)
						{
							this.UnhookPropertyChanged(item);
						}
					}
					// Store the flag
					isBound = value;
				}
			}
		}

		// <summary>
		// Does an item to to add to the list hook off teh INotifyPropertyChanged event
		// if it supports it
		// </summary>
		// <param name="item"></param>
		private void HookPropertyChanged(T item)
		{
            INotifyPropertyChanged npc = item as INotifyPropertyChanged;

            if (npc != null)
            {
                // Lists that report RaisesItemChangedEvents as false never subscribe, even while
                // bound.
                if (RaisesItemChangedEvents)
                    npc.PropertyChanged += this.item_PropertyChanged;
            }
		}

        private void UnhookPropertyChanged(T item)
        {
            INotifyPropertyChanged npc = item as INotifyPropertyChanged;

            if (npc != null)
                npc.PropertyChanged -= this.item_PropertyChanged;
        }

        // this method is only hooked up if the IsBound property is true and the
        // objects in the list support the INofifyPropertyChanged event
        // It assumed that the bound control will want to know about the specific property
        // but this could be changed
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A missing sender or property name is taken to mean that anything may have changed,
            // so the whole view is reset.
            if (sender == null || e == null || string.IsNullOrEmpty(e.PropertyName))
            {
                // Let bound controls know they should refresh their views
                ResetBindings();
                return;
            }

			// Find which object changed
            T obj;
            try
            {
                obj = (T) sender;
            }
            catch (InvalidCastException)
            {
                ResetBindings();
                return;
            }

            // IndexOf is a linear search, and an item that has left the list is detached here the
            // first time it raises an event.
            int index = this.IndexOf(obj);
            if (index == -1)
            {
                // This item is no longer in the list. Unhook
                // the event and exit.
                this.UnhookPropertyChanged(obj);
                // Let bound controls know they should refresh their views
                ResetBindings();
                return;
            }

            // The key is derived from the item, so a "Name" change re-keys it: the old entry is
            // found by reference, removed and re-added under GetKeyForItem. The loop stops at once
            // because the dictionary was modified while being enumerated. Dictionary is null while
            // the count is below the creation threshold.
            if (e.PropertyName == "Name" && Dictionary != null)
            {
                foreach (KeyValuePair<TKey, T> kvp in Dictionary)
                {
                    if (kvp.Value == obj)
                    {
                        Dictionary.Remove(kvp.Key);
                        Dictionary.Add(GetKeyForItem(obj), obj);
                        break;
                    }
                }
            }
            // Find the Item's PropertyDescription
            PropertyDescriptor pd = GetItemProperties(null).Find(e.PropertyName, true);
            if (pd != null)
            {
                this.OnListChanged(new ListChangedEventArgs(
                    System.ComponentModel.ListChangedType.ItemChanged, index, pd));
            }
        }


		#endregion Attach Notification

		#region IBindingListView Interface Members

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            throw new NotSupportedException();
        }

        public string Filter
        {
            get
            {
                // The filter text is the ToString of the current IFilter, or null when no filter
                // is set.
                if (innerFilter != null)
                    return innerFilter.ToString();
                return null;
            }
            set
            { }
        }

        public void RemoveFilter()
        {
            if (!SupportsFiltering)
                throw new NotSupportedException();
            // The filter is cleared before OnRemoveFilter runs, so an override sees the list as
            // unfiltered.
            innerFilter = null;
            OnRemoveFilter();
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { return null; }
        }

        public virtual bool SupportsAdvancedSorting
        {
            get { return false; }
        }

        public virtual bool SupportsFiltering
        {
            get { return true; }
        }

		#endregion

        #region IDomainObjectList<T> Interface Members

        T IDomainObjectList<T>.Add(T obj)
        {
            // Appending is an insert at position Count, so it goes through the same subclass logic
            // as Insert.
            return InsertObject(Count, obj);
        }

        T IDomainObjectList<T>.Insert(int index, T obj)
        {
            return InsertObject(index, obj);
        }

        #endregion

        #region IDomainObjectList Interface Members

		IDomainObject IDomainObjectList.Context
		{
			// Yields null when the owning object does not implement IDomainObject.
			get { return Context as IDomainObject; }
		}

		bool IDomainObjectList.CanAdd(IDomainObject obj, int index)
		{
			// An object of another type arrives as null and is passed on unchanged to the typed
			// check.
			return CanAdd(obj as T, index);
		}

		bool IDomainObjectList.CanRemove(IDomainObject obj)
		{
			T o = obj as T;
			// Objects of another type are never removable here.
			return o != null && CanRemove(o);
		}

        bool IDomainObjectList.CanMove(IDomainObject obj, IDomainObjectList targetList, int index)
        {
			return CanMove(obj as T, targetList, index);
		}

        bool IDomainObjectList.CanMove(IDomainObject obj, IDomainObject target, PropertyInfo property)
        {
			return CanMove(obj as T, target, property);
		}

        void IDomainObjectList.Move(IDomainObject obj, IDomainObjectList targetList, int index)
		{
			// The hard cast throws InvalidCastException for objects that are not a T.
			Move((T) obj, targetList, index);
		}

        void IDomainObjectList.Move(IDomainObject obj, IDomainObject target, PropertyInfo property)
		{
			Move((T) obj, target, property);
		}

		bool IDomainObjectList.CanReplace(IDomainObject obj, IDomainObject newObj)
		{
			return CanReplace(obj as T, newObj as T);
		}

		public void ApplyFilter(IFilter filter)
		{
			if(!SupportsFiltering) 
				throw new NotSupportedException();

			// Unhook any previous filters
			if(innerFilter != null)
				OnRemoveFilter();

			innerFilter = filter;

			if(innerFilter != null)
				OnApplyFilter();
		}

        void IDomainObjectList.Rename(IDomainObject obj, string value)
		{
			Rename((T) obj, value);
		}

		#endregion

        #region IBindingListView Interface Members

        public virtual void ConnectBinding()
        {
            throw new NotSupportedException();
        }

        public virtual void DisconnectBinding()
        {
            throw new NotSupportedException();
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
            Justification = "Overridden implementations are virtual.")]
        public virtual event ListChangedEventHandler ListChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public virtual void AddIndex(PropertyDescriptor property)
        { }

        object IBindingList.AddNew()
        {
            return AddNew();
        }

        public bool AllowEdit
        {
            // A read-only list never allows editing; otherwise the assistant decides, and no
            // assistant means allowed.
            get { return !IsReadOnly && (Assistant == null || Assistant.AllowEdit); }
        }

        public virtual bool AllowNew
        {
            get { return !IsReadOnly && (Assistant == null || Assistant.AllowNew); }
        }

        public bool AllowRemove
        {
            get { return !IsReadOnly && (Assistant == null || Assistant.AllowEdit); }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            if (!SupportsSorting)
                throw new InvalidOperationException();

            if(property == null)
                throw new ArgumentNullException("property");

            // Both values are stored before OnApplySort, which by default reorders through Compare
            // and raises a Reset.
            sortProperty = property;
            sortDirection = direction;

            OnApplySort();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            // Type.GetProperty on an interface type does not return members of the interfaces it
            // extends, so these are searched in turn and the first hit is used.
            PropertyInfo pd = typeof(T).GetProperty(property.Name);
            if (pd == null)
            {
                foreach (Type subType in typeof(T).GetInterfaces())
                {
                    pd = subType.GetProperty(property.Name);
                    if (pd != null)
                        break;
                }
            }
            foreach (IDomainObject item in this)
            {
                // Match throws ArgumentException when the property value and the key have
                // different runtime types; the result is the position of the first match, or -1
                // when none matches.
                if (Match(pd.GetValue(item, null), key))
                    return ((IList)this).IndexOf(item);
            }
            return -1;
        }


        public bool IsSorted
        {
            get
            {
                // Sorted state depends only on a stored descriptor, so RemoveSort and OnRemoveSort
                // end it without reordering the items.
                return sortProperty != null;
            }
        }

        public virtual void RemoveIndex(PropertyDescriptor prop)
        { }

        public void RemoveSort()
        {
            sortProperty = null;
            OnRemoveSort();
        }

        public ListSortDirection SortDirection
        {
            get { return sortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return sortProperty; }
        }

        public virtual bool SupportsChangeNotification
        {
            get { return true; }
        }

        public virtual bool SupportsSearching
        {
            get { return true; }
        }

        public virtual bool SupportsSorting
        {
            get { return true; }
        }

        #endregion

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Only the top-level item properties are supported.
            if (listAccessors != null && listAccessors.Length > 0)
                throw new NotImplementedException();

            Type type = InterfaceType;

            PropertyDescriptorCollection properties;
            if (!itemTypeProperties.TryGetValue(type, out properties))
            {
                // The properties of T come first, followed by those of each interface T extends,
                // minus anything matching Bindable(false); the result is built once per type and
                // reused afterwards.
                List<PropertyDescriptor> output = new List<PropertyDescriptor>();
                FilterBindableProperties(TypeDescriptor.GetProperties(type), output);
                foreach (Type subType in type.GetInterfaces())
                    FilterBindableProperties(TypeDescriptor.GetProperties(subType), output);
                properties = new PropertyDescriptorCollection(output.ToArray());
                itemTypeProperties.Add(type, properties);
            }

            return properties;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            StringBuilder sb = new StringBuilder();
            // With accessors whose property types are Foo and Bar this gives "Foo_Bar"; an empty
            // array gives an empty string, and null gives the runtime class name.
            if (listAccessors != null)
            {
                foreach (PropertyDescriptor p in listAccessors)
                {
                    sb.Append(p.PropertyType.Name);
                    sb.Append("_");
                }
                return sb.ToString().TrimEnd('_');
            }
            return GetType().Name;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed because Dispose(true) has already run; the base
			// Dispose(bool) does nothing.
			GC.SuppressFinalize(this);
		}

        protected virtual void Dispose(bool disposing)
		{  }

        ~DomainObjectList()
		{
			Dispose(false);
		}

		#endregion

        #region ICancelAddNew Members

        public void CancelNew(int itemIndex)
        {
            // RemoveAt goes through the sealed RemoveItem into the subclass RemoveObject.
            RemoveAt(itemIndex);
        }

        public void EndNew(int itemIndex)
        { }

        #endregion

        #region IRaiseItemChangedEvents Members

        public virtual bool RaisesItemChangedEvents
        {
            get { return true; }
        }

        #endregion

        protected DomainObjectList(string name)
        {
            this.name = name;
        }

        protected DomainObjectList(string name, int threshold)
            : base(null, threshold)
        {
            this.name = name;
        }


		#region Constructors

		protected DomainObjectList(string name, IFilter filter)
		{
			this.name = name;
			this.innerFilter = filter;
		}

		protected DomainObjectList(string name, IFilter filter, INaming naming)
		{
			this.name = name;
			this.innerFilter = filter;
			this.naming = naming;
		}

        #endregion

        public bool CanAdd(T obj, int index)
        {
            // The public check passes false, so callers get a yes/no answer instead of an
            // exception.
            return CanAdd(obj, index, false);
        }

        public virtual bool CanAdd(Type type, int index)
        {
            return Assistant == null || Assistant.CanAdd(type, index);
        }

        public virtual bool CanRemove(T obj)
        {
            return Assistant == null || Assistant.CanRemove(obj);
        }

		public virtual bool CanMove(T obj, IDomainObjectList targetList, int index)
		{
            return Assistant == null || Assistant.CanMove(obj, targetList, index);
        }

        public virtual bool CanMove(T obj, IDomainObject target, PropertyInfo property)
		{
            return Assistant == null || Assistant.CanMove(obj, target, property);
        }

        public virtual bool CanReplace(T obj, T newObj)
        {
            return Assistant == null || Assistant.CanReplace(obj, newObj);
        }

		public abstract void Move(T obj, IDomainObjectList targetList, int index);

        public abstract void Move(T obj, IDomainObject target, PropertyInfo property);

		public abstract void Rename(T obj, string value);

		protected virtual void OnApplyFilter()
		{
			// Filter changes are reported as a full Reset because the visible item set may change
			// completely.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected virtual void OnRemoveFilter()
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected virtual void OnApplySort()
		{
			// The items are reordered first, so bound views read the new order when they handle
			// the Reset.
			SortItems();
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected virtual void OnRemoveSort()
		{
			// No reorder and no event; items keep their current order.
			sortProperty = null;
		}

		/// <summary>
		/// The owner of this list, the automation object;
		/// </summary>
		public abstract AutomationObject Context { get; }

        public abstract RelationTypes Relation { get; }
		
		public void Paste()
		{
			// Copy and Paste both go through the object store of the owning Context, and Copy
			// hands over a snapshot array rather than the live list.
			Context.ObjectStore.Paste(this);
		}
		
		public void Copy()
		{
			Context.ObjectStore.Copy(this.ToArray());
		}

        internal TransactionDomain CurrentTransactionDomain
        {
            get { return Context.ObjectStore.CurrentTransactionDomain; }
        }

        public void ResetBindings()
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Compares two items by the current sort property and is handed to List.Sort by SortItems,
        /// so sortProperty must be set. Descending order swaps the two values rather than negating
        /// the result: values 3 and 5 give 3.CompareTo(5) &lt; 0 when ascending, but 5.CompareTo(3)
        /// &gt; 0 when descending.
        /// </summary>
        protected internal int Compare(T left, T right)
        {
            if (left == right) return 0;

            if (left == null || right == null)
                return -1;

            if (left.GetType() != right.GetType())
                return -1;

            object lhsValue;
            object rhsValue;
            if (SortDirection == ListSortDirection.Ascending)
            {
                lhsValue = sortProperty.GetValue(left);
                rhsValue = sortProperty.GetValue(right);
            }
            else
            {
                rhsValue = sortProperty.GetValue(left);
                lhsValue = sortProperty.GetValue(right);
            }

            // This is reference equality, so two equal boxed numbers are separate objects and go
            // on to CompareTo below.
            if (lhsValue == rhsValue) return 0;

            if (lhsValue == null || rhsValue == null)
                return -1;

            if (lhsValue.GetType() != rhsValue.GetType())
                return -1;

            CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
            string lStr = lhsValue as string;
            string rStr = rhsValue as string;
            // Strings use the invariant culture, so the order does not depend on the current
            // thread culture.
            if (lStr != null && rStr != null)
                return compareInfo.Compare(lStr, rStr);

            IComparable l = lhsValue as IComparable;

            if (l != null)
                return l.CompareTo(rhsValue);

            return -1;
        }

        public T this[string name]
        {
            // Name lookup and assignment are left entirely to the subclass.
            get { return GetObject(name); }
            set { SetObject(name, value); }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0}; Name={1}; Count={2}",
                GetType().Name, name, Count);
        }

        public T[] ToArray()
        {
            T[] array = new T[Count];
            // The copy is a snapshot, and later changes to the list do not affect it.
            CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Equality test used by Find. Two nulls match, and null never matches a value. Strings
        /// match ordinally against the search value's text, value types through Comparer.Default,
        /// and other reference types throw. For example 5 and 5L throw because Int32 and Int64
        /// differ.
        /// </summary>
        protected bool Match(Object data, Object searchValue)
        {
            if (data == null || searchValue == null)
                return (data == searchValue);

            string s = data as string;

            Type t = data.GetType();
            if (t != searchValue.GetType())
                throw new ArgumentException("Object types not equal.");
            if (!t.IsValueType && s == null)
                throw new ArgumentException("Objects must be of type string or of type ValueType.");

            if (s != null)
                return string.Compare(s, searchValue.ToString(), StringComparison.Ordinal) == 0;

            return System.Collections.Comparer.Default.Compare(data, searchValue) == 0;
        }

        protected virtual bool CanAdd(T obj, int index, bool throwException)
        {
            return Assistant == null || Assistant.CanAdd(obj, index, throwException);
        }

        #region protected sealed members

        protected void BaseSetItem(int index, T item)
        {
            // The old item is detached before replacement and the new one attached afterwards, so
            // exactly one of them stays subscribed at that position.
            T original = this[index];
            if (original != null && RaisesItemChangedEvents && isBound)
                UnhookPropertyChanged(original);
            base.SetItem(index, item);
            if (item != null && RaisesItemChangedEvents && isBound)
                HookPropertyChanged(item);
        }

        protected sealed override void SetItem(int index, T item)
        {
            // Every indexer or Collection write reaches the subclass, and the subclass in turn
            // calls BaseSetItem.
            SetObject(index, item);
        }

        protected void BaseInsertItem(int index, T item)
        {
            // Hooking happens only after the base insert has succeeded, so a failed insert, such
            // as a duplicate key, leaves no handler behind.
            base.InsertItem(index, item);
            if (RaisesItemChangedEvents && isBound)
                HookPropertyChanged(item);
        }

        protected sealed override void InsertItem(int index, T item)
        {
            InsertObject(index, item);
        }

        protected void BaseRemoveItem(int index)
        {
            // The item is captured first because it is no longer reachable by index after removal.
            T obj = this[index];
            base.RemoveItem(index);
            // The base removal looks the key up from the item's current key. If that key has
            // changed since insertion, the stale entry is left behind and shows up as a count
            // mismatch, so it is found by reference and removed.
            if (Dictionary != null && Count != Dictionary.Count)
            {
                foreach (KeyValuePair<TKey, T> kvp in Dictionary)
                {
                    if (kvp.Value == obj)
                    {
                        Dictionary.Remove(kvp.Key);
                        break;
                    }
                }
            }
            if (RaisesItemChangedEvents && isBound)
                UnhookPropertyChanged(obj);
        }

        protected sealed override void RemoveItem(int index)
        {
            RemoveObject(index);
        }

        protected void BaseClearItems()
        {
            // Handlers are detached while the items can still be enumerated, before the base clear
            // empties the list.
            if (RaisesItemChangedEvents && isBound)
            {
                foreach (T item in this)
                {
                    UnhookPropertyChanged(item);
                }
            }
            base.ClearItems();
        }

        protected sealed override void ClearItems()
        {
            ClearObjects();
        }

        /// <summary>
        /// Rebuilds the list in sorted order by calling the KeyedCollection members directly,
        /// bypassing the sealed overrides. The subclass Clear and Insert logic does not run, and
        /// existing property handlers stay attached. List.Sort is not stable, so items that compare
        /// equal may change their relative order.
        /// </summary>
        protected void SortItems()
        {
            List<T> list = new List<T>(this);
            list.Sort(Compare);

            base.ClearItems();

            int index = 0;
            foreach (T item in list)
                base.InsertItem(index++, item);
        }

        #endregion

        #region protected virtual members

        protected abstract bool ContainsObject(string name);

        protected abstract IListAssistant Assistant { get; }

        protected IFilter InnerFilter
        {
            get { return innerFilter; }
        }

        protected void FilterBindableProperties(PropertyDescriptorCollection properties, IList<PropertyDescriptor> output)
        {
            if (output == null)
                throw new ArgumentNullException("output");

            if (properties != null && properties.Count > 0)
            {
                foreach (PropertyDescriptor p in properties)
                {
                    // Properties whose attributes match Bindable(false) are skipped; all others
                    // are appended in their original order.
                    if (!p.Attributes.Matches(new BindableAttribute(false)))
                        output.Add(p);
                }
            }
        }

        protected abstract void OnListChanged(ListChangedEventArgs e);

        protected abstract void SetObject(int index, T item);

        protected abstract void RemoveObject(int index);

        protected abstract void ClearObjects();

        protected abstract void SetObject(string name, T obj);

        protected abstract T GetObject(string name);

        protected abstract T InsertObject(int index, T obj);

        public abstract T AddNew();

        #endregion

        /// <summary>
        /// A null value means the list is unsorted, and IsSorted depends only on this field.
        /// </summary>
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;
        private string name;
        /// <summary>
        /// Backing flag for IsBound, also read by the Base* helpers to decide whether to hook
        /// items.
        /// </summary>
        private bool isBound;
        private IFilter innerFilter;
        private INaming naming = null;

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public INaming Naming
        {
            get { return this.naming; }
        }
    }
}
