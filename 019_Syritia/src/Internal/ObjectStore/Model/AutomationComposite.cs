/*
 * Maintains an ordered, name-keyed collection of child AutomationObjects and exposes it through
 * IComposite and several list interfaces. Children are filled in lazily: every read through
 * ChildrenBase first runs CompleteChildren, which asks the ObjectManager for stored children and
 * merges in transient objects built from the Subject's non-template children, then marks the
 * composite Finished. Each mutation follows the same sequence: it validates through a CanX method
 * and its OnCanX hook, calls CreateMemento, changes the collection and the hasChildren switch,
 * raises ListChanged, and then notifies the objects through Added, Removed or Moved. SetState,
 * OnUpdate, UpdateChildren and RemoveInvalidProxies bring the collection back in line with a
 * memento or with a changed Subject. ListChanged subscribers live in a static dictionary keyed by
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Model.Collections;

namespace Syritia.Internal.ObjectStore.Model
{
	[Serializable]
	public abstract class AutomationComposite : AutomationObject, IComposite, 
		IList, IList<IObject>, IList<AutomationObject>,INotifyPropertyChanged
	{
		/// <summary>
		/// Handlers live in a static field rather than an instance field, so they are not part of
		/// the serialized state of this [Serializable] type. An entry keeps its composite reachable
		/// until the last handler unsubscribes, Dispose(true) runs or OnClosingRoot runs.
		/// </summary>
		private static Dictionary<AutomationComposite, ListChangedEventHandler> listChangedEventHandler =
			new Dictionary<AutomationComposite, ListChangedEventHandler>();

		/// <summary>
		/// Null until the first child is stored, and reset to null by several paths when the
		/// collection empties. It is indexed both by name and by position, and LoadChild can leave
		/// null slots in it. Code that wants completed children reads ChildrenBase, while code that
		/// must not trigger loading reads this field directly.
		/// </summary>
		private ChildDictionary children;
		/// <summary>
		/// The code compares this status with &lt; and &gt;= ChildrenStatus.Finished, so the
		/// numeric order of the enum members decides which states still trigger CompleteChildren
		/// and which states UpdateChildren treats as finished.
		/// </summary>
		private ChildrenStatus childrenStatus;
		/// <summary>
		/// Identifier passed to GetSystemSwitch, SetSystemSwitch and InitSwitch for the stored flag
		/// that says whether children exist. HasChildren reads this flag in the DBInfo state
		/// without loading anything.
		/// </summary>
		private const int hasChildren = 4;
		
		public event ListChangedEventHandler ListChanged
		{
			// Delegates are immutable, so += produces a new combined delegate, and that delegate
			// must be written back into the dictionary for later subscribers and OnListChanged to
			// see it.
			add
			{
				ListChangedEventHandler handler;
				if(!listChangedEventHandler.TryGetValue(this, out handler))
				{
					handler = value;
				}
				else
				{
					handler += value;
				}
				listChangedEventHandler[this] = handler;
			}
			// Unsubscribing a handler that was never added leaves the dictionary untouched. When
			// the last handler goes, the entry is deleted so the static dictionary stops
			// referencing this composite.
			remove
			{
				ListChangedEventHandler handler;
				if(listChangedEventHandler.TryGetValue(this, out handler))
				{
					handler -= value;
					if(handler == null)
					{
						listChangedEventHandler.Remove(this);
						if(listChangedEventHandler.Count == 0)
						{
							listChangedEventHandler.Remove(this);
						}
					}
					else
					{
						listChangedEventHandler[this] = handler;
					}
				}				
			}
		}

		/// <summary>
		/// The handler entry is dropped only on an explicit dispose (disposing true). A
		/// finalizer-driven call leaves the static dictionary alone.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(disposing && listChangedEventHandler.ContainsKey(this))
			{
				listChangedEventHandler.Remove(this);
			}
		}

		/// <summary>
		/// Dictionary.Remove returns false for a missing key rather than throwing, so this is
		/// harmless when nothing ever subscribed.
		/// </summary>
		internal override void OnClosingRoot()
		{
			base.OnClosingRoot();
			listChangedEventHandler.Remove(this);
		}

		/// <summary>
		/// Raises ListChanged only when a subscriber exists for this instance, and passes this
		/// composite as the sender. Every mutation path below calls it after the collection has
		/// already changed, so the indexes in the event refer to the new layout.
		/// </summary>
		private void OnListChanged(ListChangedEventArgs e)
		{
			ListChangedEventHandler handler;
			if(listChangedEventHandler.TryGetValue(this, out handler))
			{
				handler(this, e);
			}
		}

		#region Propiedades

		[Browsable(false)]
		[Bindable(false)]
		public new AutomationComposite Subject
		{
			// Yields null when there is no base subject or when it is not a composite. All
			// reconciliation code (Remove, Move, CompleteChildren, UpdateChildren, OnUpdate,
			// RepairIndex) checks for null before using it.
			get { return base.Subject as AutomationComposite; }
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				// Before the rename, ExpandDescendants walks the whole subtree through
				// ChildrenBase. This completes the children of every descendant composite and
				// marks each one Expanded.
				ExpandDescendants();
				base.Name = value;
			}
		}

		[Browsable(false)]
		[Bindable(false)]
		public override Type InterfaceType
		{
			get { return typeof(IComposite); }
		}

		[Browsable(false)]
		[Bindable(false)]
		public int Count
		{
			// Reads through ChildrenBase, so asking for Count can load children and create
			// transient ones on first access.
			get { return ChildrenBase.Count; }
		}

		#endregion

		#region Children

		[Browsable(false)]
		[Bindable(false)]
		public IList<AutomationObject> GetChildren()
		{
			// Built from ChildrenBase, so the collection is completed before the read-only view is
			// returned.
			return ChildrenBase.AsReadOnly();
		}

		#endregion

		#region Constructors

		protected AutomationComposite() { }
		
		protected AutomationComposite(AutomationRoot root, AutomationComposite container, int instanceId, string name, 
			int index, short switches, AutomationComposite parent)
			: base(root, container, instanceId, name, index, switches, parent) { }

		protected AutomationComposite(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
			// A composite built from InitializeArgs starts as Loaded rather than DBInfo. The first
			// ChildrenBase access therefore skips OnEmptyChildren, still merges the Subject's
			// children, and then moves to Finished.
			childrenStatus = ChildrenStatus.Loaded;
		}

		protected AutomationComposite(int instanceId, string name, short switches)
			: base(instanceId, name, switches) { }

		/// <summary>
		/// Construtor para objeto novo (transiente) (AutomationManager)
		/// </summary>
		protected AutomationComposite(ObjectStore objectStore, Internal.ObjectStore.Data.IDac container, string name)
			: base(objectStore, container, name) { }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="original"/> is <b>null</b></exception>
		protected AutomationComposite(AutomationComposite original)
			: base(original)
		{
			//-----------------------------------------------------------------------------------------------------------
			if(original == null) throw new ArgumentNullException("original");
			//-----------------------------------------------------------------------------------------------------------
			if(original.ChildrenBase.Count > 0)
			{
				// Reading original.ChildrenBase completes the original's children first.
				// CloneChildren builds a new ChildDictionary from the original's entries, and the
				// loading status is carried over unchanged, so the copy will not reload them.
				children = original.CloneChildren();
			}
			childrenStatus = original.childrenStatus;
		}

		/// <summary>
		/// Builds children according to args.Mode. Clone and CopyModule create a copy for each
		/// non-transient child. Copy creates one for every child, transient ones included.
		/// CreateExemplar acts only on a valid catalog original and copies template children plus
		/// composites that contain template roots. Any other mode leaves children null. Every path
		/// ends in Loaded.
		/// </summary>
		protected AutomationComposite(AutomationComposite original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			#region Exceptions

			if(original == null) throw new ArgumentNullException("original");
			if(args == null) throw new ArgumentNullException("args");

			#endregion

			// The ObjectManager comes from the original's root, so copies are created by the store
			// the original belongs to, with this new composite as their parent.
			ObjectManager om = original.Root.ObjectStore.ObjectManager;

			if(args.Mode == CopyMode.Clone || args.Mode == CopyMode.CopyModule)
			{
				if(original.Count > 0)
				{
					foreach(AutomationObject child in original.ChildrenBase)
					{
						if(!child.IsTransient)
						{
							AutomationObject item = om.CreateObject(child, this, args);
							// The dictionary is created only when the first qualifying child
							// arrives. If every child is transient, children stays null, and
							// ChildrenBase later reports an empty collection.
							if(children == null) children = new ChildDictionary();
							children.Add(item);
						}
					}
				}
			}
			else if(args.Mode == CopyMode.Copy)
			{
				if(original.Count > 0)
				{
					// Capacity is preset to the original's count because this mode copies every
					// child.
					children = new ChildDictionary(original.Count);
					foreach(AutomationObject child in original.ChildrenBase)
					{
						AutomationObject item = om.CreateObject(child, this, args);
						children.Add(item);
					}
				}
			}
			else if(args.Mode == CopyMode.CreateExemplar)
			{
				if(original.IsCatalogObject && original.IsValid)
				{
					foreach(AutomationObject child in original.ChildrenBase)
					{
						AutomationComposite composite = child as AutomationComposite;
						// A composite child qualifies when ContainsTemplates finds a TemplateRoot
						// anywhere below it, even if the child itself is not a template.
						if(child.TemplateObject || (composite != null && composite.ContainsTemplates()))
						{
							AutomationObject item = om.CreateObject(child, this, args);
							if(children == null) children = new ChildDictionary();
							children.Add(item);
						}
					}
				}
			}
			
			childrenStatus = ChildrenStatus.Loaded;
		}
		
		protected AutomationComposite(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads exactly the two values GetObjectData writes. GetObjectData always writes a
			// dictionary (ChildrenBase never returns null), so after a round trip children holds
			// an empty dictionary instead of null.
			if(info == null) throw new ArgumentNullException("info");
			
			this.children = info.GetValue("children", typeof(ChildDictionary)) as ChildDictionary;
			this.childrenStatus = (ChildrenStatus) info.GetValue("childrenStatus", typeof(ChildrenStatus));
		}

		#endregion


		#region ISerializable

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null) throw new ArgumentNullException("info");

			base.GetObjectData(info, context);

			// Requires the streaming context to carry a SerializationContext. The direct cast
			// throws InvalidCastException for another type, and a null context makes the Mode read
			// throw.
			SerializationContext sc = (SerializationContext)context.Context;
			// Standard mode writes the full child list and the real status. Any other mode writes
			// only what OnlyPersistable returns and records Loaded, so the deserialized composite
			// merges the Subject's children again on first access.
			if(sc.Mode == SerializationMode.Standard)
			{
				info.AddValue("children", ChildrenBase, typeof(ChildDictionary));
				info.AddValue("childrenStatus", childrenStatus);
			}
			else
			{
				info.AddValue("children", ChildrenBase.OnlyPersistable(), typeof(ChildDictionary));
				info.AddValue("childrenStatus", ChildrenStatus.Loaded);
			}
		}

		#endregion

		#region Operações

		#region Contains

		public virtual bool Contains(AutomationObject item)
		{
			return ChildrenBase.Contains(item);
		}

		public bool Contains(string name)
		{
			return ChildrenBase.Contains(name);
		}

		/// <summary>
		/// IsInstanceOfType also matches subclasses, so Contains(typeof(Property)) is true for a
		/// child of any type derived from Property.
		/// </summary>
		public bool Contains(Type type)
		{
			if(type == null) throw new ArgumentNullException("type");

			foreach(AutomationObject obj in ChildrenBase)
			{
				if(type.IsInstanceOfType(obj))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first match in child order, or null. GetFirstChild&lt;T&gt; relies on this.
		/// </summary>
		public AutomationObject GetChild(Type type)
		{
			if(type == null) throw new ArgumentNullException("type");

			foreach(AutomationObject obj in ChildrenBase)
			{
				if(type.IsInstanceOfType(obj))
				{
					return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Matching is decided by ModuleType.IsExemplarOfType, not by the CLR type. The first
		/// matching child in order wins.
		/// </summary>
		public AutomationObject GetChild(ModuleType moduleType)
		{
			if(moduleType == null) throw new ArgumentNullException("moduleType");

			foreach(AutomationObject obj in ChildrenBase)
			{
				if(moduleType.IsExemplarOfType(obj))
				{
					return obj;
				}
			}
			return null;
		}

		#endregion

		#region Operações "CanX"

		/// <summary>
		/// Runs only the OnCanAdd(Type) hook, without the structural checks of the object overload.
		/// CanMove and CanReplace use this overload for the destination side.
		/// </summary>
		public bool CanAdd(Type type, CanResult reason = null)
		{
			return OnCanAdd(type, reason);
		}
		
		public bool CanAdd(AutomationObject obj, CanResult reason)
		{
			//---------------------------------------------------------------------------------
			if(obj == null) throw new ArgumentNullException("obj");
			//---------------------------------------------------------------------------------
			if((obj == this) || obj.IsDescendant(this))
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanAddUnderItself);
				return false;
			}
			// Only a parentless object is checked against the container. An object that still has
			// a parent is copied into this root by Add before this check runs.
			if(obj.Parent == null && (Root.Container != obj.Root.Container))
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanMoveDac);
				return false;
			}
			AutomationModule module = obj as AutomationModule;
			// Module and exemplar heads get an extra catalog check. In a catalog object, a head
			// whose type is declared by this composite or an ancestor (see IsDeclaringModuleType)
			// is refused, and this branch sets no reason text.
			if(module != null && (module.IsModuleHead || module.IsExemplarHead))
			{
				if(IsCatalogObject)
				{
					ModuleType moduleType;
					if(module.IsModuleHead)
					{
						moduleType = module.ModuleType;
					}
					else
					{
						moduleType = module.ExemplarType;
					}

					// Se estiver tentando adicionar um ModuleType dentro do seu catálogo.
					if(moduleType != null && this.IsDeclaringModuleType(moduleType))
					{
						return false;
					}
				}
			}
			//---------------------------------------------------------------------------------
			return OnCanAdd(obj, reason);
		}

		/// <summary>
		/// Test if it is possible to move the <see cref="AutomationObject"/> to another <see cref="AutomationComposite"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		///		<item><paramref name="child"/> is <b>null</b></item>
		/// <item><paramref name="newParent"/> is <b>null</b></item>
		/// </list>
		/// </exception>
		public virtual bool CanMove(AutomationObject child, AutomationComposite newParent, int index, CanResult reason = null)
		{
			//---------------------------------------------------------------------------------
			if(child == null)
			{
				// Unlike Add and Move, argument problems here are reported through reason and a
				// false result, not as exceptions. A null reason is passed through to
				// CanResult.SetReason.
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "child");
				return false;
			}
			if(newParent == null)
			{
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "target");
				return false;
			}
			// The checks run in a fixed order and stop at the first failure, so reason always
			// describes the first rule broken: transient, invalid, not a child, cycle, different
			// container, then the remove/add checks.
			if(child.IsTransient)
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanMoveProxy);
				return false;
			}
			if(!child.IsValid)
			{
				CanResult.SetReason(reason, ModelResources.ReasonInvalidStatus, "child");
				return false;
			}
			if(!Contains(child))
			{
				CanResult.SetReason(reason, ModelResources.ReasonNotAChild, child.Name, Name);
				return false;
			}
			if((child == newParent) || child.IsDescendant(newParent))
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanMoveUnderItself, child.Name);
				return false;
			}
			if(child.Root.Container != newParent.Root.Container)
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanMoveDac);
				return false;
			}
			// A reorder within the same parent skips CanRemove and newParent.CanAdd. Only a real
			// change of parent has to pass both the leave and the enter rules.
			if(child.Parent != newParent)
			{
				if(!CanRemove(child, reason) || !newParent.CanAdd(child.GetType(), reason))
				{
					return false;
				}
			}
			//---------------------------------------------------------------------------------
			return OnCanMove(child, newParent, index, reason);
		}

		public bool CanOverride(AutomationObject source, AutomationObject target, CanResult reason)
		{
			//---------------------------------------------------------------------------------
			if (source == null)
			{
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "source");
				return false;
			}
			if (target == null)
			{
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "target");
				return false;
			}
			// Mementos and removed objects cannot act as the source. A transient target is
			// accepted even though it is not valid, which lets an inherited child be overridden.
			if (source.IsMemento || source.IsRemoved)
			{
				CanResult.SetReason(reason, ModelResources.ReasonInvalidStatus, "source");
				return false;
			}
			if (target.IsModuleHead)
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanOverrideModuleRoot);
				return false;
			}
			if(!target.IsTransient && !target.IsValid)
			{
				CanResult.SetReason(reason, ModelResources.ReasonInvalidStatus, "target");
				return false;
			}
			if(!Contains(target))
			{
				CanResult.SetReason(reason, ModelResources.ReasonNotAChild, target.Name, Name);
				return false;
			}
			// Decides which type the source must conform to. When the Subject has a child with the
			// target's name, that child's runtime type is used; otherwise the target's own type is
			// used. For example, if the subject child is a Property, any source derived from
			// Property passes.
			AutomationComposite subject = Subject;
			AutomationObject subjectChild = target;
			if(subject != null)
			{
				subjectChild = subject[target.Name];
				if(subjectChild == null)
				{
					subjectChild = target;
				}
			}
			if(!subjectChild.GetType().IsInstanceOfType(source))
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanOverrideType, subjectChild.GetType().Name);
				return false;
			}
			//---------------------------------------------------------------------------------
			return OnCanOverride(source, target, reason);
		}

		public virtual bool CanRemove(AutomationObject obj, CanResult reason = null)
		{
			//---------------------------------------------------------------------------------
			if(obj == null)
			{
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "obj");
				return false;
			}
			// Transient children come from the Subject and cannot be removed directly. Remove,
			// Clear, RemoveRange and CanMove all pass through this rule.
			if(obj.IsTransient)
			{
				CanResult.SetReason(reason, ModelResources.ReasonCanRemoveProxy);
				return false;
			}
			if(!obj.IsValid)
			{
				CanResult.SetReason(reason, ModelResources.ReasonInvalidStatus, "obj");
				return false;
			}
			if(!Contains(obj))
			{
				CanResult.SetReason(reason, ModelResources.ReasonNotAChild, obj.ToString(), ToString());
				return false;
			}
			// For ordinary children that have a subject, removal is refused when the child's Index
			// differs from its subject's Index. Module and exemplar heads are exempt.
			if(!obj.IsModuleHead && !obj.IsExemplarHead)
			{
				if(obj.Subject != null && obj.Index != obj.Subject.Index)
				{
					CanResult.SetReason(reason, ModelResources.ReasonDifferentIndex, obj.ToString());
					return false;
				}
			}
			//---------------------------------------------------------------------------------
			return OnCanRemove(obj, reason);
		}

		public bool CanReplace(AutomationObject oldObj, AutomationObject newObj, CanResult reason = null)
		{
			//---------------------------------------------------------------------------------
			if(oldObj == null)
			{
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "oldObj");
				return false;
			}
			if(newObj == null)
			{
				CanResult.SetReason(reason, ModelResources.ReasonArgumentNull, "newObj");
				return false;
			}
			if(!Contains(oldObj))
			{
				CanResult.SetReason(reason, ModelResources.ReasonNotAChild, oldObj.ToString(), ToString());
				return false;
			}
			// If newObj is an instance of oldObj's runtime type, the swap is treated as
			// type-compatible and the remove/add rules are skipped. Only a change of type must
			// satisfy both CanRemove and CanAdd(Type).
			if(!oldObj.GetType().IsInstanceOfType(newObj))
			{
				if(!CanRemove(oldObj, reason))
				{
					return false;
				}
				if(!CanAdd(newObj.GetType(), reason))
				{
					return false;
				}
			}
			//---------------------------------------------------------------------------------
			return OnCanReplace(oldObj, newObj, reason);
		}

		#endregion

		#region Métodos básicos de modificação de children

		/// <summary>
		/// Runs through ChildrenBase, so it also completes children before searching.
		/// </summary>
		public int IndexOf(AutomationObject item)
		{
			return ChildrenBase.IndexOf(item);
		}
		
		/// <summary>
		/// If item already has a parent or belongs to another root, it is replaced by
		/// item.Copy(Root), so callers must use the returned object, not the argument. The copy
		/// then passes CanAdd and the item's own AllowAdd; either failing throws ArgumentException
		/// with the reason text.
		/// </summary>
		public virtual AutomationObject Add(AutomationObject item)
		{
			//------------------------------------------------------------------------------
			if(item == null) throw new ArgumentNullException("item");
			//------------------------------------------------------------------------------
			if(item.Parent != null || (item.Root != Root))
			{
				item = item.Copy(Root);
			}
			CanResult reason = new CanResult();
			if(!CanAdd(item, reason) || !item.AllowAdd(this, reason))
			{
				throw new ArgumentException(reason.Reason, "item");
			}
			//------------------------------------------------------------------------------
			CreateMemento();
			//------------------------------------------------------------------------------
			if(children == null)
			{
				// The hasChildren switch is set only when the dictionary is first created. Removal
				// paths clear it again once the count drops to zero.
				children = new ChildDictionary();
				SetSystemSwitch(hasChildren, true);
			}
			string itemName = item.Name;
			// Names must be unique in the dictionary. An unnamed item takes its type name, and a
			// clash adds the InstanceId: with "Property" already present and InstanceId 17, the
			// name becomes "Property17". A named item "Speed" that clashes likewise becomes
			// "Speed17".
			if(string.IsNullOrEmpty(itemName))
			{
				itemName = item.GetType().Name;
				if(children.Contains(itemName))
				{
					itemName += item.InstanceId.ToString(CultureInfo.InvariantCulture);
				}
				item.InitName(itemName);
			}
			else if(children.Contains(itemName))
			{
				item.InitName(itemName + item.InstanceId.ToString(CultureInfo.InvariantCulture));
			}
			//------------------------------------------------------------------------------
			item.InitParent(this);
			// InitParent runs before the dictionary insert. The ItemAdded event index is Count - 1
			// because Add always appends.
			children.Add(item);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, children.Count - 1));
			//------------------------------------------------------------------------------
			Added(item, children.Count - 1);
			//------------------------------------------------------------------------------
			return item;
		}
		
		/// <summary>
		/// The index may equal Count, which appends. Reading Count completes the children first, so
		/// the range is checked against the completed collection. Copying, validation and naming
		/// follow the same rules as Add.
		/// </summary>
		public virtual AutomationObject Insert(int index, AutomationObject obj)
		{
			//------------------------------------------------------------------------------
			if(obj == null) throw new ArgumentNullException("obj");
			if(index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, "index out of range.");
			//------------------------------------------------------------------------------
			if(obj.Parent != null || (obj.Root != Root))
			{
				obj = obj.Copy(Root);
			}
			CanResult reason = new CanResult();
			if(!CanAdd(obj, reason) || !obj.AllowAdd(this, reason))
			{
				throw new ArgumentException(reason.ToString(), "obj");
			}
			//------------------------------------------------------------------------------
			CreateMemento();
			//------------------------------------------------------------------------------
			if(children == null)
			{
				children = new ChildDictionary();
				SetSystemSwitch(hasChildren, true);
			}
			string objName = obj.Name;
			if(string.IsNullOrEmpty(objName))
			{
				objName = obj.GetType().Name;
				if(children.Contains(objName))
				{
					objName += obj.InstanceId.ToString(CultureInfo.InvariantCulture);
				}
				obj.InitName(objName);
			}
			else if(children.Contains(objName))
			{
				obj.InitName(objName + obj.InstanceId.ToString(CultureInfo.InvariantCulture));
			}
			//------------------------------------------------------------------------------
			obj.InitParent(this);
			// Inserting shifts later children. The event reports the requested index, and Added
			// checks the sibling at index - 1 for template-root propagation.
			children.Insert(index, obj);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			//------------------------------------------------------------------------------
			Added(obj, index);
			//------------------------------------------------------------------------------
			return obj;
		}

		/// <summary>
		/// CanRemove failures throw InvalidOperationException rather than returning false. When the
		/// method returns, it always returns true.
		/// </summary>
		public virtual bool Remove(AutomationObject item)
		{
			//------------------------------------------------------------------------------
			if(item == null) throw new ArgumentNullException("item");
			//------------------------------------------------------------------------------
			CanResult reason = new CanResult();
			
			if(!CanRemove(item, reason))
			{
				throw new InvalidOperationException(reason.ToString());
			}
			//------------------------------------------------------------------------------
			IEnumerable<AutomationObject> descendants = null;
			// The descendant enumeration is created while the item is still in the tree. Removed
			// enumerates it afterwards to report each descendant to the transaction domain.
			AutomationComposite composite = item as AutomationComposite;
			if(composite != null)
			{
				descendants = composite.Select();
			}
			//------------------------------------------------------------------------------
			TransactionDomain caller = CurrentTransactionDomain;
			CreateMemento(caller);
			//------------------------------------------------------------------------------
			int index = item.Index;
			children.Remove(item);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			//----------------------------------------------------------------------------------
			ObjectManager om = ObjectStore.ObjectManager;
			// If the Subject still defines a non-template child with the same name, a transient
			// copy of it is appended at the end. Removing a local child that overrode an inherited
			// one therefore makes the inherited one reappear, and a second ItemAdded event is
			// raised.
			AutomationComposite subject = Subject;
			if(subject != null)
			{
				AutomationObject subjectChild = subject.ChildrenBase[item.Name];
				if(subjectChild != null && !subjectChild.TemplateObject)
				{
					AutomationObject newChild = om.CreateTransient(subjectChild, this);
					children.Add(newChild);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, newChild.Index));
				}
			}
			//------------------------------------------------------------------------------
			if(children.Count == 0)
			{
				SetSystemSwitch(hasChildren, false);
			}
			//------------------------------------------------------------------------------
			Removed(item, descendants, caller);
			return true;
		}

		/// <summary>
		/// Applies Remove's rules to each item but raises no per-item events, only one Reset after
		/// the loop. An item that fails CanRemove throws midway, and the items before it stay
		/// removed.
		/// </summary>
		internal void RemoveRange(IEnumerable collection)
		{
			//------------------------------------------------------------------------------
			foreach(AutomationObject item in collection)
			{
				CanResult reason = new CanResult();
				if (!CanRemove(item, reason))
				{
					throw new InvalidOperationException(reason.ToString());
				}
				//------------------------------------------------------------------------------
				IEnumerable<AutomationObject> descendants = null;
				AutomationComposite composite = item as AutomationComposite;
				if(composite != null)
				{
					descendants = composite.Select();
				}
				//------------------------------------------------------------------------------
				TransactionDomain caller = CurrentTransactionDomain;
				CreateMemento(caller);
				//------------------------------------------------------------------------------
				children.Remove(item);
				//----------------------------------------------------------------------------------
				ObjectManager om = ObjectStore.ObjectManager;
				AutomationComposite subject = Subject;
				if(subject != null)
				{
					AutomationObject subjectChild = subject.ChildrenBase[item.Name];
					if(subjectChild != null && !subjectChild.TemplateObject)
					{
						AutomationObject newChild = om.CreateTransient(subjectChild, this);
						children.Add(newChild);
					}
				}
				//------------------------------------------------------------------------------
				if(children.Count == 0)
				{
					SetSystemSwitch(hasChildren, false);
				}
				//------------------------------------------------------------------------------
				Removed(item, descendants, caller);
				//------------------------------------------------------------------------------
			}
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		#endregion
		
		#region Move

		/// <summary>
		/// Passing null as the name keeps the object's current name.
		/// </summary>
		public virtual void Move(AutomationObject obj, AutomationComposite newParent, int index)
		{
			Move(obj, newParent, index, null);
		}

		public virtual void Move(AutomationObject obj, AutomationComposite newParent, int index, string name)
		{
			//------------------------------------------------------------------------------
			if(obj == null) throw new ArgumentNullException("obj");
			if(newParent == null) throw new ArgumentNullException("newParent");
			// The index is checked against the destination's count. A negative index means append,
			// so -1 places the object last in newParent.
			if(index > newParent.Count) throw new ArgumentOutOfRangeException("index", index, "Out of Range.");
			if(!Contains(obj)) throw new ArgumentException("Not a child!");
			if (index < 0)
			{
				index = newParent.Count;
			}
			//------------------------------------------------------------------------------
			if(obj.Parent == newParent)
			{
				if(obj.Index != index)
				{
					//------------------------------------------------------------------------------
					CreateMemento();
					//------------------------------------------------------------------------------
					int oldIndex = obj.Index;
					ChildrenBase.RemoveAt(oldIndex);
					if(oldIndex < index)
					{
						--index;
					}
					ChildrenBase.Insert(index, obj);
					// After the reorder, the object's Index is set explicitly to its new slot.
					obj.Index = index;
					//------------------------------------------------------------------------------
					if (name != null && name != obj.Name)
					{
						obj.SetName(name);
					}
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, index, oldIndex));
					//------------------------------------------------------------------------------
					UpdateTemplateStatus(obj);
				}
			}
			else
			{
				// Within the same container, the object itself is moved. CanMove is called with -1
				// because the target slot was already checked above.
				if(obj.Root.Container == newParent.Root.Container)
				{
					CanResult reason = new CanResult();
					if(!CanMove(obj, newParent, -1, reason))
					{
						throw new InvalidOperationException(reason.ToString());
					}
					AutomationComposite composite = obj as AutomationComposite;
					if(composite != null)
					{
						// Descendants are expanded before detaching, so every child of the moving
						// subtree is completed while it still has its old parent.
						composite.ExpandDescendants();
					}
					CreateMemento();
					int oldIndex = obj.Index;
					children.Remove(obj);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, oldIndex));
					//-------------------------------------------
					obj.SetParent(null);
					if (name != null && name != obj.Name)
					{
						obj.Name = name;
					}
					//-------------------------------------------
					ObjectManager om = ObjectStore.ObjectManager;
					AutomationComposite subject = Subject;
					if(subject != null)
					{
						AutomationObject subjectChild = subject.ChildrenBase[obj.Name];
						if(subjectChild != null && !subjectChild.TemplateObject)
						{
							AutomationObject newChild = om.CreateTransient(subjectChild, this);
							children.Add(newChild);
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, newChild.Index));
						}
					}
					if(children.Count == 0)
					{
						SetSystemSwitch(hasChildren, false);
					}
					//-------------------------------------------
					newParent.CreateMemento();
					if (newParent.children == null)
					{
						newParent.children = new ChildDictionary();
						newParent.SetSystemSwitch(hasChildren, true);
					}
					// CreateSystemName checks the name against newParent's children and adds the
					// InstanceId on a clash, so the moved object stays uniquely keyed in its new
					// dictionary.
					obj.SetName(newParent.CreateSystemName(obj));
					obj.SetParent(newParent);
					newParent.children.Insert(index, obj);
					// Notify opem of new nodes.
					newParent.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, obj.Index));
					//-------------------------------------------
					UpdateTemplateStatus(obj);
					//-------------------------------------------
					FinishMove(obj);
				}
				else
				{
					#region Mudança de Dac

					// Across containers, the object cannot be moved. A copy is made in the
					// destination root and inserted through newParent.Insert, with all of its
					// checks, and only then is the original removed.
					AutomationObject newObject = obj.Copy(newParent.Root);
					if (name != null && name != newObject.Name)
					{
						newObject.Name = name;
					}
					newParent.Insert(index, newObject);
					obj.Remove();

					#endregion
				}
			}
		}

		#endregion
		
		#region Replace

		public void Replace(AutomationObject oldObj, AutomationObject newObj)
		{
			//------------------------------------------------------------------------------
			if(oldObj == null) throw new ArgumentNullException("oldObj");
			if(newObj == null) throw new ArgumentNullException("newObj");
			//------------------------------------------------------------------------------
			if(oldObj == newObj) return;
			// As in Add, a replacement owned elsewhere is copied into this root first. CanReplace
			// therefore checks the object that will actually be stored.
			if(newObj.Parent != null || (newObj.Root != Root))
			{
				newObj = newObj.Copy(Root);
			}
			CanResult reason = new CanResult();
			if(!CanReplace(oldObj, newObj, reason))
			{
				throw new InvalidOperationException(reason.ToString());
			}
			//------------------------------------------------------------------------------
			TransactionDomain caller = CurrentTransactionDomain;
			IEnumerable<AutomationObject> descendants = null;
			AutomationComposite oldComp = oldObj as AutomationComposite;
			if(oldComp != null)
			{
				descendants = oldComp.Select();
			}
			//------------------------------------------------------------------------------
			CreateMemento(caller);
			//------------------------------------------------------------------------------
			newObj.SetName(oldObj.Name);
			newObj.SetParent(this);
			children[newObj.Name] = newObj;
			int index = newObj.Index;
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			//------------------------------------------------------------------------------
			AutomationComposite newComp = newObj as AutomationComposite;
			// Replacing runs on the new object and then on each existing descendant of the old
			// composite that has a counterpart at the same relative path in the new one.
			// GetExistingDescendants walks only children already in memory, so no loading is
			// triggered.
			newObj.Replacing(oldComp, newComp, oldObj);
			if(oldComp != null && newComp != null)
			{
				foreach(AutomationObject child in oldComp.GetExistingDescendants())
				{
					AutomationObject newChild = newComp.Select(oldComp.GetRelativePath(child));
					if(newChild != null)
					{
						newChild.Replacing(oldComp, newComp, child);
					}
				}
			}
			//------------------------------------------------------------------------------
			Removed(oldObj, descendants, caller);
			Added(newObj, index);
		}

		
		#endregion

		#region GetChildren
		#region Select

		/// <summary>
		/// Each call returns a new RecursiveCollection rooted at this composite. Remove, Replace,
		/// Override and Clear hold one of these as the descendant list passed to Removed.
		/// </summary>
		public IEnumerable<AutomationObject> Select()
		{
			return new Internal.ObjectStore.Model.Collections.RecursiveCollection<AutomationObject>(this);
		}
		
		public IEnumerable<T> Select<T>()
		{
			return new Internal.ObjectStore.Model.Collections.RecursiveCollection<T>(this);
		}

		public IEnumerable<T> Select<T>(bool inherited)
		{
			return new Internal.ObjectStore.Model.Collections.RecursiveCollection<T>(this, inherited);
		}

		#endregion
		#region GetChildren<T>

		public IEnumerable<T> GetChildren<T>() where T : class
		{
			foreach(AutomationObject child in this.ChildrenBase)
			{
				T result = child as T;
				if(result != null)
				{
					yield return result;
				}
			}
		}
		
		/// <summary>
		/// With inherited false, the match is exact. For an interface T, a child matches when its
		/// InterfaceType equals T; for a class T, its runtime type must equal T. Example:
		/// GetChildren&lt;IComposite&gt;(false) yields children whose InterfaceType is IComposite,
		/// which is what this class reports unless a subclass overrides it.
		/// </summary>
		public IEnumerable<T> GetChildren<T>(bool inherited) where T : class
		{
			if(inherited)
			{
				foreach(AutomationObject child in this.ChildrenBase)
				{
					T result = child as T;
					if(result != null)
					{
						yield return result;
					}
				}
			}
			else
			{
				if(typeof(T).IsInterface)
				{
					Type t = typeof(T);
					foreach(AutomationObject child in this.ChildrenBase)
					{
						if(child.InterfaceType == t)
						{
							yield return child as T;
						}
					}
				}
				else
				{
					Type t = typeof(T);
					foreach(AutomationObject child in this.ChildrenBase)
					{
						if(child.GetType() == t)
						{
							yield return child as T;
						}
					}
				}
			}
		}

		#endregion

		public IEnumerator<AutomationObject> GetEnumerator()
		{
			return this.ChildrenBase.GetEnumerator();
		}

		#endregion

		#region Indexers
	
		[Browsable(false)]
		public AutomationObject this[string name]
		{
			// Yields null for an unknown name; Subject lookups throughout this file rely on that.
			get
			{
				return ChildrenBase[name];
			}
			// For an unused name, the value is copied if owned elsewhere, renamed to the key and
			// added through Add. For an existing name, it goes through Replace, which also gives
			// the value the existing key's name.
			set
			{
				if (name == null) throw new ArgumentNullException("name");
				if (value == null) throw new ArgumentNullException("value");
				AutomationObject child = ChildrenBase[name];
				if(child == null)
				{
					if(value.Parent != null || (value.Root != Root))
					{
						value = value.Copy(Root);
					}
					value.SetName(name);
					Add(value);
				}
				else
				{
					Replace(child, value);
				}
			}
		}

		[Browsable(false)]
		public AutomationObject this[int index]
		{
			get
			{
				return ChildrenBase[index];
			}
			// Replaces the child at that position through Replace, with all its checks. The new
			// object inherits the old object's name.
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, "");
				Replace(ChildrenBase[index], value);
			}
		}
		#endregion

		#region RecursiveMethods
		/// <summary>
		/// Testa se o elemento possui filhos, sem recarregar os filhos do objeto.
		/// </summary>
		public bool HasChildren()
		{
			// In the DBInfo state the answer comes from the stored switch, so no children are
			// loaded.
			if(childrenStatus == ChildrenStatus.DBInfo)
			{ 
				return GetSystemSwitch(hasChildren);
			}
			// Reads the field directly rather than ChildrenBase, so this also avoids completion.
			// With no local children, it defers recursively to the Subject chain.
			if(children != null && children.Count > 0)
			{
				return true;
			}
			AutomationComposite subject = Subject;
			if(subject != null)
			{
				return subject.HasChildren();
			}
			return false;
		}

		/// <summary>
		/// Cria um novo objeto com o <see cref="Type"/> especificado, atribui o nome à ele
		/// e o adiciona à coleção de filhos
		/// </summary>
		public virtual T AddNew<T>(string name) where T : class
		{
			// Returns null when the created object is not a T. The object has still been added at
			// that point.
			return AddNew(typeof(T), name) as T;
		}

		/// <summary>
		/// Cria um novo objeto com o <see cref="Type"/> especificado, atribui o nome à ele
		/// e o adiciona à coleção de filhos
		/// </summary>
		public AutomationObject AddNew(Type type, string name)
		{
			// The object is created in this root with the requested name. Add may still rename it
			// on a clash, so read the returned object's Name.
			AutomationObject result = ObjectStore.ObjectManager.CreateObject(type, Root, name);
			Add(result);
			return result;
		}

		/// <summary>
		/// Permite que um objeto hereditário substitua a definição de um objeto.
		/// O objeto substituido pode ser um proxy (objeto de outro dac) ou um objeto pai do dac atual.
		/// </summary>
		/// <exception cref="ArgumentException"><paramref name="source"/> cannot override <paramref name="target"/>.</exception>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item><paramref name="source"/> is <b>null</b></item>
		/// <item><paramref name="target"/> is <b>null</b></item>
		/// </list>
		/// </exception>
		public AutomationObject Override(AutomationObject source, AutomationObject target)
		{
			#region Exceptions

			if (source == null) throw new ArgumentNullException("source");
			if (target == null) throw new ArgumentNullException("target");

			CanResult reason = new CanResult();
			if(!CanOverride(source, target, reason))
			{
				throw new ArgumentException(reason.ToString());
			}

			#endregion

			TransactionDomain caller = CurrentTransactionDomain;
			// The descendant list is taken from the target before it is replaced, so Removed can
			// report the target's whole subtree afterwards.
			IEnumerable<AutomationObject> descendants = null;
			AutomationComposite oldComp = target as AutomationComposite;
			if(oldComp != null)
			{
				descendants = oldComp.Select();
			}

			if(source.Parent != null || (source.Root != Root))
			{
				source = source.Copy(Root);
			}
			// Unlike Replace, the name and parent are set before CreateMemento. The dictionary
			// entry is then overwritten under the target's name, keeping its position.
			source.SetName(target.Name);
			source.SetParent(this);
			CreateMemento(caller);
			children[source.Name] = source;
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, source.Index));

			// The source is told it overrides the target, and the transaction domain records the
			// pair.
			source.Override(target);
			caller.OnOverride(source, target);
			
			// When the target is a valid composite, each of its valid descendants is matched by
			// relative path inside the source and overridden in turn. A path with no counterpart
			// in the source is skipped.
			if(target.IsValid && oldComp != null)
			{
				foreach(AutomationObject child in oldComp.GetRealDescendants())
				{
					string[] path = target.GetRelativePath(child);
					AutomationObject newChild = source.Select(path);
					if(newChild != null)
					{
						newChild.Override(child);
						caller.OnOverride(newChild, child);
					}
				}
			}

			Removed(target, descendants, caller);

			return source;
		}
		#endregion

		#region IsChanged
		public virtual bool IsChanged()
		{
			if(IsDirty) return true;
			// Children are inspected only when the root reports a change and children are not
			// still in the DBInfo state. The check recurses into composite children, stopping at
			// the first dirty object.
			if(Root.IsChanged() && childrenStatus != ChildrenStatus.DBInfo)
			{
				foreach(AutomationObject child in GetRealChildren())
				{
					AutomationComposite composite = child as AutomationComposite;
					if(composite != null && composite.IsChanged())
					{
						return true;
					}
					if(child.IsDirty)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Names

		/// <summary>
		/// When the old name is still a key, any entry registered under the new name must be
		/// transient. That entry is unregistered from the ObjectManager and disposed, and a
		/// non-transient one throws InvalidOperationException.
		/// </summary>
		internal void OnSystemNameUpdated(string oldName, AutomationObject child)
		{
			string newName = child.Name;
			if(children.Contains(oldName))
			{
				AutomationObject oldChild = children[newName];
				if(oldChild != null)
				{
					if(!oldChild.IsTransient)
					{
						throw new InvalidOperationException(oldChild + " not a proxy.");
					}
					ObjectStore.ObjectManager.UnregisterObject(oldChild);
					oldChild.Dispose();
				}
			}
		}

		#endregion

		#region ChildrenStatus
		internal ChildrenStatus ChildrenStatus
		{
			get{ return this.childrenStatus; }
		}
		#endregion

		#region Methods
		
		/// <summary>Método importante para construção do objeto</summary>
		internal void LoadChild(AutomationObject child, int index)
		{
			//-----------------------------------------------------------------------------
			if(childrenStatus == ChildrenStatus.DBInfo)
			{
				// The first loaded child moves the status from DBInfo to Loading, and
				// ChildrenLoaded later moves it to Loaded.
				childrenStatus = ChildrenStatus.Loading;
			}
			//-----------------------------------------------------------------------------
			if(children == null)
			{
				children = new ChildDictionary();
			}
			//-----------------------------------------------------------------------------
			if(index < children.Count)
			{
				if(children[index] == null)
				{
					children[index] = child;
				}
				else
				{
					children.Insert(index, child);
				}
			}
			else
			{
				for(int i = children.Count; i < index; i++)
				{
					children.Add(null);
				}
				children.Add(child);
			}
		}

		/// <summary>
		/// Indica que todos os filhos foram carregados, e que nenhum filho será incluído.
		/// </summary>
		internal void ChildrenLoaded()
		{
			// Has an effect only while Loading. Other states stay as they are.
			if(childrenStatus == ChildrenStatus.Loading)
			{
				childrenStatus = ChildrenStatus.Loaded;
			}
		}

		/// <summary>
		/// Esse método é util quando não sabe se o filho já foi importado ou nao.
		/// </summary>
		internal void ImportChild(AutomationObject obj)
		{
			//-----------------------------------------------------------------------------
			CanResult reason = new CanResult();
			// Uses the object overload of CanAdd, so cycle, container and module-head rules all
			// apply. A failure throws.
			if(!CanAdd(obj, reason))
			{
				throw new InvalidOperationException(reason.ToString());
			}
			//-----------------------------------------------------------------------------
			if(this.Root.IsDescendant(this))
			{
				CreateMemento();
			}
			//-----------------------------------------------------------------------------
			if(obj.Parent == null)
			{
				obj.InitParent(this);
			}
			//-----------------------------------------------------------------------------
			if(children == null)
			{
				// Creating the first dictionary here also marks the composite as Loaded and
				// initializes the hasChildren switch.
				children = new ChildDictionary();
				childrenStatus = ChildrenStatus.Loaded;
				InitSwitch(hasChildren, true);
			}
			//-----------------------------------------------------------------------------
			if(children.Contains(obj.Name))
			{
				children[obj.Name] = obj;
			}
			else
			{
				children.Add(obj);
			}
		}

		/// <summary>
		/// Walks the subtree breadth-first only to touch ChildrenBase on every composite, which
		/// forces CompleteChildren all the way down. The results are discarded.
		/// </summary>
		internal void Load()
		{
			Queue<AutomationComposite> queue = new Queue<AutomationComposite>();
			queue.Enqueue(this);
			while(queue.Count > 0)
			{
				foreach(AutomationObject child in queue.Dequeue().ChildrenBase)
				{
					AutomationComposite composite = child as AutomationComposite;
					if(composite != null)
					{
						queue.Enqueue(composite);
					}
				}
			}
		}

		internal ChildDictionary GetRealChildren()
		{
			ChildDictionary result = new ChildDictionary();
			ObjectManager om = ObjectStore.ObjectManager;
			// In the DBInfo state the ObjectManager is asked to fill the children first. The rest
			// reads the field directly, so the Subject's children are not merged here.
			if(childrenStatus == ChildrenStatus.DBInfo)
			{
				om.OnEmptyChildren(this);
			}
			if(children != null)
			{
				foreach(AutomationObject child in children)
				{
					// The result is a new dictionary holding only valid children, so changing it
					// does not affect this composite.
					if(child.IsValid)
					{
						result.Add(child);
					}
				}
			}
			return result;
		}
		#endregion

		#region GetDescendants
		/// <summary>
		/// Returns valid descendants in depth-first pre-order. An invalid child is skipped together
		/// with its whole subtree.
		/// </summary>
		internal ICollection<AutomationObject> GetRealDescendants()
		{
			List<AutomationObject> list = new List<AutomationObject>();
			GetRealDescendantsBase(this, list);
			return list.AsReadOnly();
		}

		/// <summary>
		/// Retorna os filhos que já possui Memento. Sem recria-los do banco de dados.
		/// </summary>
		internal ICollection<AutomationObject> GetExistingDescendants()
		{
			List<AutomationObject> list = new List<AutomationObject>();
			GetExistingDescendantsBase(this, list);
			return list.AsReadOnly();
		}

		private void GetRealDescendantsBase(AutomationComposite parent, List<AutomationObject> list)
		{
			foreach(AutomationObject child in parent.ChildrenBase)
			{
				if(child.IsValid)
				{
					list.Add(child);
					AutomationComposite childComp = child as AutomationComposite;
					// The field test avoids recursing into composites with no loaded children.
					// Inside the recursion, ChildrenBase completes the child before its children
					// are listed.
					if(childComp != null && childComp.children != null && childComp.children.Count > 0)
					{
						GetRealDescendantsBase(childComp, list);
					}
				}
			}
		}

		private void GetExistingDescendantsBase(AutomationComposite parent, List<AutomationObject> list)
		{
			if(parent.children!=null)
			{
				foreach(AutomationObject child in parent.children)
				{
					list.Add(child);
					AutomationComposite childComp = child as AutomationComposite;
					if(childComp !=null)
					{
						GetExistingDescendantsBase(childComp, list);
					}

				}
			}
		}
		
		#endregion
		
		#region Removed/Added/Moved

		/// <summary>
		/// Descendants are reported to the transaction domain and told Removed before the object
		/// itself. The object is detached and told Removed only if it is still valid. Leaf objects
		/// pass null as the composite argument.
		/// </summary>
		private static void Removed(AutomationObject obj, IEnumerable<AutomationObject> descendants, TransactionDomain caller)
		{
			#region Descendantes

			if(descendants != null)
			{
				foreach(AutomationObject desc in descendants)
				{
					caller.OnObjectRemoved(desc);
					//--------------------------------------------
					desc.Removed(obj as AutomationComposite);
				}
			}

			#endregion

			caller.OnObjectRemoved(obj);
			if(obj.IsValid)
			{
				obj.SetParent(null);
				//--------------------------------------------
				obj.Removed(obj as AutomationComposite);
			}
		}

		private void Added(AutomationObject obj, int index)
		{
			// Added notifications go out only when the object's top ancestor is the root, meaning
			// it is attached to the root's tree. The object and then every descendant,
			// breadth-first through ChildrenBase, receive Added with this composite.
			if(obj.GetTop() == obj.Root)
			{
				obj.Added(this);
				AutomationComposite comp = obj as AutomationComposite;
				if(comp != null)
				{
					Queue<AutomationComposite> queue = new Queue<AutomationComposite>();
					queue.Enqueue(comp);
					while(queue.Count > 0)
					{
						comp = queue.Dequeue();
						foreach(AutomationObject child in comp.ChildrenBase)
						{
							child.Added(this);
							AutomationComposite childComp = child as AutomationComposite;
							if(childComp != null)
							{
								queue.Enqueue(childComp);
							}
						}
					}
				}
			}
			// Template roots form a trailing block among siblings, which OnValidate checks. A
			// child placed right after a template root becomes one too. Example: for [A, T1, T2],
			// an object added at index 3 is marked TemplateRoot. Index 0 has no predecessor and is
			// skipped.
			if (index > 0 && children[index - 1].TemplateRoot)
			{
				obj.TemplateRoot = true;
			}
		}

		private void FinishMove(AutomationObject obj)
		{
			// Called on the composite the object left, after SetParent has already pointed the
			// object at its new parent.
			AutomationComposite oldParent = obj.Parent;
			// Notify new parent.
			obj.Moved(this, oldParent);
			AutomationComposite composite = obj as AutomationComposite;
			if(composite != null)
			{
				foreach(AutomationObject child in composite.GetRealDescendants())
				{
					if(child.IsValid)
					{
						child.Moved(this, oldParent);
					}
				}
			}
		}

		#region TemplateStatus

		/// <summary>
		/// Applies only to catalog objects. A template root under a template parent, or followed by
		/// a non-root sibling, loses the flag. A non-root preceded by a template root gains it.
		/// </summary>
		private static void UpdateTemplateStatus(AutomationObject obj)
		{
			// O item a ser movido não é um template raiz, e seu pai é um template. Logo,
			// o novo seto de obj é um template
			if(obj.IsCatalogObject)
			{
				if (obj.TemplateRoot)
				{
					if (obj.Parent != null && obj.Parent.TemplateObject)
					{
						obj.TemplateRoot = false;
						return;
					}
					AutomationObject nextSibling = obj.NextSibling();
					if (nextSibling != null && !nextSibling.TemplateRoot)
					{
						obj.TemplateRoot = false;
						return;
					}
				}
				else
				{
					AutomationObject previousSibling = obj.PreviousSibling();
					if (previousSibling != null && previousSibling.TemplateRoot)
					{
						obj.TemplateRoot = true;
					}
				}
			}
		}
		#endregion
		#endregion

		#region Métodos

		#region CloneChildren
		/// <summary>
		/// Null when this composite has no children dictionary. The copy constructor assigns the
		/// result directly to its own field.
		/// </summary>
		private ChildDictionary CloneChildren()
		{
			if(children != null)
			{
				return new ChildDictionary(children);
			}
			return null;
		}
		#endregion

		#region ContainsTemplates
		/// <summary>
		/// Breadth-first search limited to valid catalog composites. It returns true at the first
		/// TemplateRoot child and enqueues only valid composites that have children.
		/// </summary>
		private bool ContainsTemplates()
		{
			if (IsValid && IsCatalogObject)
			{
				Queue queue = new Queue();
				queue.Enqueue(this);
				while (queue.Count > 0)
				{
					foreach (AutomationObject child in ((AutomationComposite)queue.Dequeue()).ChildrenBase)
					{
						if (child.TemplateRoot)
						{
							return true;
						}

						AutomationComposite composite = child as AutomationComposite;
						if (composite != null && composite.IsValid && composite.Count > 0)
						{
							queue.Enqueue(child);
						}
					}
				}
			}
			return false;
		}
		#endregion

		#region OnAdded
		protected override void OnAdded(AutomationComposite position)
		{
			base.OnAdded(position);
			AutomationComposite subject = Subject;
			if(subject != null)
			{
				// Only ever turns the switch on. When the Subject declares children but this
				// composite does not, this composite adopts the Subject's flag.
				if(!GetSystemSwitch(hasChildren) && subject.GetSystemSwitch(hasChildren))
				{
					SetSystemSwitch(hasChildren, true);
				}
			}
		}
		#endregion

		#region OnCanX

		/// <summary>
		/// Extension hooks that run as the last step of the matching CanX method, after all
		/// structural checks pass. Subclasses override them to add rules and can write into reason.
		/// The defaults allow everything.
		/// </summary>
		protected virtual bool OnCanAdd(Type type, CanResult reason)
		{
			return true;
		}

		protected virtual bool OnCanAdd(AutomationObject obj, CanResult reason)
		{
			return true;
		}

		protected virtual bool OnCanMove(AutomationObject child, AutomationComposite newParent, int index, CanResult reason)
		{
			return true;
		}

		protected virtual bool OnCanRemove(AutomationObject obj, CanResult reason)
		{
			return true;
		}

		protected virtual bool OnCanReplace(AutomationObject oldObj, AutomationObject newObj, CanResult reason)
		{
			return true;
		}

		protected virtual bool OnCanOverride(AutomationObject source, AutomationObject target, CanResult reason)
		{
			return true;
		}

		#endregion
		#region OnChangeState
		/// <summary>
		/// Restores the child list from a memento of the same type. The cast result is used without
		/// a null check, so a memento that is not an AutomationComposite fails here.
		/// </summary>
		protected override void SetState(AutomationObject memento)
		{
			base.SetState(memento);
			AutomationComposite mementoComposite = memento as AutomationComposite;
			//--------------------------------------------------------------------
			this.childrenStatus = mementoComposite.childrenStatus;
			//--------------------------------------------------------------------
			ChildDictionary source = mementoComposite.ChildrenBase;
			//
			if(children == null)
			{
				if(source == null) return;
				children = new ChildDictionary(source.Count);
			}
			// Remove todo objeto que não esteja na coleção.
			for(int index = 0; index < children.Count; )
			{
				if(source.Contains(children[index]))
				{
					index++;
				}
				else 
				{
					children.RemoveAt(index);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
				}
			}
			// Copia os filhos do memento no objeto principal.
			int mementoIndex = 0;
			// Second phase: place each memento child at its memento position. For current [A,C]
			// and memento [A,B,C], B is missing and is inserted at 1. For current [B,A] and
			// memento [A,B], A is found at 1 > 0, so it is removed and reinserted at 0. Each
			// change raises a matching ListChanged event.
			foreach(AutomationObject obj in source)
			{
				int currentIndex = children.IndexOf(obj);
				
				// Se o mesmo não existir, adiciona.
				if(currentIndex != mementoIndex)
				{
					if(currentIndex < 0)
					{
						if(mementoIndex < children.Count && !source.Contains(children[mementoIndex]))
						{
							children[mementoIndex] = obj;
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, mementoIndex));
						}
						else if(mementoIndex < children.Count)
						{
							children.Insert(mementoIndex, obj);
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, mementoIndex));
						}
						else
						{
							children.Add(obj);
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, children.Count - 1));
						}
					}
					else if(currentIndex > mementoIndex)
					{
						children.RemoveAt(currentIndex);
						children.Insert(mementoIndex, obj);
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, mementoIndex, currentIndex));
					}
					else if(mementoIndex < children.Count)
					{
						children.RemoveAt(currentIndex);
						children.Insert(mementoIndex, obj);
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, mementoIndex, currentIndex));
					}
					else
					{
						children.RemoveAt(currentIndex);
						children.Add(obj);
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, children.Count - 1, currentIndex));
					}
				}
				mementoIndex++;
			}
		}
		#endregion
		#region OnUpdate
		/// <summary>
		/// Reconciles children after the subject changes. A non-composite subject leaves the
		/// children untouched. Each child's base object is refreshed first, and transient children
		/// whose subject is missing or removed are collected.
		/// </summary>
		protected override void OnUpdate(AutomationObject subject)
		{
			base.OnUpdate(subject);

			AutomationComposite compSubject = subject as AutomationComposite;
			if(compSubject == null)
			{
				return;
			}

			ObjectManager om = ObjectStore.ObjectManager;
			TransactionDomain caller = CurrentTransactionDomain;

			// Procura e remove alterações no server. Ou seja: remove filhos que não existem mais.
			ArrayList remove = new ArrayList();
			foreach(AutomationObject child in ChildrenBase)
			{
				child.UpdateBaseObject();
				if(child.IsTransient)
				{
					AutomationObject childSubject = child.Subject;
					if(childSubject == null || childSubject.IsRemoved)
					{
						// Transient and subject is not valid.
						remove.Add(child);
					}
				}
				AutomationComposite comp = child as AutomationComposite;
				if(comp != null)
				{
					// Composite children prune their own invalid transients recursively during the
					// same pass.
					comp.RemoveInvalidProxies(om, caller);
				}
			}
			// Removal is deferred until after enumeration so ChildrenBase is not modified while it
			// is being iterated. Descendants are reported to the transaction domain before the
			// child itself, and no ListChanged events are raised.
			foreach(AutomationObject child in remove)
			{
				AutomationComposite comp = child as AutomationComposite;
				if(comp != null)
				{
					foreach(AutomationObject desc in comp.GetExistingDescendants())
					{
						caller.OnObjectRemoved(desc);
					}
				}
				children.Remove(child);
				caller.OnObjectRemoved(child);
			}

			// Each non-template subject child with no local child of the same name gets a
			// transient copy appended at the end.
			foreach(AutomationObject item in compSubject.ChildrenBase)
			{
				if(!item.TemplateObject)
				{
					AutomationObject oldItem = this.ChildrenBase[item.Name];
					if(oldItem == null)
					{
						oldItem = om.CreateTransient(item, this);
						if(children == null)
						{
							children = new ChildDictionary();
							InitSwitch(hasChildren, true);
						}
						children.Add(oldItem);
					}
				}
			}
			// The switch is re-initialized from the final count, and an empty collection is reset
			// to null.
			if(Count > 0)
			{
				InitSwitch(hasChildren, true);
			}
			else
			{
				children = null;
				InitSwitch(hasChildren, false);
			}
		}
		#endregion
		
		#region OnValidate

		protected override void OnValidate(ValidationReport report)
		{
			if(report == null) throw new ArgumentNullException("report");
			
			base.OnValidate(report);

			ChildDictionary list = ChildrenBase;

			// The switch check runs only for valid objects. Reading ChildrenBase here completes
			// the children before validation.
			bool repairSwitch = false;
			if(IsValid && ((list.Count > 0) != GetSystemSwitch(hasChildren)))
			{
				report.ReportError(this, "Inconsistent declaration about children availability.");
				repairSwitch = true;
			}
			
			foreach(AutomationObject child in list)
			{
				if(child == null)
				{
					report.ReportError(this, "Contains invalid child (null reference).");
					continue;
				}
				if(child.Parent == null)
				{
					report.ReportError(this, "Contains child {0} with invalid parent (null reference).", child);
				}
				else if(child.Parent != this)
				{
					report.ReportError(this, "Contains child {0}, with unexpected parent {1}.", child, child.Parent.ToString());
				}
				ValidateChild(child, report);
			}

			// Testa se as definições de ordem estão válidas.
			bool repairIndex = false;
			// Indexes must equal positions. Example: for children [A, B] where B.Index is 3, the
			// error reports default index 3 against current index 1, and RepairIndex is requested.
			int currentIndex = 0;
			foreach(AutomationObject child in ChildrenBase)
			{
				if(child.Index != currentIndex)
				{
					repairIndex = true;
					report.ReportError(this, "Child {0} has default index {1}; current index is {2}.", child, child.Index, currentIndex);
				}
				currentIndex++;
			}
			// Verifica se os templates raizes estão bem construidos.
			if (IsCatalogObject)
			{
				// Catalog children must keep template roots in a trailing block. A template root
				// followed by a non-root is reported on the child; a non-root preceded by a
				// template root is reported on that predecessor. Either case requests RepairIndex.
				foreach(AutomationObject child in ChildrenBase)
				{
					AutomationObject nextSibling = child.NextSibling();
					AutomationObject previousSibling = child.PreviousSibling();
					if (child.TemplateRoot)
					{
						if (nextSibling != null && !nextSibling.TemplateRoot)
						{
							repairIndex = true;
							report.ReportError(child, "Invalid template position. Next sibling {0} is not a template.", nextSibling);
						}
					}
					// Verificação dos templates que não são raizes.
					else if (!child.TemplateRoot)
					{
						if (previousSibling != null && previousSibling.TemplateRoot)
						{
							repairIndex = true;
							report.ReportError(previousSibling, "Invalid template position. Next sibling {0} is not a template.", child);
						}
					}
				}
			}
			

			// Repairs run only when the report asks for them. Each repair adds an information
			// entry after the error entries.
			if(report.Repair)
			{
				if(repairSwitch)
				{
					RepairHasChildren();
					report.ReportInformation(this, "Declaration about children availability repaired.");
				}
				if(repairIndex)
				{
					RepairIndex();
					report.ReportInformation(this, "Indexing repaired.");
				}
			}
		}
		#endregion

		internal void UpdateChildren()
		{
			ObjectManager om = ObjectStore.ObjectManager;
			// Tratamento para quando está alterando um objeto (e o mesmo é movido para outro Dac, e
			// retorna alterado novamente).
			if(childrenStatus >= ChildrenStatus.Finished)
			{
				if(this.children != null)
				{
					List<AutomationObject> remove = new List<AutomationObject>();
					foreach(AutomationObject child in children)
					{
						if(child.IsTransient)
						{
							remove.Add(child);
						}
					}
					foreach(AutomationObject child in remove)
					{
						this.children.Remove(child);
					}
				}
				childrenStatus = ChildrenStatus.Loaded;
			}

			#region Atualiza os filhos

			if(childrenStatus == ChildrenStatus.Loaded)
			{
				AutomationComposite subject = Subject;
				if(!IsRemoved && subject != null && ModuleHead != null)
				{
					// Rebuilds in Subject order. Existing children with a matching name are
					// reused, missing ones come from GetTransient, and leftover local children are
					// appended. Example: old [X, L] with subject [X, Y] becomes [X, Y, L], where Y
					// is transient.
					ChildDictionary oldChildren = (this.children != null) ? this.children : new ChildDictionary();
					this.children = new ChildDictionary();
					InitSwitch(hasChildren, true);
					foreach(AutomationObject updatedChild in subject.ChildrenBase)
					{
						if(updatedChild.TemplateObject)
						{
							continue;
						}
						AutomationObject child = oldChildren[updatedChild.Name];
						if(child == null)
						{
							AutomationObject newChild = om.GetTransient(updatedChild, this);

							// If the status reaches Finished during the GetTransient call, the
							// method returns at once and skips the remaining children, the
							// OnChildrenFinished call and the empty-collection cleanup.
							if(childrenStatus >= ChildrenStatus.Finished)
							{
								return;
							}
							
							this.children.Add(newChild);
						}
						else
						{
							this.children.Add(child);
							oldChildren.Remove(child);
						}
					}
					foreach(AutomationObject child in oldChildren)
					{
						this.children.Add(child);
					}
				}
				// Every Loaded composite ends Finished, and the ObjectManager is notified whether
				// or not a rebuild took place.
				childrenStatus = ChildrenStatus.Finished;
				om.OnChildrenFinished(this);
			}

			#endregion

			#region Remove o dicionario se vazio

			// An empty result resets the field to null and initializes the switch to false.
			if(children == null || children.Count == 0)
			{
				children = null;
				InitSwitch(hasChildren, false);
			}

			#endregion
		}

		#region Métodos auxiliares

		/// <summary>Cria um nome de sistema, para caso o usuario não o forneça.</summary>
		private string CreateSystemName(AutomationObject obj)
		{
			// Same rule as Add: use the type name when there is no name, and add the InstanceId
			// when the name is taken. Contains reads ChildrenBase, so the check runs against
			// completed children.
			string name = obj.Name;
			if(string.IsNullOrEmpty(name))
			{
				name = obj.GetType().Name;
			}
			if(Contains(name))
			{
				name += obj.InstanceId.ToString(CultureInfo.InvariantCulture);
			}
			return name;
		}

		/// <summary>
		/// Every access runs CompleteChildren, which does nothing once the status is Finished or
		/// beyond. When the field is null, a fresh empty dictionary is returned, so anything
		/// written into that dictionary is not kept by this composite.
		/// </summary>
		private ChildDictionary ChildrenBase
		{
			get
			{
				CompleteChildren();
				return children != null ? children : new ChildDictionary();
			}
		}

		/// <summary>
		/// Checks only the children already in memory and never triggers loading.
		/// </summary>
		internal bool Available(string name)
		{
			return children != null && children.Contains(name);
		}

		/// <summary>
		/// Children are grouped by expected order: names known to the Subject first, then local
		/// ones, then templates. The method counts and logs each child whose Index differs from its
		/// expected position, skipping transient ones in the first group, and adds the count
		/// returned by the Subject's own call.
		/// </summary>
		internal int RepairIndex()
		{
			int result = 0;
			
			ArrayList exist = new ArrayList();
			ArrayList notexist = new ArrayList();
			ArrayList template = new ArrayList();
			AutomationComposite subject = Subject;
			foreach(AutomationObject child in ChildrenBase)
			{
				if(subject != null && subject.Contains(child.Name))
				{
					exist.Add(child);
				}
				else if(child.TemplateObject)
				{
					template.Add(child);
				}
				else
				{
					notexist.Add(child);
				}
			}

			// Example: children [A, L, T], where A exists in the Subject, L is local and T is a
			// template, expect indexes 0, 1 and 2. If L.Index is 2, one info message is written
			// and the result grows by 1.
			int index = 0;
			//------------------------------------------------------------------------------
			if(subject != null)
			{
				result += subject.RepairIndex();
				foreach(AutomationObject child in exist)
				{
					//------------------------------------------------------------------------------
					if(!child.IsTransient && child.Index != index)
					{
						int i = child.Index;
						ObjectStore.WriteInfo(ModelResources.RepairIndex, child.ToString(), i.ToString(CultureInfo.InvariantCulture), index.ToString(CultureInfo.InvariantCulture));
						result += +1;
					}
					index++;
				}
			}
			foreach(AutomationObject child in notexist)
			{
				if(child.Index != index)
				{
					int i = child.Index;
					ObjectStore.WriteInfo(ModelResources.RepairIndex, child.ToString(), i.ToString(CultureInfo.InvariantCulture), index.ToString(CultureInfo.InvariantCulture));
					result += +1;
				}
				index++;
			}

			// Testa se os objetos templates foram reindexados em #Children (isso antes do #Children jájá ser recriado).
			foreach(AutomationObject obj in template)
			{
				if(obj.Index != index)
				{
					int i = obj.Index;
					ObjectStore.WriteInfo(ModelResources.RepairIndex, obj.ToString(), i.ToString(CultureInfo.InvariantCulture), index.ToString(CultureInfo.InvariantCulture));
					result += +1;
				}
				index++;
			}

			return result;
		}

		/// <summary>
		/// Walks from this composite up through its parents. A module head matches its ModuleType,
		/// and an exemplar head matches its OriginalModuleType, either by reference or when the
		/// given type is a subtype of it.
		/// </summary>
		private bool IsDeclaringModuleType(ModuleType moduleType)
		{
			for(AutomationObject current = this; current != null; current = current.Parent)
			{
				AutomationModule module = current as AutomationModule;
				if(module != null)
				{
					if(module.IsModuleHead)
					{
						ModuleType declaredType = module.ModuleType;
						if(object.ReferenceEquals(moduleType, declaredType) || moduleType.IsSubtypeOf(declaredType))
						{
							return true;
						}
					}
					else if(module.IsExemplarHead)
					{
						ModuleType originalType = module.OriginalModuleType;
						if(object.ReferenceEquals(moduleType, originalType) || moduleType.IsSubtypeOf(originalType))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		#endregion

		#region Auto Repair

		private void RepairHasChildren()
		{
			if (this.IsValid)
			{
				// Only valid, finished composites are repaired. The switch is set from
				// HasChildren, which with children loaded reflects the real children or, failing
				// those, the Subject's.
				if (childrenStatus >= ChildrenStatus.Finished)
				{
					if (this.GetSystemSwitch(hasChildren) != this.HasChildren())
					{
						this.SetSystemSwitch(hasChildren, this.HasChildren());
					}
				}
			}
		}

		private void ValidateChild(AutomationObject obj, ValidationReport report)
		{
			// A root object is never allowed as a child, so it is reported as an invalid type.
			if(obj is AutomationRoot)
			{
				report.ReportError(this, "Contains child {0} with invalid type {1}.", obj, obj.GetType());
			}
		}
		#endregion

		#region RemoveInvalidProxies
		/// <summary>
		/// Primeiro método a ser chamado na rotina de arranjos do catálogo. Responsável por eliminar todos objetos
		/// que não existem no catálogo. Esse métod é propagado (ele eh chamado recursivamente).
		/// </summary>
		private void RemoveInvalidProxies(ObjectManager om, TransactionDomain caller)
		{
			// Lista para remover o que deve ser removido.
			ArrayList remove = new ArrayList();
			// Same pruning as OnUpdate, applied recursively. Each child's base object is
			// refreshed, and transient children whose subject is missing or removed are collected
			// for removal after the loop.
			foreach(AutomationObject child in ChildrenBase)
			{
				child.UpdateBaseObject();
				if(child.IsTransient)
				{
					AutomationObject childSubject = child.Subject;
					if(childSubject == null || childSubject.IsRemoved)
					{
						remove.Add(child);
					}
				}
				AutomationComposite comp = child as AutomationComposite;
				if(comp != null)
				{
					comp.RemoveInvalidProxies(om, caller);
				}
			}
			foreach(AutomationObject child in remove)
			{
				AutomationComposite comp = child as AutomationComposite;
				if(comp != null)
				{
					foreach(AutomationObject desc in comp.GetExistingDescendants())
					{
						caller.OnObjectRemoved(desc);
					}
				}
				// Removing a transient child calls OnChangingTransient, while other children take
				// a memento before the collection changes.
				if(child.IsTransient)
				{
					OnChangingTransient();
				}
				else
				{
					CreateMemento();
				}
				children.Remove(child);
				caller.OnObjectRemoved(child);
			}
			//------------------------------------------------------------------------------
			if(Count > 0)
			{
				SetSystemSwitch(hasChildren, true);
			}
			else
			{
				children = null;
				SetSystemSwitch(hasChildren, false);
			}
		}
		#endregion

		#region ExpandDescendants

		private void ExpandDescendants()
		{
			// Skipped entirely once this composite is Expanded, in which case descendants are not
			// revisited. Otherwise, breadth-first, each composite's children are completed through
			// ChildrenBase and the composite is then marked Expanded.
			if(childrenStatus != ChildrenStatus.Expanded)
			{
				Queue queue = new Queue();
				queue.Enqueue(this);
				while(queue.Count > 0)
				{
					AutomationComposite comp = queue.Dequeue() as AutomationComposite;
					foreach(AutomationObject child in comp.ChildrenBase)
					{
						if(child is AutomationComposite)
						{
							queue.Enqueue(child);
						}
					}
					comp.childrenStatus = ChildrenStatus.Expanded;
				}
			}
		}
		#endregion

		#region Persist - Métodos Internos

		internal void CompleteChildren()
		{
			// Runs only below Finished, so repeated ChildrenBase reads do no further work. In the
			// DBInfo state the ObjectManager first fills the children from storage.
			if(childrenStatus < ChildrenStatus.Finished)
			{
				ObjectManager om = ObjectStore.ObjectManager;
				//------------------------------------------------------------------------
				if(childrenStatus == ChildrenStatus.DBInfo)
				{
					om.OnEmptyChildren(this);
				}
				//------------------------------------------------------------------------
				AutomationComposite subject = Subject;
				if(!IsRemoved && subject != null && ModuleHead != null)
				{
					// instanciar o dictionary se for nulo.
					if(children == null)
					{
						children = new ChildDictionary();
					}
					// O while nao deve existir aqui, pois no while está sendo adicionado objetos na children.
					int index = 0;
					// Merges the Subject's non-template children by position. The index counts
					// only those children. A missing name gets a transient copy, which fills a
					// null slot or is inserted at the index. A present name whose slot at the
					// index is null removes that slot and retries the same index.
					foreach(AutomationObject updatedChild in subject.ChildrenBase)
					{
						if(!updatedChild.TemplateObject)
						{
							if(!children.Contains(updatedChild.Name))
							{
								AutomationObject child = om.CreateTransient(updatedChild, this);
								// Example: subject [A, B, C] and children [A, null, C] where B is
								// missing. At index 1 the slot is null, so the new transient B
								// fills it, giving [A, B, C].
								if(index < children.Count)
								{
									if(children[index] == null)
									{
										children[index] = child;
									}
									else
									{
										children.Insert(index, child);
									}
								}
								else
								{
									children.Add(child);
								}
							}
							else if(index < children.Count)
							{
								if(children[index] == null)
								{
									children.RemoveAt(index);
									index--;
								}
							}
							index++;
						}
					}
					// An empty result resets the field to null. The hasChildren switch is not
					// changed here.
					if(children.Count == 0)
					{
						children = null;
					}
				}
				// Reached for every composite below Finished, even without a Subject.
				// OnChildrenFinished is called after the status changes.
				childrenStatus = ChildrenStatus.Finished;
				om.OnChildrenFinished(this);
			}
		}
		#endregion
		#endregion
		#endregion

		#region IList<IObject> Members

		public IList<IObject> Children
		{
			// Returns the dictionary from ChildrenBase, which is a fresh empty one when there are
			// no children.
			get { return ChildrenBase; }
		}

		bool IComposite.CanAdd(IObject obj, CanResult reason)
		{
			// The 'as' cast turns a foreign IObject into null, and CanAdd then throws
			// ArgumentNullException. The other explicit members use direct casts, which throw
			// InvalidCastException.
			return this.CanAdd(obj as AutomationObject, reason);
		}

		bool IComposite.CanRemove(IObject obj, CanResult reason)
		{
			return this.CanRemove((AutomationObject) obj, reason);
		}

		bool IComposite.CanMove(IObject obj, IComposite newParent, int index, CanResult reason)
		{
			// The requested index is not forwarded; -1 is passed to the class method.
			return this.CanMove((AutomationObject) obj, (AutomationComposite) newParent, -1, reason);
		}

		bool IComposite.CanOverride(IObject source, IObject target, CanResult reason)
		{
			return this.CanOverride((AutomationObject) source, (AutomationObject) target, reason);
		}

		#endregion

		#region IList<IObject> Members

		IObject IComposite.this[string name]
		{
			get
			{
				return this[name];
			}
			set
			{
				this[name] = (AutomationObject)value;
			}
		}

		public virtual IProperty CreateProperty<T>(string name, T value)
		{
			if(name == null) throw new ArgumentNullException("name");
			// The name must be free among the completed children. The Property is then created and
			// added through AddNew, so the usual Add checks also apply.
			if(this.Contains(name)) throw new ArgumentException("Name already used.");
			
			Property prop = AddNew<Property>(name);
			// For a value-type T, the boxed value is never null, so CreateProperty("Speed", 0)
			// still assigns 0. Only a null reference skips the assignment.
			if(value != null)
			{
				prop.Value = value;
			}
			return prop;
		}

		IObject IComposite.Add(IObject obj)
		{
			return Add((AutomationObject)obj);
		}

		void IComposite.Move(IObject obj, IComposite newParent, int index)
		{
			Move((AutomationObject) obj, (AutomationComposite) newParent, index);
		}

		void IComposite.Override(IObject source, IObject target)
		{
			Override((AutomationObject) source, (AutomationObject) target);
		}

		IObject IComposite.AddNew(Type type, string name)
		{
			return AddNew(type, name);
		}

		public T GetFirstChild<T>() where T : class
		{
			return GetChild(typeof(T)) as T;
		}

		void IList<AutomationObject>.Insert(int index, AutomationObject item)
		{
			Insert(index, item);
		}

		void ICollection<AutomationObject>.Add(AutomationObject item)
		{
			Add(item);
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void CopyTo(AutomationObject[] array, int arrayIndex)
		{
			ChildrenBase.CopyTo(array, arrayIndex);
		}

		public int IndexOf(IObject item)
		{
			return IndexOf(item as AutomationObject);
		}

		public void Insert(int index, IObject item)
		{
			Insert(index, (AutomationObject)item);
		}

		public void RemoveAt(int index)
		{
			// Resolves the child at the position, then goes through Remove, so CanRemove applies
			// and a failure throws.
			AutomationObject obj = this[index];
			Remove(obj);
		}

		IObject IList<IObject>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (AutomationObject) value;
			}
		}

		public void Add(IObject item)
		{
			throw new NotSupportedException("The method is not supported.");
		}

		public bool Contains(IObject item)
		{
			return Contains(item as AutomationObject);
		}

		void ICollection<IObject>.CopyTo(IObject[] array, int arrayIndex)
		{
			throw new NotSupportedException("The method is not supported."); 
		}

		public bool Remove(IObject item)
		{
			Remove((AutomationObject) item);
			// Remove throws instead of returning false. The result reflects whether the item is
			// still a child afterwards, which can be true when the Subject re-adds a transient
			// child under the same name.
			return !Contains(item);
		}

		IEnumerator<IObject> IEnumerable<IObject>.GetEnumerator()
		{
			return ((IEnumerable<IObject>)ChildrenBase).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IList Members

		int IList.Add(object value)
		{
			// Add may store a copy rather than the passed object, so the index is looked up for
			// the returned object.
			AutomationObject obj = Add((AutomationObject) value);
			return IndexOf(obj);
		}

		bool IList.Contains(object value)
		{
			return Contains(value as AutomationObject);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as AutomationObject);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (AutomationObject) value);
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		void IList.Remove(object value)
		{
			Remove((AutomationObject) value);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (AutomationObject) value;
			}
		}

		#endregion

		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			if(array == null) throw new ArgumentNullException("array");
			// Copies each child through the int indexer into consecutive slots starting at index.
			// The count is fixed before the loop.
			for(int count = ChildrenBase.Count, i = 0; i < count; i++)
			{
				array.SetValue(this[i], index + i);
			}
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return null; }
		}

		#endregion

		/// <summary>
		/// Remove todos os elementos da coleção de filhos. Lança uma exceção caso algum dos filhos não possa ser removido.
		/// </summary>
		public void Clear()
		{
			// Every child is checked before anything changes, so one child that cannot be removed
			// leaves the collection intact and throws.
			CanResult reason = new CanResult();
			// Testa se existe algum filho que não possa ser removido.
			if(children != null)
			{
				// Iterates the field, not ChildrenBase, so children that were never completed are
				// neither loaded nor included.
				foreach (AutomationObject child in children)
				{
					if (!CanRemove(child, reason))
					{
						throw new InvalidOperationException(reason.ToString());
					}
				}
				// One memento covers the whole clear. Each child is detached and reported with its
				// descendants.
				TransactionDomain caller = CurrentTransactionDomain;
				CreateMemento(caller);
				foreach (AutomationObject child in children)
				{
					IEnumerable<AutomationObject> descendants = null;
					AutomationComposite composite = child as AutomationComposite;
					if (composite != null)
					{
						descendants = composite.Select();
					}
					child.SetParent(null);
					Removed(child, descendants, caller);
				}
				// No ListChanged event is raised and no transient children are re-added from the
				// Subject. The switch is cleared afterwards.
				children.Clear();
				SetSystemSwitch(hasChildren, false);
			}
		}
	}
}
