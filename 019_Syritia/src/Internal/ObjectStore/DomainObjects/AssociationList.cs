/*
 * Presents one association property of an automation object as a typed domain-object list, kept in
 * step with the owner's ObjectReferenceList. The constructor reads the property's
 * AssociationAttribute entries for role and multiplicity and fills the inner list through
 * UpdateList. Edits such as insert, remove, set, clear and move record a memento on the owner and
 * then change the reference list. When the list is bound, originalList_ListChanged mirrors each
 * change back into the inner list; otherwise the edit updates the inner list itself. Target-role
 * lists are read-only and hold only referenced objects that point back at the owner.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Security.Permissions;
using Syritia.Internal;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

#endregion

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Mirrors an association list from an automation object.
	/// </summary>
	[Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
	public sealed class AssociationList<T> : DomainObjectList<T, T> where T : class, IDomainObject
	{
		/// <summary>
		/// Entry 0 supplies the role and multiplicity; every entry names a back-reference property
		/// that is checked for target-role lists.
		/// </summary>
		private AssociationAttribute[] associations;
		/// <summary>
		/// The owner's reference list that this list mirrors; every edit goes to it first.
		/// </summary>
		private ObjectReferenceList originalList;
		private AutomationObject context;
		private bool isReadOnly;
		private IListAssistant assistant;
		
		/// <summary>
		/// A static field in a generic class, so every AssociationList with the same T shares this
		/// lock in UpdateList.
		/// </summary>
		private static readonly object lockObj = new object();
		
		/// <summary>
		/// Backing delegate for the overridden ListChanged event; adding the first handler binds to
		/// the reference list and removing the last one unbinds.
		/// </summary>
		private event ListChangedEventHandler listChanged;

		public override event ListChangedEventHandler ListChanged
		{
			add
			{
				// The first handler subscribes this list to the reference list so its changes flow
				// into the inner list.
				if (!IsBound)
				{
					originalList.ListChanged += originalList_ListChanged;
					IsBound = true;
				}

				listChanged += value;
			}
			remove
			{
				listChanged -= value;
				// With no handlers left, reference-list changes are no longer mirrored.
				if (listChanged == null)
				{
					IsBound = false;
					originalList.ListChanged -= originalList_ListChanged;
				}
			}
		}
		
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Gets the upper multiplicity of the association.
		/// </summary>
		public override int UpperMultiplicity
		{
			get
			{
				if (associations != null)
				{
					return associations[0].Upper;
				}
				return base.UpperMultiplicity;
			}
		}

		/// <summary>
		/// Gets the lower multiplicity of the association.
		/// </summary>
		public override int LowerMultiplicity
		{
			get
			{
				if (associations != null)
				{
					return associations[0].Lower;
				}
				return base.LowerMultiplicity;
			}
		}

		public override RelationTypes Relation
		{
			get
			{
				return RelationTypes.Association;
			}
		}

		public override bool SupportsFiltering
		{
			get
			{
				return false;
			}
		}
		
		public override AutomationObject Context
		{
			get
			{
				return context;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return isReadOnly;
			}
		}

		/// <summary>
		/// Gets the list assistant used to handle User Interface (UI) interaction.
		/// </summary>
		protected override IListAssistant Assistant
		{
			get
			{
				return assistant;
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the AssociationList class.
		/// </summary>
		public AssociationList(ObjectReferenceList refList, string name)
			: base(name)
		{
			if (refList == null)
			{
				throw new ArgumentNullException("refList");
			}

			originalList = refList;
			context = refList.Parent;

			// The property is found by name on the owner's interface type; "DeclaringType.Name" is
			// the key used to look up the UI assistant.
			PropertyInfo prop = DomainObjectsHelper.GetProperty(context.InterfaceType, name);

			TryGetAssistant(prop.DeclaringType.FullName + "." + prop.Name, this, out assistant);

			// Both a null and an empty result are rejected below.
			associations = prop.GetCustomAttributes(typeof (AssociationAttribute), false) as AssociationAttribute[];
			
			if (associations == null || associations.Length == 0)
			{
				throw new ArgumentException("Not an association.", "name");
			}

			// Target-role ends, and any list whose root is read-only, cannot be edited.
			isReadOnly = associations[0].Role == AssociationRole.Target ||
				context.Root.ReadOnly;

			UpdateList();
		}
		
		/// <summary>
		/// Adds an object to the list.
		/// </summary>
		public override T AddNew()
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Determines whether a given object can be added to the list.
		/// </summary>
		public override bool CanAdd(Type type, int index)
		{
			// Checks by type only: the type must be T or a subinterface of it, the index at most
			// Count (a negative index passes), and Count below the upper multiplicity. Example:
			// with upper multiplicity 1 and one item, the result is false.
			if (!AllowEdit)
			{
				return false;
			}

			if (type == null || (type != typeof(T) && !Helper.IsSubinterfaceOf(type, typeof(T))))
			{
				return false;
			}

			if (index >= 0 && index > Count)
			{
				return false;
			}

			// Upper multiplicity reached.
			if (Count >= UpperMultiplicity)
			{
				return false;
			}

			return base.CanAdd(type, index);
		}

		public override bool CanMove(T obj, IDomainObjectList targetList, int index)
		{
			if (obj == null || !this.Contains(obj))
			{
				return false;
			}

			// Both lists must have the same relation type, so an association item moves only into
			// another association list.
			if (targetList == null || targetList.Relation != this.Relation)
			{
				return false;
			}

			// GetInterface matches by interface name, so the object's runtime type must implement
			// an interface with the target list's interface type name.
			if (obj.GetType().GetInterface(targetList.InterfaceType.Name) == null)
			{
				return false;
			}

			// Within this list only the index is checked; towards another list the object must be
			// removable here and addable there.
			if (targetList.Equals(this))
			{
				if (index >= 0 && index > this.Count)
				{
					return false;
				}
			}
			else
			{
				if (!CanRemove(obj) || !targetList.CanAdd(obj, index))
				{
					return false;
				}
			}

			return base.CanMove(obj, targetList, index);
		}

		public override bool CanMove(T obj, IDomainObject target, PropertyInfo property)
		{
			if (obj == null || target == null || property == null)
			{
				return false;
			}

			if (!DomainObjectsHelper.IsAssociation(property))
			{
				return false;
			}

			// The property must be an association whose type is T or one T is a subinterface of,
			// and it must currently hold null; a getter that throws counts as not allowed.
			if (typeof(T) != property.PropertyType && !DomainObjectsHelper.IsSubinterfaceOf(typeof(T), property.PropertyType))
			{
				return false;
			}

			try
			{
				if (property.GetValue(target, null) != null)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			return base.CanMove(obj, target, property);
		}

		/// <summary>
		/// Determines whether an item can replace another in the list.
		/// </summary>
		public override bool CanReplace(T obj, T newObj)
		{
			// obj must be in the list, newObj must not be, and they must differ.
			if (obj == null || newObj == null || obj == newObj || !Contains(obj) || Contains(newObj))
			{
				return false;
			}

			return base.CanReplace(obj, newObj);
		}

		/// <summary>
		/// Determines whether an item can be removed from the list.
		/// </summary>
		public override bool CanRemove(T obj)
		{
			if (!AllowRemove)
			{
				return false;
			}

			if (obj == null || !Contains(obj))
			{
				return false;
			}
			
			// Lower multiplicity reached.
			if (Count <= LowerMultiplicity)
			{
				return false;
			}

			return base.CanRemove(obj);
		}
		
		/// <summary>
		/// Inserts an item at a given index in the list.
		/// </summary>
		protected override T InsertObject(int index, T value)
		{
			// throwException is true, so any broken rule throws and nothing below runs.
			CanAdd(value, index, true);

			AutomationObject assocObject = value as AutomationObject;

			context.CreateMemento();

			// The inner list can hold fewer items than the reference list, so the inner index is
			// translated. Before an existing item, the value goes at that item's reference-list
			// position. Example: inner [B, D] over reference [A, B, C, D], inserting at 1 puts the
			// value at reference index 3, before D.
			int listIndex = index;
			if (index < Count)
			{
				AutomationObject item = this[index] as AutomationObject;
				listIndex = originalList.IndexOf(item);
				if(listIndex < 0)
				{
					listIndex = originalList.Count;
				}
			}
			else if(listIndex > originalList.Count)
			{
				listIndex = originalList.Count;
			}

			originalList.Associate(listIndex, assocObject);

			// When the list is bound, originalList_ListChanged mirrors the change into the
			// inner list. Only an unbound list updates itself here.
			if (!IsBound)
			{
				BaseInsertItem(index, value);
			}

			return value;
		}
		
		/// <summary>
		/// Removes an item from a given index.
		/// </summary>
		protected override void RemoveObject(int index) {
			if (!CanRemove(this[index]))
			{
				throw new InvalidOperationException();
			}

			AutomationObject assocObject = this[index] as AutomationObject;

			context.CreateMemento();

			// Disassociation is by object, since inner and reference indexes can differ.
			originalList.Disassociate(assocObject);

			// When bound, the handler already removes the item, so removing it here as well
			// would drop a second one.
			if (!IsBound)
			{
				BaseRemoveItem(index);
			}
		}

		protected override void SetObject(int index, T value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (IsReadOnly)
			{
				throw new InvalidOperationException("The collection is read only.");
			}

			AutomationObject item = this[index] as AutomationObject;
			// The new object takes the old one's slot in the reference list.
			int listIndex = originalList.IndexOf(item);
			context.CreateMemento();

			AutomationObject obj = value as AutomationObject;

			originalList[listIndex] = obj;

			// The owner is detached as consumer from the old object and attached to the new one.
			item.DetachConsumer(context);
			obj.AttachConsumer(context);

			if (!IsBound)
			{
				BaseSetItem(index, value);
			}
		}

		protected override void SetObject(string name, T value)
		{
			throw new NotSupportedException();
		}

		protected override void ClearObjects()
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException("The collection is read only.");
			}

			context.CreateMemento();

			// Every referenced object, including any not listed here, drops the owner as consumer
			// before the reference list is emptied.
			foreach (AutomationObject obj in originalList)
			{
				obj.DetachConsumer(context);
			}

			originalList.Clear();
			
			// The inner list is cleared directly whether or not it is bound.
			BaseClearItems();
		}
		
		/// <summary>
		/// Moves an object from a given list to another
		/// 
		/// Changes parent
		/// </summary>
		public override void Move(T obj, IDomainObjectList targetList, int index)
		{
			if (targetList == null)
			{
				throw new ArgumentNullException("targetList");
			}
			
			if (!CanMove(obj, targetList, index))
			{
				throw new InvalidOperationException("Move");
			}

			// The original inner position, used to reinsert the item when the list is unbound.
			int idx = base.IndexOf(obj);
			// A negative index means the end of the target list.
			if (index < 0)
			{
				index = targetList.Count;
			}

			// Find the equivalent automation reference list index.
			int listIndex = 0;
			if (Count > 0)
			{
				if (index < Count)
				{
					listIndex = originalList.IndexOf(this[index] as AutomationObject);
				}
				else
				{
					// Index is after end.
					listIndex = originalList.IndexOf(this[Count - 1] as AutomationObject) + 1;
				}
			}

			AutomationObject item = obj as AutomationObject;

			context.CreateMemento();

			if (targetList.Equals(this))
			{
				// Change index.
				originalList.Move(item, listIndex);

				if (!IsBound)
				{
					BaseRemoveItem(idx);
					// Removing at idx shifts later items down one, so a forward move lands at
					// index - 1. Example: [A, B, C] moving A to 3 removes it to give [B, C], then
					// inserts at 2 to give [B, C, A].
					BaseInsertItem(idx < index ? (index - 1) : index, obj);
				}
			}
			else
			{
				// Change association.
				Remove(obj);

				targetList.Insert(index, obj);
			}
		}

		public override void Move(T obj, IDomainObject target, PropertyInfo property)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			if (property == null)
			{
				throw new ArgumentNullException("property");
			}
			if (!DomainObjectsHelper.IsAssociation(property))
			{
				throw new ArgumentException("Not an association.", "property");
			}
			if (typeof(T) != property.PropertyType && !DomainObjectsHelper.IsSubinterfaceOf(typeof(T), property.PropertyType))
			{
				throw new InvalidOperationException("Invalid object.");
			}
			// Unlike CanMove, a getter that throws here propagates to the caller.
			if (property.GetValue(target, null) != null)
			{
				throw new InvalidOperationException("Association already exists.");
			}

			context.CreateMemento();

			// The object leaves this association before it is set on the target's property.
			Remove(obj);

			property.SetValue(target, obj, null);
		}

		public override int GetHashCode()
		{
			// Hash and Equals both use the owner and the property name, so two wrappers of the
			// same association compare equal.
			return context.GetHashCode() ^ Name.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}

			AssociationList<T> list = obj as AssociationList<T>;

			return list != null && context == list.context && Name == list.Name;
		}

		public override void Rename(T obj, string value)
		{
			throw new NotSupportedException("Rename");
		}

		/// <summary>
		/// Connects the list to its data source.
		/// </summary>
		public override void ConnectBinding()
		{
			// Subscribes once; calling it while already bound does nothing.
			if (!IsBound)
			{
				originalList.ListChanged += originalList_ListChanged;
				IsBound = true;
			}
		}

		/// <summary>
		/// Disconnects the list from its data source.
		/// </summary>
		public override void DisconnectBinding()
		{
			if (IsBound)
			{
				IsBound = false;
				originalList.ListChanged -= originalList_ListChanged;
			}
		}


		protected override void OnRemoveSort()
		{
			base.OnRemoveSort();

			// Data binding requires the list to return objects in original sort order.
			UpdateList();

			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribes before the references are dropped so the reference list no longer
				// calls into this list.
				if (IsBound)
				{
					originalList.ListChanged -= originalList_ListChanged;
				}
				listChanged = null;
				context = null;
				originalList = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			Helper.RaiseEvent(listChanged, this, e);
		}

		protected override T GetKeyForItem(T item)
		{
			return item;
		}

		/// <summary>
		/// Checks in order: null, read-only, already present, the owner itself, index, upper
		/// multiplicity, automation-object type and same root. With throwException each failure
		/// throws; otherwise it returns false.
		/// </summary>
		protected override bool CanAdd(T obj, int index, bool throwException) {
			if (obj == null)
			{
				if (throwException)
				{
					throw new ArgumentNullException("obj");
				}
				return false;
			}
			if (IsReadOnly)
			{
				if (throwException)
				{
					throw new InvalidOperationException("The collection is read only.");
				}
				return false;
			}
			if (Contains(obj))
			{
				if (throwException)
				{
					throw new ArgumentException("Already in collection.", "obj");
				}
				return false;
			}
			if (obj == context)
			{
				if (throwException)
				{
					throw new ArgumentException("Self-referencing.", "obj");
				}
				return false;
			}
			if (index < 0 && index > Count)
			{
				if (throwException)
				{
					throw new ArgumentOutOfRangeException("index", index, "Out of range.");
				}
				return false;
			}
			if (Count >= UpperMultiplicity)
			{
				if (throwException)
				{
					throw new InvalidOperationException("Upper multiplicity reached");
				}
				return false;
			}

			AutomationObject child = obj as AutomationObject;
			if (child == null)
			{
				if (throwException)
				{
					throw new ArgumentException("Invalid type.", "obj");
				}
				return false;
			}
			// An object from another root cannot join the association.
			if (child.Root != context.Root)
			{
				if (throwException)
				{
					throw new ArgumentException("", "obj");
				}
				return false;
			}

			return base.CanAdd(obj, index, throwException);
		}

		/// <summary>
		/// Updates the internal list from the data source.
		/// </summary>
		private void UpdateList()
		{
			// Rebuilds the inner list from nothing, keeping the reference list's order.
			lock (lockObj)
			{
				BaseClearItems();

				// Source role: every referenced object of type T is listed.
				if (associations[0].Role == AssociationRole.Source)
				{
					// The objects will get an automatic reference to this automation object.
					foreach (AutomationObject obj in originalList)
					{
						T item = obj as T;
						if (item != null)
						{
							BaseInsertItem(Count, item);
						}
					}
				}
				else
				{
					// Other roles: a referenced object is listed when a back-reference property
					// named by an attribute holds the owner, either directly or in a list whose
					// interface type fits the owner.
					foreach (AutomationObject obj in originalList)
					{
						T target = obj as T;
						if (target != null)
						{
							// The objects must be checked to see if they have a reference to current automation object.
							foreach (AssociationAttribute attr in associations)
							{
								PropertyInfo prop = DomainObjectsHelper.GetProperty(target.InterfaceType, attr.Name);

								if (prop != null)
								{
									object value = prop.GetValue(target, null);
									IDomainObject item = value as IDomainObject;
									if (item != null)
									{
										if (value == context)
										{
											BaseInsertItem(Count, target);
										}
									}
									else
									{
										IDomainObjectList list = value as IDomainObjectList;
										if (list != null && Helper.IsAssignableFrom(context.InterfaceType, list.InterfaceType) && list.Contains(context))
										{
											BaseInsertItem(Count, target);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Counts the listed objects that come before obj in the reference list, which gives obj's
		/// inner position. Example, source role: reference [A, x, B, C] with x not a T and obj C
		/// gives 2.
		/// </summary>
		private int GetNewIndex(IList list, T obj)
		{
			// Find the index the object should be listed in.
			int index = 0;
			if (associations[0].Role == AssociationRole.Source)
			{
				foreach (object listItem in list)
				{
					T item = listItem as T;
					if (item != null)
					{
						if (item == obj)
						{
							break;
						}
						index++;
					}
				}
			}
			else
			{
				// Other roles count only the earlier objects that have a back-reference to the
				// owner.
				foreach (object objItem in list)
				{
					if (obj == objItem)
					{
						break;
					}

					T target = objItem as T;
					if (target != null)
					{
						foreach (AssociationAttribute attr in associations)
						{
							PropertyInfo prop = DomainObjectsHelper.GetProperty(target.InterfaceType, attr.Name);

							if (prop != null)
							{
								object value = prop.GetValue(target, null);
								IDomainObject item = value as IDomainObject;
								if (item != null)
								{
									if (value == context)
									{
										index++;
									}
								}
								else
								{
									IDomainObjectList targetObjectList = value as IDomainObjectList;
									if (targetObjectList != null && targetObjectList.Contains(context))
									{
										index++;
									}
								}
							}
						}
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Called when the underlying list changes.
		/// </summary>
		private void originalList_ListChanged(object sender, ListChangedEventArgs e)
		{
			try
			{
				// The sender is the reference list, so e.NewIndex indexes it rather than the inner
				// list.
				IList list = sender as IList;

				if (e.ListChangedType == ListChangedType.ItemAdded)
				{
					// Add new object to list.
					T obj = list[e.NewIndex] as T;
					if (obj != null)
					{
						// An object that is already listed is not added a second time.
						int idx = base.IndexOf(obj);
						if (idx < 0)
						{
							idx = GetNewIndex(list, obj);

							BaseInsertItem(idx, obj);
							
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, idx));
						}
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemDeleted)
				{
					// Remove item.
					foreach (T obj in this)
					{
						if (!list.Contains(obj))
						{
							// Found it.
							int idx = base.IndexOf(obj);
							if (idx < 0)
							{
								break;
							}
							
							BaseRemoveItem(idx);
							
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, idx));
							break;
						}
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemChanged)
				{
					// Replace item.
					T newObj = list[e.NewIndex] as T;
					if (newObj != null)
					{
						foreach (T obj in this)
						{
							if (!list.Contains(obj))
							{
								int idx = base.IndexOf(obj);
								if (idx < 0)
								{
									break;
								}
								
								BaseSetItem(idx, newObj);

								OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, idx));
								break;
							}
						}
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemMoved)
				{
					
					// Move
					T newObj = list[e.NewIndex] as T;
					// Move: the object is taken out and reinserted at the position GetNewIndex
					// derives from the new reference-list order.
					if(newObj != null) {
					    //Get old index
					    int oldIndex = base.IndexOf(newObj);
					    if(oldIndex >= 0) {
					        //Find new items index
					        int newIndex = GetNewIndex(list, newObj);
                            //Remove the item
					        BaseRemoveItem(oldIndex);
					        if(newIndex >= 0) {
					            //Add item at new index
					            BaseInsertItem(newIndex, newObj);

								//Fire event
								OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, oldIndex));
                            }
                            else
                            {
                                //Else they are not associated anymore
                                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, oldIndex));
                            }
					    }
					}
				}
				else
				{
					//Complex change
					UpdateList();
					if (IsSorted)
					{
						SortItems();
					}
        
					OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
				}
			} catch (Exception ex) {
				Tracing.TraceError(ex, "Updating list event '{0}' for association '{1}' failed!", e.ListChangedType, this);
				UpdateList();
				if (IsSorted) {
					SortItems();
				}

				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
			}
		}

		protected override bool ContainsObject(string name)
		{
			foreach (IDomainObject obj in this)
			{
				// Name lookups compare each listed object's absolute path in a linear scan.
				if (DomainObjectsHelper.GetAbsolutePath(obj) == name)
				{
					return true;
				}
			}

			return false;
		}

		protected override T GetObject(string name)
		{
			foreach (T obj in this)
			{
				if (DomainObjectsHelper.GetAbsolutePath(obj) == name)
				{
					return obj;
				}
			}

			return null;
		}
	}
}
