using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Permissions;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using ObjectStatus = Syritia.Internal.ObjectStore.Model.ObjectStatus;
using System.Runtime.Serialization;
using Syritia.ObjectStore.DomainObjects;
using System.Globalization;
using System.Drawing.Design;
using System.Text;
using Syritia;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model.Collections;
using System.Linq;

namespace Syritia.Internal.ObjectStore.Model
{
  /// <summary>
  /// Represents an object of a <see cref="ObjectStore">ObjectStore</see>.
  /// </summary>
  /// <remarks>
  /// <para>An AutomationObject has the following special properties:</para>
  /// <list type="bullet">
  /// <item>
  /// <term><b>TemplateObject</b></term>
  /// <description>Specifies if this object belongs to the templates of a catalog. The special property <see cref="AutomationObject.TemplateObject">TemplateObject</see> indicates if this object belongs to the template subtree. <see cref="AutomationObject.TemplateRoot">TemplateRoot</see> is the root object of the template section.</description>
  /// </item>
  /// <item>
  /// <term><b>Exemplar</b></term>
  /// <description>An exemplar object is a non editable derivation from a catalog module. The following types are exemplar types: <see cref="Exemplar">Exemplar</see>, <see cref="System.Type"></see> and its derivations.</description>
  /// </item>
  /// </list>
  /// <para>Thw following table indicates the default support of features.</para>
  /// <table>
  /// <tr><th>Feature</th><th><see cref="Catalog"/></th><th>Clipboard</th><th><see cref="Project"/></th></tr>
  /// <tr><td>Templates</td><td>Yes</td><td>Yes</td><td>No</td></tr>
  /// <tr><td>Exemplar</td><td>Yes</td><td>No</td><td>No</td></tr>
  /// </table>
  /// </remarks>
  [Serializable]
  public abstract class AutomationObject : IPersistentObject, IObject, ISerializable, INotifyPropertyChanged,
    IAutomationObjectFactory, IDisposable, ITypeDescriptorContext, IServiceProvider
  {
    /// <summary>
    /// The index value defines that the attribute <see cref="IsPart">IsPart</see> will be returned.
    /// </summary>
    public const int IsModuleRoot = 0;

    /// <summary>
    /// The index value defines that the attribute <see cref="IsPart">IsPart</see> will be returned.
    /// </summary>
    public const int IsContainerRoot = 0;

    /// <summary>
    /// The index value defines that the attribute <see cref="IsTemplate">IsTemplate</see> will be returned.
    /// </summary>
    public const int IsTemplate = 1;

    /// <summary>
    /// The index value defines that the attribute <see cref="IsExemplarRoot">IsExemplarRoot</see> will be returned.
    /// </summary>
    public const int IsExemplarRoot = 3;

    /// <summary>
    /// The index value defines that the attribute <see cref="DisplayName">DisplayName</see> will be returned.
    /// </summary>
    public const int NoDisplayName = 5;

    /// <summary>
    /// The index value defines that the attribute <see cref="Overrides">Overrides</see> will be returned.
    /// </summary>
    public const int OverridesModule = 6;

    /// <summary>
    /// The path separator string.
    /// </summary>
    public const string PathSeparator = "/";

    /// <summary>
    /// Covers instance fields of any visibility, for copying and checking fields by reflection.
    /// With these flags GetFields does not return private fields declared in base classes, so name
    /// and switches are handled explicitly.
    /// </summary>
    private const BindingFlags PrivateFields =
      BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    /// <summary>
    /// Undo history per object, oldest first. The last entry belongs to the most recent transaction
    /// that changed the object.
    /// </summary>
    private static Dictionary<AutomationObject, List<Memento>> mementos =
      new Dictionary<AutomationObject, List<Memento>>();

    /// <summary>
    /// Handlers and mementos live in static dictionaries keyed by the object, not in instance
    /// fields. Memento clones, copies and serialized data therefore never carry them. Each entry
    /// keeps its object reachable until Dispose or OnClosingRoot removes it.
    /// </summary>
    private static Dictionary<AutomationObject, EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs>> objectChangingHandler
      = new Dictionary<AutomationObject, EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs>>();

    private static Dictionary<AutomationObject, EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs>> objectChangedHandler
      = new Dictionary<AutomationObject, EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs>>();

    private static Dictionary<AutomationObject, PropertyChangedEventHandler> propertyChangedEventHandler
      = new Dictionary<AutomationObject, PropertyChangedEventHandler>();
    int instanceId = 0;
    ObjectStatus status = ObjectStatus.Created;
    AutomationRoot root = null;
    AutomationComposite parent = null;
    /// <summary>
    /// The part container.
    /// </summary>
    AutomationComposite part = null;
    /// <summary>
    /// System name.
    /// </summary>
    string name = null;
    /// <summary>
    /// The flags field.
    /// </summary>
    short switches = 0;
    /// <summary>
    /// The subject reference.
    /// </summary>
    ObjectReference subject = null;
    /// <summary>
    /// The consumer collection.
    /// </summary>
    ObjectReferenceList consumers = null;
    /// <summary>
    /// The field dictionary.
    /// </summary>
    FieldDictionary fields = null;

    /// <summary>
    /// Creates a memento if it's necessary.
    /// </summary>
    public void CreateMemento()
    { this.CreateMemento(this.CurrentTransactionDomain); }

    /// <summary>
    /// Records this object's state before a change, once per transaction, and marks the object
    /// modified. Every mutator in this class calls it before writing, so the snapshot holds the old
    /// values.
    /// </summary>
    internal void CreateMemento(TransactionDomain transDom)
    {
      if (transDom == null)
        throw new ArgumentNullException("transDom");
      // Snapshots, removed objects and disposed objects must never produce mementos of their own.
      if (status == ObjectStatus.Memento || status == ObjectStatus.Removed || status == ObjectStatus.Disposed)
        throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture,
          "Invalid status {0}.", status));
      // A newly created object whose parent chain does not yet end at its root is not part of the
      // tree. It is left alone here; the memento of the top object it hangs under covers it.
      if (status == ObjectStatus.Created && GetTop() != root)
        // object is not committed => the top object has to create a memento
        return;

      // Get locker
      TransactionDomain locker = this.ObjectStore.GetLocker(this);
      // An object locked by a different transaction domain is unlocked first, before this domain
      // changes it.
      if (locker != null && locker != transDom)
        locker.Unlock(this);

      Transaction transaction = transDom.CurrentTransaction;
      if (transaction == null || transaction.State != TransactionState.active)
        throw new InvalidOperationException(ModelResources.NoTransactionDefined);

      if (Root.ReadOnly)
        throw new InvalidOperationException(
          String.Format(CultureInfo.CurrentCulture,
          ModelResources.ReadOnly, this, Root, ObjectStore.Solution));

      // There is at most one memento per transaction. Repeated changes within the same transaction
      // keep the first snapshot.
      if (!HasMemento(transaction))
      {
        // This is pushed before the id changes below. The snapshot keeps the negative transient
        // id, and SetState relies on it during undo to send the object back to the transient
        // state.
        this.PushMemento(transaction);

        // Update field states
        if (IsTransient)
        {
          // the object will be committed with the next transaction
          ObjectManager om = ObjectStore.ObjectManager;
          // The old transient id is handed to the object manager together with the object, after
          // the new persistent id has been assigned.
          int instanceId = this.instanceId;
          this.instanceId = om.CreateInstanceId(root);
          status = ObjectStatus.Modified;
          Root.SetChanged();
          om.OnToPersistent(this, instanceId);
          // Consumers, associated suppliers and the parent are made persistent as well. Each of
          // these calls goes through CreateMemento again.
          this.PersistConsumers();
          this.PersistSuppliers();
          Parent.ToPersistent();
          OnProxyToSubject();
        }
        else
          if (status == ObjectStatus.Saved || status == ObjectStatus.Created)
          {
            status = ObjectStatus.Modified;
            Root.SetChanged();
          }

        // Update Transaction
        transaction.AddOriginator(this);
      }
    }

    /// <summary>
    /// Makes every object reachable through the domain-object associations of InterfaceType
    /// persistent. It is called only while a transient object turns persistent.
    /// </summary>
    private void PersistSuppliers()
    {
      if (InterfaceType.IsDomainObject())
      {
        foreach (PropertyInfo propertyInfo in InterfaceType.MultipleAssociations())
          foreach (AutomationObject automationObject in
              (IDomainObjectList)propertyInfo.GetValue(this, null))
          {
            automationObject.ToPersistent();
          }
        foreach (PropertyInfo propertyInfo in InterfaceType.SingleAssociations())
        {
          AutomationObject automationObject = (AutomationObject)propertyInfo.GetValue(this, null);
          if (automationObject != null)
            automationObject.ToPersistent();
        }
      }
    }

    /// <summary>
    /// Consumers are made persistent together with their supplier.
    /// </summary>
    private void PersistConsumers()
    {
      if (this.consumers != null)
      {
        foreach (AutomationObject obj in this.consumers)
          // obj can't be null 
          obj.ToPersistent();
      }
    }

    /// <summary>
    /// Memento bookkeeping for a transient object. It takes the same snapshot and registers the
    /// same originator as CreateMemento, but skips the status change, the lock check and the
    /// read-only check.
    /// </summary>
    internal void OnChangingTransient()
    {
      Transaction transaction = CurrentTransactionDomain.CurrentTransaction;
      if (transaction == null || transaction.State != TransactionState.active)
        throw new InvalidOperationException(
          String.Format(CultureInfo.CurrentCulture,
          ModelResources.NoTransactionDefined, new object[] { }));

      if (!HasMemento(transaction))
      {
        PushMemento(transaction);
        transaction.AddOriginator(this);
      }
    }

    /// <summary>
    /// Stores the state after commit on the newest memento, not on the one found by transaction. It
    /// must therefore run while that transaction's memento is still last in the list.
    /// </summary>
    internal void CreatePostMemento(Transaction transaction)
    {
      if (transaction == null)
        throw new ArgumentNullException("transaction");
      if (transaction.State != TransactionState.committed)
        throw new InvalidOperationException("Invalid Transaction state!");

      PeekMemento().PostState = Clone();
    }

    internal void SetMemento(Transaction transaction)
    {
      Memento memento = GetMemento(transaction);
      if (memento != null)
        SetState(memento.PreState);
    }

    internal void SetPostMemento(Transaction transaction)
    {
      Memento memento = GetMemento(transaction);
      if (memento != null)
        SetState(memento.PostState);
    }

    /// <summary>
    /// Removes the memento of the given transaction. The removed memento's PreState is disposed,
    /// and the dictionary entry is dropped, only when it was the last memento in the list.
    /// </summary>
    internal void DestroyMemento(Transaction transaction)
    {
      List<Memento> list;
      if (mementos.TryGetValue(this, out list))
      {
        foreach (Memento m in list)
        {
          if (m.Transaction == transaction)
          {
            list.Remove(m);
            if (m.PostState != null)
              m.PostState.Dispose();
            // The loop is left right after the removal, so the list is never enumerated after it
            // has changed.
            if (list.Count != 0)
              break;
            m.PreState.Dispose();
            mementos.Remove(this);
            return;
          }
        }
      }
    }

    private bool HasMemento(Transaction transaction)
    {
      List<Memento> list;
      // Only the last entry is checked, because the memento of the running transaction is always
      // the one pushed last.
      return mementos.TryGetValue(this, out list) && list[list.Count - 1].Transaction == transaction;
    }

    /// <summary>
    /// The first memento clones the current state. Each later one reuses the previous memento's
    /// PostState as its PreState, so neighbouring mementos share one snapshot instance.
    /// </summary>
    private Memento PushMemento(Transaction transaction)
    {
      transaction.Domain.UpdatePosition();

      AutomationObject state;
      List<Memento> list;
      if (!mementos.TryGetValue(this, out list))
      {
        list = new List<Memento>();
        mementos.Add(this, list);
        state = Clone();
      }
      else
        state = list[list.Count - 1].PostState;

      Memento m = new Memento(transaction, state);
      list.Add(m);
      return m;
    }

    private Memento PeekMemento()
    {
      List<Memento> list;
      if (mementos.TryGetValue(this, out list))
        return list[list.Count - 1];
      return null;
    }

    private Memento GetMemento(Transaction transaction)
    {
      List<Memento> list;
      if (mementos.TryGetValue(this, out list))
      {
        foreach (Memento memento in list)
          if (memento.Transaction == transaction)
            return memento;
      }
      return null;
    }

    #region Public Interface
    /// <summary>
    /// Gets the field dictionary.
    /// </summary>
    protected internal FieldDictionary Fields { get { return fields; } }

    /// <summary>
    /// Gets the instance id.
    /// </summary>
    /// <remarks>This id is an internal view value.</remarks>
    /// <value>The instance id combined with the offset of the root.</value>
    [Browsable(false)]
    [Bindable(false)]
    public long Id
    {
      // Packs the 32-bit instance id into the low four bytes and two bytes of the root offset into
      // the next two; the top two bytes stay zero. With BitConverter's little-endian layout,
      // instanceId 5 and offset 2 give 2 * 2^32 + 5 = 8589934597. A transient id of -1 fills the
      // low four bytes with 0xFF, giving 0x2FFFFFFFF for offset 2. This requires an assigned root.
      get
      {
        byte[] bytes = new byte[8];
        Array.Copy(BitConverter.GetBytes(instanceId), bytes, 4);
        Array.Copy(BitConverter.GetBytes(this.root.Offset), 0, bytes, 4, 2);
        return BitConverter.ToInt64(bytes, 0);
      }
    }

    /// <summary>
    /// Gets the <see cref="ObjectStore">ObjectStore</see> instance to which the object belongs.
    /// </summary>
    /// <value>An <see cref="ObjectStore">ObjectStore</see> object.</value>
    [Browsable(false)]
    [Bindable(false)]
    public virtual ObjectStore ObjectStore
    {
      get { return root == null ? null : root.ObjectStore; }
    }

    /// <summary>
    /// Gets the locker component of this object.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    internal virtual TransactionDomain Locker
    {
      get
      { return this.ObjectStore.GetLocker(this); }
    }

    /// <summary>
    /// Gets the parent of the object.
    /// </summary>
    /// <value>An AutomationComposite instance or null reference</value>
    [Browsable(false)]
    [Bindable(false)]
    public AutomationComposite Parent
    {
      get { return parent; }
    }

    /// <summary>
    /// Gets the root container of the object.
    /// </summary>
    /// <value>An AutomationComposite instance.</value>
    [Browsable(false)]
    [Bindable(false)]
    public virtual AutomationRoot Root
    {
      get { return root; }
    }

    /// <summary>
    /// Gets or sets the system name of the object.
    /// </summary>
    /// <value>A string.</value>
    /// <exception cref="ArgumentNullException"><c>value</c> is a null reference.</exception>
    /// <exception cref="ArgumentException"><c>value</c> is not a valid system name.</exception>
    public virtual string Name
    {
      get { return name; }
      set
      {
        // Outside an active transaction, the change is routed through a SetPropertyValueCommand
        // instead of being applied here.
        if (ObjectStore.IsTransactionActive) {
          // Only valid objects may be renamed. An object with a subject may be renamed only when
          // it is the head of a module or exemplar.
          if (!IsValid || (!IsModuleHead && !IsExemplarHead && Subject != null))
            throw new InvalidOperationException();
          if (value == null)
            throw new ArgumentNullException("value", ModelResources.InvalidSystemName);
          // Empty names, ".." and names containing the path separator are rejected. Select already
          // treats an empty path element as a step to the parent.
          if (value.Length == 0 || value == ".." || value.IndexOf('/') >= 0)
            throw new ArgumentException(ModelResources.InvalidSystemName, "value");
          if (!Validate("Name", value))
            throw new ArgumentException(ModelResources.InvalidSystemName, "value");
          if (name != value)
          {
            // Sibling names must be unique under one parent.
            if (parent != null && parent.Contains(value))
              throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture,
                  ModelResources.SystemNameAlreadyExist, value), "value");

            String previousValue = name;

            // The snapshot is taken before the assignment so that undo restores the old name.
            CreateMemento();

            name = value;

            this.CurrentTransactionDomain.OnSystemNameChanged(this, previousValue);
            OnPropertyChanged("Name");
          } }else {
          new SetPropertyValueCommand(ObjectStore, this, "Name", value).Execute();
        }
      }
    }

    /// <summary>
    /// Gets if this object belongs to a Catalog.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsCatalogObject
    {
      get { return root is Catalog && ((Catalog)root).Mode == CatalogMode.Catalog; }
    }

    /// <summary>
    /// Gets if this object belongs to a Clipboard.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsClipboardObject
    {
      get { return root is Catalog && ((Catalog)root).Mode == CatalogMode.Clipboard; }
    }

    /// <summary>
    /// Gets if this object belongs to a Project.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsProjectObject
    {
      get { return root is Project; }
    }

    /// <summary>
    /// Gets if the object was changed.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsDirty
    {
      get
      {
        // A created object counts as dirty until WriteFields or ReadFields sets it to Saved.
        return status == ObjectStatus.Modified || status == ObjectStatus.Removed || status == ObjectStatus.Created;
      }
    }

    /// <summary>
    /// Gets if the object is saved.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsSaved
    {
      get
      {
        // Transient objects always count as saved, because Children and HasChildren skip them when
        // writing.
        return IsTransient || status == ObjectStatus.Saved;
      }
    }

    /// <summary>
    /// Gets if this object is a module root.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public virtual bool IsModuleHead
    {
      get { return false; }
    }

    /// <summary>
    /// Gets if this object is an exemplar root.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public virtual bool IsExemplarHead
    {
      get { return false; }
    }

    /// <summary>
    /// Gets the reference object of the subject of a copy or clone.
    /// </summary>
    /// <value>An AutomationObject instance.</value>
    [Browsable(false)]
    [Bindable(false)]
    public AutomationObject Subject
    {
      get { return ObjectReference.Get(subject); }
    }

    /// <summary>
    /// Gets the AutomationModule that supplied this instance.
    /// </summary>
    /// <value>An AutomationModule instance.</value>
    [Browsable(false)]
    [Bindable(false)]
    public virtual AutomationModule ModuleHead
    {
      get { return part as AutomationModule; }
    }

    IModule IObject.ModuleHead
    {
      get { return ModuleHead; }
    }

    /// <summary>
    /// Gets if the object has a valid state.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsValid
    {
      get
      {
        // Relies on the declaration order of ObjectStatus: every status declared before Memento
        // counts as valid.
        return status < ObjectStatus.Memento;
      }
    }

    /// <summary>
    /// Gets if the object has a transient state.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsTransient
    {
      // A transient object is recognised solely by its negative instance id.
      get { return instanceId < 0; }
    }

    /// <summary>
    /// Gets if this instance is a memento.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsMemento
    {
      get
      {
        return status == ObjectStatus.Memento;
      }
    }

    /// <summary>
    /// Gets if the object was removed.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool IsRemoved
    {
      // Likewise, Removed and every status declared after it count as removed.
      get { return status >= ObjectStatus.Removed; }
    }

    /// <summary>
    /// Gets if this object is a template object.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool TemplateObject
    {
      get
      {
        // True for the template root itself and for any object below one. The walk checks the
        // template bit of this object and of every ancestor.
        bool result = GetSystemSwitch(IsTemplate);
        if (!result)
        {
          for (AutomationObject obj = this; obj != null; obj = obj.Parent)
          {
            if (obj.TemplateRoot)
              return true;
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Gets or sets if this object is a template root object.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool TemplateRoot
    {
      get
      {
        return GetSystemSwitch(IsTemplate);
      }
      set
      {
        if (ObjectStore.IsTransactionActive)
        {
          // Nothing happens when the value already matches the inherited template state.
          if (value != TemplateObject)
          {
            // Only objects of a catalog in Catalog mode can hold templates. Module heads cannot
            // become template roots, and objects inside a template subtree can change only if they
            // are its root.
            if (!IsCatalogObject)
              throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.TemplateOnlyCatalog, new object[] { }));

            if (value && IsModuleHead)
              throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.TemplateAlreadyModule, new object[] { }));

            if (TemplateObject && !TemplateRoot)
              throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.TemplateChangeStatus, ToString()));

            if (TemplateObject && TemplateRoot && !value || (!IsModuleHead && !TemplateObject) && value)
            {
              if (value)
              {
                // Template roots form a block at the end of the child list. An object may become
                // one only if the sibling after it already is one, or if it is the last child.
                AutomationObject previous = NextSibling();
                if (previous != null && !previous.TemplateRoot)
                  throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.TemplateEndOfChildList, new object[] { }));
              }
              else
              {
                // The flag may be cleared only if the sibling before this object is not a template
                // root, so the block stays contiguous.
                AutomationObject next = PreviousSibling();
                if (next != null && next.TemplateRoot)
                  throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.TemplateEndOfChildList, new object[] { }));
              }

              if (value != GetSystemSwitch(IsTemplate))
              {
                SetSystemSwitch(IsTemplate, value);
                OnPropertyChanged("TemplateRoot");
              }
            }
          }
        } else {
          new SetPropertyValueCommand(ObjectStore, this, "TemplateRoot", value).Execute();
        }
      }
    }

    /// <summary>
    /// Gets if this object overrides another object.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    public bool Overrides
    {
      get { return GetSystemSwitch(OverridesModule); }
    }

    /// <summary>
    /// Gets the status of the object.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    internal ObjectStatus Status
    {
      get { return status; }
    }

    /// <summary>
    /// Gets the path to the target object.
    /// </summary>
    [TypeConverter(typeof(Design.SystemPathConverter))]
    public string[] SystemPath
    {
      get
      {
        // The path is built from the top down, so it starts with the top object's name and ends
        // with this one, e.g. { "P", "A", "B" } for B under A under P.
        ArrayList list = new ArrayList();
        list.Add(Name);
        for (AutomationComposite parent = this.parent; parent != null; parent = parent.Parent)
          list.Insert(0, parent.Name);
        return (string[])list.ToArray(typeof(String));
      }
    }

    [Browsable(false)]
    [Bindable(false)]
    public PropertyList Properties
    {
      get { return new PropertyList(this); }
    }

    [Browsable(false)]
    [Bindable(false)]
    public virtual Type InterfaceType
    { get { return typeof(IObject); } }
    #endregion // Public Interface

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomationObject">AutomationObject</see> class. 
    /// </summary>
    protected AutomationObject() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomationObject">AutomationObject</see> class with the specified instance id, system name and system switches. 
    /// This ctor is for the root object of construction. 
    /// </summary>
    /// <param name="instanceId">The instance id.</param>
    /// <param name="name">The system name.</param>
    /// <param name="switches">The state switches.</param>
    protected AutomationObject(int instanceId, string name, short switches)
    {
      // For root objects only: the object is its own root. Only an AutomationRoot subclass may
      // call this; otherwise the cast throws InvalidCastException.
      this.instanceId = instanceId;
      this.name = name;
      this.switches = switches;
      this.status = ObjectStatus.Saved;
      this.root = (AutomationRoot)this;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomationObject">AutomationObject</see> class with the specified system name, instance id and system switches. 
    /// The object represents a root object with a specified system name and a specified instance id.
    /// </summary>
    /// <param name="root">The root container of the new object.</param>
    /// <param name="container">The part container of the new object.</param>
    /// <param name="instanceId">The instance id.</param>
    /// <param name="name">The system name of the new instance.</param>
    /// <param name="index">The position in the parent object.</param>
    /// <param name="switches">The state switches.</param>
    /// <param name="parent">The parent object. If the parent is a Node, container must be set. Otherwise it will be set implicit.</param>
    protected AutomationObject(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent)
    {
      if (root == null)
        throw new ArgumentNullException("root");
      // Loading constructor. The fields come from storage, so the status is Saved and the object
      // is inserted at its stored index without a memento.
      this.instanceId = instanceId;
      this.parent = parent;
      this.root = root;
      this.part = container;
      this.name = name;
      this.switches = switches;
      this.status = ObjectStatus.Saved;
      if (parent != null)
        parent.LoadChild(this, index);
      root.ObjectStore.ObjectManager.RegisterObject(this);
    }

    /// <summary>
    /// Initializes a new AutomationObject instance with the specified root, system name and initializer.
    /// The new object instance belongs to the same object store instance as the root object.
    /// </summary>
    /// <param name="root">A root object (AutomationCatalog or AutomationProject).</param>
    /// <param name="name">A system name.</param>
    /// <param name="args">An initialize arguments object.</param>
    protected AutomationObject(AutomationRoot root, String name, InitializeArgs args)
    {
      // The name rules match the Name setter, but sibling uniqueness and property constraints are
      // not checked here.
      if (root == null)
        throw new ArgumentNullException("root");
      if (name == null)
        throw new ArgumentNullException("name");
      if (name.Length == 0)
        throw new ArgumentException("Invalid empty name.", "name");
      if (name.Contains("/"))
        throw new ArgumentException("Contains the invalid character \'/\'.", "name");
      if (name == "..")
        throw new ArgumentException("Invalid name '..'.", "name");

      ObjectManager manager = root.ObjectStore.ObjectManager;

      // The object starts without a parent and with status Created. Reporting it to the
      // transaction domain makes its creation part of the running transaction.
      this.root = root;
      instanceId = manager.CreateInstanceId(root.Container);
      fields = new FieldDictionary();
      this.name = name;
      manager.RegisterObject(this);
      manager.ObjectStore.CurrentTransactionDomain.OnObjectCreated(this);
    }

    /// <summary>
    /// Initializes a new AutomationObject instance with the specified target root and the original.
    /// The new instance belongs to the same object store instance as the root object.
    /// </summary>
    /// <param name="original">The original object.</param>
    /// <param name="parent">The parent instance.</param>
    /// <param name="args">An object, which defines the copy processing.</param>
    protected AutomationObject(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      if (original == null)
        throw new ArgumentNullException("original");
      if (parent == null)
        throw new ArgumentNullException("parent");
      if (args == null)
        throw new ArgumentNullException("args");

      // When the parent is itself a root, the copy becomes a top-level object of that root and
      // gets no parent.
      this.root = parent as AutomationRoot;
      if (this.root == null)
      {
        this.root = parent.Root;
        this.parent = parent;
      }
      switches = original.switches;
      name = original.name;

      // A copy never starts as a template root, whatever the original was.
      InitSwitch(IsTemplate, false);

      ObjectManager manager = this.root.ObjectStore.ObjectManager;

      if (args.Mode == CopyMode.CreateTransient)
      {
        // A transient copy gets a transient id and status Saved, keeps the original as its
        // subject, and is registered as the original's transient. It is not reported to the
        // transaction domain.
        fields = original.fields.Clone(this);
        status = ObjectStatus.Saved;
        instanceId = manager.CreateTransientId(root);
        this.subject = new ObjectReference(this, original);
        manager.RegisterTransient(original, this);
        UpdateContainer();
      }
      else if (args.Mode == CopyMode.CreateExemplar)
      {
        // An exemplar of a non-template object starts with empty fields and refers to the original
        // as its subject, so property reads fall through to the original. Template objects are
        // copied outright and get no subject.
        if (!original.TemplateObject)
        {
          subject = new ObjectReference(this, original);
          fields = new FieldDictionary();
        }
        else
          fields = original.fields.Clone(this);
        status = ObjectStatus.Created;
        instanceId = manager.CreateInstanceId(root);
        manager.RegisterCopiedObject(original, this);
        manager.ObjectStore.CurrentTransactionDomain.OnObjectCreated(this);
      }
      else if (args.Mode == CopyMode.Clone)
      {
        // A clone refers to the original's subject rather than to the original, so both point at
        // the same supplier.
        AutomationObject originalSubject = original.Subject;
        if (originalSubject != null)
          subject = new ObjectReference(this, originalSubject);
        fields = original.fields.Clone(this);
        status = ObjectStatus.Created;
        instanceId = manager.CreateInstanceId(root);
        manager.RegisterCopiedObject(original, this);
        manager.ObjectStore.CurrentTransactionDomain.OnObjectCreated(this);
      }
      else if (args.Mode == CopyMode.CopyModule)
      {
        // The subject is mapped to the member with the same relative path in the module type of
        // the same name in this catalog's assembly. This requires the root to be a Catalog.
        AutomationObject originalSubject = original.Subject;
        if (originalSubject != null)
        {
          AutomationModule newRootModule = originalSubject.ModuleHead;
          ModuleType type = newRootModule.ModuleType;
          AutomationModule target = ((Catalog)this.root).CatalogAssembly.GetModuleType(type.Name).Member;
          String[] relativePath = newRootModule.GetRelativePath(originalSubject);
          AutomationObject targetSubject = target.Select(relativePath);
          subject = new ObjectReference(this, targetSubject);
        }
        fields = original.fields.Clone(this);
        status = ObjectStatus.Created;
        instanceId = manager.CreateInstanceId(root);
        manager.RegisterCopiedObject(original, this);
        manager.ObjectStore.CurrentTransactionDomain.OnObjectCreated(this);
      }
      else
      {
        // A plain copy has no subject.
        fields = original.fields.Clone(this);
        status = ObjectStatus.Created;
        instanceId = manager.CreateInstanceId(root);
        manager.RegisterCopiedObject(original, this);
        manager.ObjectStore.CurrentTransactionDomain.OnObjectCreated(this);
      }
    }

    /// <summary>
    /// Initializes a new root AutomationObject instance with the specified object store, data container and system name.
    /// </summary>
    /// <param name="objectStore">The object store instance.</param>
    /// <param name="container">The data container that provides the instance id.</param>
    /// <param name="name">The system name.</param>
    protected AutomationObject(ObjectStore objectStore, IDac container, String name)
    {
      if (objectStore == null)
        throw new ArgumentNullException("objectStore");

      ObjectManager manager = objectStore.ObjectManager;

      this.root = (AutomationRoot)this;
      instanceId = manager.CreateInstanceId(container);
      this.name = name;
      fields = new FieldDictionary();
    }

    /// <summary>
    /// Initializes a new AutomationObject instance as memento of the original.
    /// </summary>
    /// <param name="original">The original.</param>
    protected AutomationObject(AutomationObject original)
    {
      // Snapshot constructor used by Clone(). Status Memento makes the copy invalid and stops it
      // from taking mementos itself. Fields, consumers and subject are cloned with this as owner,
      // so later changes to the live object don't reach the snapshot. The snapshot is not
      // registered with the object manager.
      if (original == null)
        throw new ArgumentNullException("original");

      instanceId = original.instanceId;
      parent = original.parent;
      part = original.part;
      root = original.root;
      status = ObjectStatus.Memento;
      switches = original.switches;
      name = original.name;
      fields = original.fields.Clone(this);
      consumers = ObjectReferenceList.Clone(original.consumers, this, null);
      subject = ObjectReference.Clone(original.subject, this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomationObject">AutomationObject</see> class with the provided <see cref="SerializationInfo">SerializationInfo</see> and the provided <see cref="StreamingContext">StreamingContext</see>.
    /// Used for deserialization of an instance.
    /// </summary>
    /// <param name="info">The streamed data.</param>
    /// <param name="context">The streaming context</param>
    /// <exception cref="ArgumentNullException"><c>info</c> is a null reference.</exception>
    protected AutomationObject(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // The streaming context must carry the target root. Every deserialized object gets a new
      // instance id there.
      root = context.Context as AutomationRoot;
      if (root == null)
        throw new SerializationException("Invalid context.");

      ObjectManager om = root.ObjectStore.ObjectManager;

      instanceId = om.CreateInstanceId(root.Container);
      parent = (AutomationComposite)info.GetValue("parent", typeof(AutomationComposite));
      name = info.GetString("name");
      int index = info.GetInt32("index");
      switches = info.GetInt16("switches");
      fields = (FieldDictionary)info.GetValue("fields", typeof(FieldDictionary));
      consumers = (ObjectReferenceList)info.GetValue("consumers", typeof(ObjectReferenceList));
      subject = (ObjectReference)info.GetValue("subject", typeof(ObjectReference));
      om.RegisterObject(this);
      om.ObjectStore.CurrentTransactionDomain.OnObjectCreated(this);
    }

    #region ISerializable member

    /// <summary>
    /// Stores the fields of the members in the serialization stream.
    /// </summary>
    /// <param name="info">The serialization info object containing the data.</param>
    /// <param name="context">The serialization stream</param>
    /// <exception cref="ArgumentNullException"><c>info</c> is a null reference.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // The context must carry a SerializationContext; any other value makes the cast throw.
      SerializationContext sc = (SerializationContext)context.Context;

      info.AddValue("name", name);
      // The object at the top of a serialized tree is written with no parent and index 0, so its
      // copy is detached from the source parent.
      if (sc.RootObject != this)
      {
        info.AddValue("parent", parent);
        info.AddValue("index", this.Index);
      }
      else
      {
        info.AddValue("parent", null);
        info.AddValue("index", 0);
      }
      info.AddValue("switches", switches);
      info.AddValue("fields", fields);
      info.AddValue("consumers", consumers);
      // The subject is written only in Clone mode; all other modes drop it.
      info.AddValue("subject", sc.Mode == SerializationMode.Clone ? subject : null);
    }
    #endregion ISerializable member

    #region IPersistable member

    /// <summary>
    /// Saves the fields that will to be persistent.
    /// </summary>
    /// <param name="writer">The object that saves the fields.</param>
    protected virtual void OnWriting(IFieldWriter writer)
    {
      ObjectReference.Write(writer, "subject", this.subject);
      ObjectReferenceList.Write(writer, "consumers", this.consumers);
    }

    /// <summary>
    /// Loads the fields that will to be persistent.
    /// </summary>
    /// <param name="reader">The object that loads the object fields.</param>
    protected virtual void OnReading(IFieldReader reader)
    {
      this.subject = ObjectReference.Read(this, reader, "subject");
      this.consumers = ObjectReferenceList.Read(this, reader, "consumers");
    }
    #endregion // IPersistable

    /// <summary>
    /// Create a copy of the current instance. The original instance belongs to the same target <see cref="ObjectStore">ObjectStore</see> than the copy.
    /// </summary>
    /// <returns>A copy of this instance, which belongs to the current <see cref="ObjectStore">ObjectStore</see>.</returns>  
    public virtual AutomationObject Clone()
    {
      // Creates the memento snapshot. Activator.CreateInstance only finds public constructors, so
      // every concrete subclass needs a public constructor that takes this instance as its only
      // argument.
      return (AutomationObject)Activator.CreateInstance(GetType(), this);
    }

    /// <summary>
    /// Create a copy of the current instance.
    /// The copy instance belongs to the specified <see cref="ObjectStore">ObjectStore</see>.
    /// </summary>
    /// <param name="targetRoot">The host target root.</param>
    /// <returns>A copy of this instance, which belongs to the specified <see cref="ObjectStore">ObjectStore</see>.</returns>  
    public AutomationObject Copy(AutomationRoot targetRoot)
    {
      if (targetRoot == null)
        throw new ArgumentNullException("targetRoot");

      ObjectManager om = targetRoot.ObjectStore.ObjectManager;
      // Copy rules when the target supports modules. A catalog module head copied anywhere but a
      // clipboard becomes an exemplar; other module heads are cloned. A project or clipboard
      // object outside a module is copied when it goes into a catalog and is not a module, and
      // cloned otherwise. Everything else is copied.
      if (om.SupportsModules)
      {
        if (IsModuleHead)
        {
          if (IsCatalogObject && !targetRoot.IsClipboardObject)
            return om.CreateExemplar(this as AutomationModule, targetRoot);
          return om.CreateClone(this, targetRoot);
        }
        else if (IsProjectObject || IsClipboardObject)
        {
          if (ModuleHead == null)
          {
            if (targetRoot.IsCatalogObject && !(this is AutomationModule))
              return om.CreateCopy(this, targetRoot);
            return om.CreateClone(this, targetRoot);
          }
        }
      }
      return om.CreateCopy(this, targetRoot);
    }

    /// <summary>
    /// Create a copy of the current instance.
    /// The copy instance belongs to the specified <see cref="ObjectStore">ObjectStore</see>.
    /// </summary>
    /// <param name="targetRoot">The target root of the clone.</param>
    /// <returns>A clone of this instance, which belongs to the specified <see cref="ObjectStore">ObjectStore</see>.</returns>
    public AutomationObject Clone(AutomationRoot targetRoot)
    {
      if (targetRoot == null)
        throw new ArgumentNullException("targetRoot");

      // Unlike Copy, this uses the manager of this object's store, not the target's.
      ObjectManager om = this.ObjectStore.ObjectManager;
      if (IsModuleHead)
        return om.CreateClone(this, targetRoot);
      return om.CreateCopy(this, targetRoot);
    }

    /// <summary>
    /// Create a deep copy of the current instance. The copy instance belongs to the specified <see cref="ObjectStore">ObjectStore</see>.
    /// </summary>
    /// <param name="root">The target root of the clone.</param>
    /// <returns>A deep copy of the specified object; or null reference if the targte root is undefined.</returns>
    public AutomationObject DeepCopy(AutomationRoot root)
    { return ObjectStore.ObjectManager.CreateCopy(this, root); }

    /// <summary>
    /// Retrieve the name of this object.
    /// </summary>
    /// <returns>The name of the object.</returns>
    public override string ToString()
    {
      return this.name;
    }

    /// <summary>
    /// Retrieve the name of this object.
    /// </summary>
    /// <param name="culture">Used to specified the requested language.</param>
    public virtual string ToString(CultureInfo culture)
    {
      return DefaultNameAttribute.GetValue(this, culture);
    }

    /// <summary>
    /// Convert this instance to a string with complete system path.
    /// </summary>
    /// <param name="fullName">If TRUE the full system path (a system path separator '/' and string of the parent) will be appended.</param>
    /// <returns>The string with system path.</returns>
    /// <exception cref="InvalidOperationException">The system name of object is invalid.</exception>
    /// <exception cref="ObjectDisposedException">The memory is already disposed.</exception>
    public virtual string ToString(bool fullName)
    {
      if (fullName)
      {
        // Each name is preceded by the separator, e.g. "/P/A/B" for B under A under P.
        StringBuilder sb = new StringBuilder();
        sb.Append(ToString());
        sb.Insert(0, '/');
        for (AutomationObject p = Parent; p != null; p = p.Parent)
        {
          sb.Insert(0, p.ToString());
          sb.Insert(0, '/');
        }
        return sb.ToString();
      }
      else
        return ToString();
    }

    /// <summary>
    /// Convert this instance to a string with complete system path.
    /// </summary>
    /// <param name="fullName">If TRUE the full system path (a system path separator '/' and string of the parent) will be appended.</param>
    /// <param name="culture">Used to specified the requested language.</param>
    /// <returns>The string with system path.</returns>
    /// <exception cref="InvalidOperationException">The system name of object is invalid.</exception>
    /// <exception cref="ObjectDisposedException">The memory is already disposed.</exception>
    public virtual string ToString(bool fullName, CultureInfo culture)
    {
      if (fullName)
      {
        StringBuilder sb = new StringBuilder();
        sb.Append(ToString(culture));
        sb.Insert(0, '/');
        for (AutomationObject p = Parent; p != null; p = p.Parent)
        {
          sb.Insert(0, p.ToString(culture));
          sb.Insert(0, '/');
        }
        return sb.ToString();
      }
      else
        return ToString(culture);
    }

    /// <summary>
    /// Indicates if the specified component is a part or direct object of this composite.
    /// </summary>
    /// <param name="obj">The composite to test.</param>
    /// <returns>TRUE if the specified object is direct or the paternal object.</returns>
    public bool IsParent(AutomationComposite obj)
    {
      return parent != null && obj == parent;
    }

    /// <summary>
    /// Gets the attached consumers.
    /// </summary>
    /// <returns>The collection with the attached consumers of this object.</returns>
    public ReadOnlyCollection<AutomationObject> GetConsumers()
    {
      List<AutomationObject> list = new List<AutomationObject>();
      if (consumers != null)
      {
        foreach (AutomationObject obj in consumers)
        {
          AutomationObject c = obj;
          if (c != null)
            list.Add(c);
        }
      }
      return list.AsReadOnly();
    }

    /// <summary>
    /// Gets the attached consumers that are derivations of the specified type.
    /// </summary>
    /// <param name="type">The type to compare.</param>
    /// <returns>The collection with the attached consumers that are derivations of the specified type.</returns>
    /// <exception cref="ArgumentNullException"><c>type</c> is a null reference.</exception>
    public ReadOnlyCollection<AutomationObject> GetConsumers(Type type)
    {
      if (type == null)
        throw new ArgumentNullException("type");

      List<AutomationObject> list = new List<AutomationObject>();
      if (consumers != null)
      {
        foreach (AutomationObject obj in consumers)
        {
          AutomationObject c = obj;
          if (c != null && type.IsInstanceOfType(c))
            list.Add(c);
        }
      }
      return list.AsReadOnly();
    }

    /// <summary>
    /// Gets the attached consumers that are derivations of the specified type.
    /// </summary>
    /// <typeparam name="T">The type to compare.</typeparam>
    /// <returns>The collection with the attached consumers that are derivations of the specified type.</returns>
    public ReadOnlyCollection<T> GetConsumers<T>()
    {
      List<T> list = new List<T>();
      if (consumers != null)
      {
        // Elements are tested as object, so T may be an interface.
        foreach (object obj in consumers)
        {
          if (obj is T)
            list.Add((T)obj);
        }
      }
      return list.AsReadOnly();
    }

    /// <summary>
    /// Creates the consumer list on first use.
    /// </summary>
    internal ObjectReferenceList GetObjectReferences()
    {
      if (consumers == null)
        consumers = new ObjectReferenceList(this);
      return consumers;
    }

    /// <summary>
    /// Selects the object with the specific type in the system path to the root.
    /// </summary>
    /// <param name="type">The requested type.</param>
    /// <returns>An AutomationObject instance or null reference.</returns>
    public AutomationObject SelectAncestor(Type type)
    {
      if (type == null)
        return null;
      AutomationObject target = null;
      // Each ancestor, starting at the parent, is asked for a child of the given type; the
      // ancestors themselves are not tested.
      for (AutomationComposite composite = this.parent; composite != null; composite = composite.parent)
      {
        target = composite.GetChild(type);
        if (target != null)
          break;
      }
      return target;
    }

    /// <summary>
    /// Indicates if the specified component is a part or direct object of this composite.
    /// </summary>
    /// <param name="obj">The consumer to test.</param>
    /// <returns>TRUE if the specified object is direct or the paternal object.</returns>
    public bool IsDescendant(AutomationObject obj)
    {
      // An object is not its own descendant. The walk follows obj's parents up to the top.
      if (this != obj)
      {
        for (; obj != null; obj = obj.Parent)
        {
          if (obj == this)
            return true;
        }
      }
      return false;
    }

    bool IObject.IsDescendant(IObject obj)
    { return IsDescendant((AutomationObject)obj); }

    public AutomationObject Select(ObjectPath path)
    {
      if (path == null)
        throw new ArgumentNullException("path");
      if (path.IsRelative)
        return Select(path.Path);
      else
        return ObjectStore.ObjectManager.GetObject(path);
    }

    public AutomationObject Select(String[] relativePath)
    {
      if (relativePath == null)
        return null;
      if (relativePath.Length == 0)
        return this;

      AutomationObject target = this;
      // A null or empty element steps to the parent. Any name below a non-composite yields null,
      // and the walk stops at the first null.
      foreach (String element in relativePath)
      {
        if (element == null || element.Length == 0)
          target = target.Parent;
        else
          target = target is AutomationComposite
            ? ((AutomationComposite)target)[element]
            : null;

        if (target == null)
          break;
      }
      return target;
    }

    /// <summary>
    /// Gets the relative path to the specified target object.
    /// <para>Memento of original and the Object with <c>InstanceId</c> equal <see cref="Int32.MinValue"></see> returns always null.</para>
    /// <para>The name '..' of the system name of an object isn't supported.</para>
    /// </summary>
    /// <param name="target">The target object to reach.</param>
    /// <returns>The relative path to the target object.</returns>
    /// <remarks>If the parent of one of composites isn't assigned the path will be incomplete. </remarks>
    public String[] GetRelativePath(AutomationObject target)
    {
      // Builds a path for Select. Leading empty elements climb to the common ancestor, then names
      // descend to the target. For B in R/A/B and D in R/C/D, with A and C composite and B and D
      // not, the result is { "", "", "C", "D" }: the first step goes from B to A, the second to R.
      List<String> list = new List<String>();
      if (target == null)
        return null;
      if (target == this)
        return new String[0];

      AutomationComposite p1 = this as AutomationComposite;
      if (p1 == null)
      {
        if (parent == null)
          return null;
        p1 = parent;
        // A non-composite starts from its parent, and this empty element makes Select step from
        // this object to that parent.
        list.Insert(0, String.Empty);
      }
      // Climbs until the target lies below p1. The result is null when there is no common
      // ancestor.
      while (!p1.IsDescendant(target))
      {
        list.Insert(0, String.Empty);
        p1 = p1.Parent;
        if (p1 == null)
          return null;
      }

      if (p1 != target)
      {
        // Names are inserted at the same offset while walking up from the target, which leaves
        // them in top-down order.
        int offset = list.Count;
        AutomationComposite p2 = target as AutomationComposite;
        if (p2 == null)
        {
          if (target.Parent == null)
            return null;
          p2 = target.Parent;
          list.Add(target.Name);
        }
        while (p2 != p1)
        {
          list.Insert(offset, p2.Name);
          p2 = p2.Parent;
        }
      }

      return list.ToArray();
    }

    String[] IObject.GetRelativePath(IObject target)
    { return GetRelativePath((AutomationObject)target); }


    /// <summary>
    /// Returns the path to the specified target object from the top level object.
    /// <para>Memento of original and the Object with <c>InstanceId</c> equal <see cref="Int32.MinValue"></see> returns always null.</para>
    /// <para>The name '..' of the system name of an object isn't supported.</para>
    /// </summary>
    /// <returns>The path to the target object.</returns>
    /// <remarks>If the parent of one of composites isn't assigned the path will be incomplete. </remarks>
    public String[] GetAbsolutePath()
    {
      List<String> list = new List<String>();
      for (AutomationObject obj = this; obj != null; obj = obj.Parent)
        list.Insert(0, obj.Name);
      // The path starts with a null element ahead of the top object's name, e.g. { null, "R", "A",
      // "B" }.
      list.Insert(0, null);
      return list.ToArray();
    }

    /// <summary>
    /// Appends the specified consumer to the object.
    /// </summary>
    /// <param name="obj">An AutomationObject instance.</param>
    public void AttachConsumer(AutomationObject obj)
    {
      // Null is ignored, and attaching a transient consumer takes no memento. OnConsumerAttached
      // runs even when the consumer was already in the list.
      if (obj != null)
      {
        if (consumers == null)
        {
          if (!obj.IsTransient)
            CreateMemento();
          consumers = new ObjectReferenceList(this);
          consumers.Add(obj);
        }
        else
        {
          if (!consumers.Contains(obj))
          {
            if (!obj.IsTransient)
              CreateMemento();
            consumers.Add(obj);
          }
        }
        OnConsumerAttached(obj);
      }
    }

    /// <summary>
    /// Removes the specified consumer from the object.
    /// </summary>
    /// <param name="obj">An object.</param>
    public void DetachConsumer(AutomationObject obj)
    {
      if (consumers != null && consumers.Contains(obj))
      {
        // Detaching always takes a memento, whatever the consumer's transient state.
        CreateMemento();
        consumers.Remove(obj);
        OnConsumerDetached(obj);
      }
    }

    /// <summary>
    /// Indicates if the specified object is a consumer.
    /// </summary>
    /// <param name="obj">The supplier to test.</param>
    /// <returns>TRUE if the specified object is a consumer.</returns>
    public bool IsAttachedConsumer(AutomationObject obj)
    {
      return (consumers != null && consumers.Contains(obj));
    }

    /// <summary>
    /// Removes this object from its parent.
    /// </summary>
    public virtual void Remove()
    {
      if (parent != null)
        parent.Remove(this);
    }

    /// <summary>
    /// Gets the next sibling of this instance.
    /// </summary>
    /// <returns>A sibling of his object; or null reference if a sibling doesn't exist.</returns>
    public AutomationObject NextSibling()
    {
      int index = this.Index + 1;
      if (this.Parent != null && index >= 0 && index < this.Parent.Count)
        return this.Parent[index];
      return null;
    }

    /// <summary>
    /// Gets the previous sibling of this instance.
    /// </summary>
    /// <returns>A sibling of his object; or null reference if a sibling doesn't exist.</returns>
    public AutomationObject PreviousSibling()
    {
      int index = this.Index - 1;
      if (this.Parent != null && index >= 0 && index < this.Parent.Count)
        return this.Parent[index];
      return null;
    }

    /// <summary>
    /// Sets the specific bit in we switches field.
    /// </summary>
    /// <param name="bit">The bit position.</param>
    /// <param name="value">The requested state.</param>
    /// <exception cref="ArgumentOutOfRangeException"><c>bit</c> isn't between 0 and 7.</exception>
    /// <exception cref="ObjectDisposedException">The memory is already disposed.</exception>
    public void SetSwitch(int bit, bool value)
    {
      if (bit < 0 && bit > 7)
        throw new ArgumentOutOfRangeException("bit", bit, "0..7");
      // User switches occupy bits 8 to 15 of the field and system switches bits 0 to 7.
      // SetSwitch(2, true) sets 0x0400, and SetSystemSwitch(IsTemplate, true) sets 0x0002.
      // SetSwitch(7, true) sets 0x8000, the sign bit, which is stored as -32768.
      uint mask = 0x100u << bit;
      uint swtch = (uint)switches;
      swtch = value ? (swtch |= mask) : (swtch &= ~mask);
      // A memento is taken only when a bit actually changes.
      if (switches != (short)swtch)
      {
        CreateMemento();
        switches = (short)swtch;
      }
    }

    /// <summary>
    /// Gets the specific bit in we switches field.
    /// </summary>
    /// <param name="bit">The bit position.</param>
    /// <returns>The state of the specific bit.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><c>bit</c> isn't between 0 and 7.</exception>
    /// <exception cref="ObjectDisposedException">The memory is already disposed.</exception>
    public bool GetSwitch(int bit)
    {
      if (bit < 0 && bit > 7)
        throw new ArgumentOutOfRangeException("bit", bit, "0..7");
      uint mask = 0x100u << bit;
      return ((switches & mask) != 0);
    }

    /// <summary>
    /// Gets the specific bit in the switches field.
    /// </summary>
    /// <param name="bit">The bit position.</param>
    /// <returns>The state of the specific bit.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><c>bit</c> isn't between 0 and 7.</exception>
    /// <exception cref="ObjectDisposedException">The memory is already disposed.</exception>
    public bool GetSystemSwitch(int bit)
    {
      if (bit < 0 && bit > 7)
        throw new ArgumentOutOfRangeException("bit", bit, "0..7");
      uint mask = 1u << bit;
      return ((switches & mask) != 0);
    }

    /// <summary>
    /// Distance from obj up to this object: 0 when obj is this, 2 for a grandchild, and -1 when
    /// this is not on obj's parent chain.
    /// </summary>
    internal int GetLevel(AutomationObject obj)
    {
      int level = 0;
      for (; obj != null; obj = obj.Parent)
      {
        if (obj == this)
          return level;
        level++;
      }
      return -1;
    }

    internal AutomationObject MoveUp(int level)
    {
      if (level < 0)
        return null;
      AutomationObject obj = this;
      // Climbs level parents and yields null when the chain ends first.
      for (; (level > 0 && obj != null); obj = obj.Parent, level--) { }
      return obj;
    }

    /// <summary>
    /// Sets the specific bit in we switches field.
    /// </summary>
    /// <param name="bit">The bit position.</param>
    /// <param name="value">The requested state.</param>
    /// <exception cref="ArgumentOutOfRangeException"><c>bit</c> isn't between 0 and 7.</exception>
    /// <exception cref="ObjectDisposedException">The memory is already disposed.</exception>
    internal void SetSystemSwitch(int bit, bool value)
    {
      if (bit < 0 && bit > 7)
        throw new ArgumentOutOfRangeException("bit", bit, "0..7");
      uint mask = 1u << bit;
      uint swtch = (uint)switches;
      swtch = value ? (swtch |= mask) : (swtch &= ~mask);
      if (switches != (short)swtch)
      {
        CreateMemento();
        switches = (short)swtch;
      }
    }

    /// <summary>
    /// The memento comes first, so undo restores the previous parent.
    /// </summary>
    internal void SetParent(AutomationComposite value)
    {
      if (Parent != value)
      {
        CreateMemento();
        parent = value;
      }
    }

    /// <summary>
    /// Clears all reference components.
    /// </summary>
    internal void ClearReferences()
    {
      if (consumers != null && consumers.Count > 0)
      {
        CreateMemento();
        consumers.Clear();
        consumers = null;
      }
    }

    /// <summary>
    /// Called on a copy after its subtree is built. Consumers of the original that lie inside the
    /// copied subtree are mapped to their counterparts in the copy by relative path; consumers
    /// outside it are dropped. A copy that already has a consumer list is left as is.
    /// </summary>
    internal void ResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      if (copyRoot == null)
        throw new ArgumentNullException("copyRoot");
      if (originalRoot == null)
        throw new ArgumentNullException("originalRoot");
      if (original == null)
        throw new ArgumentNullException("original");
      if (copyRoot.GetType() != originalRoot.GetType())
        throw new ArgumentException("The root object of the copy and the root object of the original have different types!", "original");
      if (GetType() != original.GetType())
        throw new ArgumentException("This and original have different types!", "original");

      UpdateContainer();
      if (original.consumers != null && consumers == null)
      {
        consumers = new ObjectReferenceList(this);
        foreach (AutomationObject cons in original.consumers)
        {
          if (cons != null && (cons == originalRoot || originalRoot.IsDescendant(cons)))
          {
            AutomationObject clCons = copyRoot.Select(originalRoot.GetRelativePath(cons));
            if (!consumers.Contains(clCons))
              consumers.Add(clCons);
          }
        }
      }
      OnResolveReferences(copyRoot, originalRoot, original);
    }

    /// <summary>
    /// The Init methods write without memento or notification, so changes made with them are not
    /// undone by a transaction.
    /// </summary>
    internal void InitName(string value)
    {
      if (this.name != value)
        this.name = value;
    }

    internal void InitParent(AutomationComposite value)
    {
      parent = value;
    }

    internal void InitSwitches(short value)
    {
      switches = value;
    }

    /// <summary>
    /// Same bit layout as SetSystemSwitch, but without memento or range check.
    /// </summary>
    internal void InitSwitch(int bit, bool value)
    {
      uint mask = 1u << bit;
      uint swtch = (uint)switches;
      swtch = value ? (swtch |= mask) : (swtch &= ~mask);
      if (switches != (short)swtch)
        switches = (short)swtch;
    }

    internal void SetName(String value)
    {
      if (value != name)
      {
        CreateMemento();
        name = value;
      }
    }

    internal void SetRoot(AutomationRoot value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      // A root's root is always itself.
      if (this is AutomationRoot)
        throw new NotSupportedException("The method is not supported.");
      if (value != this.Root)
      {
        CreateMemento();
        root = value;
      }
    }

    internal void Added(AutomationComposite position)
    {
      UpdateContainer();
      OnAdded(position);
    }

    internal void Override(AutomationObject target)
    {
      OnOverride(target);
    }

    internal void Moved(AutomationComposite oldPosition, AutomationComposite newPosition)
    {
      // Takes the root of the new position before the part container is recomputed.
      SetRoot(newPosition.Root);
      UpdateContainer();
      if (consumers != null)
      {
        // Consumers of a moved object are marked Modified so they are written again on the next
        // save. Transient and invalid consumers are skipped.
        foreach (AutomationObject o in consumers)
        {
          if (!o.IsTransient && o.IsValid)
            o.status = ObjectStatus.Modified;
        }
      }
      OnMove(oldPosition, newPosition);
    }

    internal void Removed(AutomationComposite removeRoot)
    {
      if (IsValid && consumers != null)
      {
        // Clone needed because Consumers can be changed
        foreach (AutomationObject cons in consumers.ToArray())
        {
          // Consumers that are the removed root or lie inside the removed subtree are not
          // notified. A null removeRoot notifies every valid consumer.
          if (cons != null && cons.IsValid && (removeRoot == null || removeRoot != cons && !removeRoot.IsDescendant(cons)))
            cons.OnSupplierRemoved(this);
        }
      }
      // The status changes only after the consumers have been notified.
      status = ObjectStatus.Removed;
      OnRemoved(removeRoot);
    }

    internal void UpdateBaseObject()
    { OnUpdateBaseObject(); }

    /// <summary>
    /// Note: only called in root.
    /// </summary>
    internal void Replacing(AutomationComposite oldRoot, AutomationComposite newRoot, AutomationObject oldObj)
    { OnReplace(oldRoot, newRoot, oldObj); }

    /// <summary>
    /// Reports structural faults. With report.Repair set, unresolved consumers and
    /// transient/persistent mismatches are repaired; duplicate consumers are only reported.
    /// </summary>
    internal void Validate(ValidationReport report)
    {
      if (root == null)
      {
        report.ReportError(this, "Not assigned to a Catalog or Project.");
        return;
      }
      if (status == ObjectStatus.Disposed || status == ObjectStatus.Memento || status == ObjectStatus.Removed)
        report.ReportError(this, "Invalid status {0}.", this.status);
      // System names are limited to 128 characters.
      if (this.Name == null || this.Name.Length == 0)
        report.ReportError(this, "Empty system name!");
      else if (this.Name.Length > 128)
        report.ReportError(this, "Length of SystemName is greater 128!");
      if (!ObjectStore.ObjectManager.Contains(this))
        report.ReportError(this, "Object not registered by the Object Manager!");
      if (!(this is AutomationRoot) && parent == null)
        report.ReportError(this, "Invalid parent (null reference)!");
      if (IsModuleHead && !(this is AutomationModule))
        report.ReportError(this, "Can't be the root object of a module.");
      if (consumers != null)
      {
        bool hasUnresolvedConsumers = false;

        if (consumers.HasInvalidReferences())
        {
          report.ReportError(this, "Contains unresolved consumers {0}.", consumers);
          hasUnresolvedConsumers = true;
        }

        bool hasTransientMismatch = false;
        foreach (AutomationObject consumer in consumers)
        {
          // A supplier and its consumers must share the same transient state.
          if (IsTransient && !consumer.IsTransient)
          {
            report.ReportError(this, "Transient supplier references a persistent consumer {0}.", consumer);
            hasTransientMismatch = true;
          }
          else if (!IsTransient && consumer.IsTransient)
          {
            report.ReportError(this, "Persistent supplier references a transient consumer {0}.", consumer);
            hasTransientMismatch = true;
          }
        }

        List<AutomationObject> list = new List<AutomationObject>(consumers.Count);
        foreach (AutomationObject item in consumers)
        {
          if (!list.Contains(item))
            list.Add(item);
          else
            report.ReportError(this, "Consumer {0} ist registered more then one.", item);
        }

        if (report.Repair)
        {
          if (hasUnresolvedConsumers)
          {
            this.RepairCrossReferences();
            report.ReportInformation(this, "Cross references repaired.");
          }
          if (hasTransientMismatch)
          {
            this.RepairDifferentIsTransientState();
            report.ReportInformation(this, "Different transient state repaired.");
          }
        }
      }
      ValidateProperties(report);
      ValidateFields(report);
      OnValidate(report);
    }

    /// <summary>
    /// Checks if a Global string property references to an invalid string and repair it.
    /// </summary>
    /// <param name="report">A report; if its Repair flag is set the property will be repaired.</param>
    private void ValidateProperties(ValidationReport report)
    {
      // Iterates over a snapshot because repair removes entries from the dictionary. Localizable
      // strings with a code of zero or below are invalid.
      foreach (KeyValuePair<String, Object> pair in fields.ToList())
      {
        if (pair.Value != null)
        {
          if (pair.Value is GlobalString)
          {
            if (((GlobalString)pair.Value).Code <= 0)
            {
              report.ReportError(this, "Invalid localizable property '{0}'.", pair.Key);
              if (report.Repair)
              {
                CreateMemento();
                fields.Remove(pair.Key);
                report.ReportInformation(this, "Localizable property '{0}' repaired.", pair.Key);
              }
            }
          }
          else if (pair.Value is GlobalStringCollection)
          {
            GlobalStringCollection col = pair.Value as GlobalStringCollection;
            int i = 0;
            bool error = false;
            foreach (ICultureString cultureString in col)
            {
              if (cultureString.Id <= 0)
              {
                report.ReportInformation(this, "Localizable property '{0}' contains an invalid item at index '{1}'.", pair.Key, i);
                error = true;
              }
              i++;
            }
            if (report.Repair & error)
            {
              CreateMemento();
              col.ValidateAndRepair();
              report.ReportInformation(this, "Localizable property '{0}' repaired.", pair.Key);
            }
          }
        }
      }
    }

    /// <summary>
    /// Checks if a Global string filed references to an invalid string and repair it.
    /// </summary>
    /// <param name="report">A report; if its Repair flag is set the field will be repaired.</param>
    private void ValidateFields(ValidationReport report)
    {
      // Checks the fields visible on the runtime type. Repair replaces an invalid GlobalString
      // with null.
      foreach (FieldInfo field in this.GetType().GetFields(PrivateFields))
      {
        object value = field.GetValue(this);
        if (value != null)
        {
          if (value is GlobalString)
          {
            if (((GlobalString)value).Code <= 0)
            {
              report.ReportError(this, "Invalid localizable field '{0}'.", field.Name);
              if (report.Repair)
              {
                CreateMemento();
                field.SetValue(this, null);
                report.ReportInformation(this, "Localizable field '{0}' repaired.", field.Name);
              }
            }
          }
          else if (value is GlobalStringCollection)
          {
            GlobalStringCollection col = value as GlobalStringCollection;
            int i = 0;
            bool error = false;
            foreach (ICultureString cultureString in col)
            {
              if (cultureString.Id <= 0)
              {
                report.ReportInformation(this, "Localizable field '{0}' contains an invalid item at index '{1}'.", field.Name, i);
                error = true;
              }
              i++;
            }
            if (report.Repair & error)
            {
              CreateMemento();
              col.ValidateAndRepair();
              report.ReportInformation(this, "Localizable field '{0}' repaired.", field.Name);
            }
          }
        }
      }
    }


    /// <summary>
    /// Converts the transient state to persistent if the object is transient.
    /// </summary>
    internal void ToPersistent()
    {
      if (IsTransient)
        CreateMemento();
    }

    /// <summary>
    /// Refreshes this object from its subject. A transient object mirrors every field of the
    /// subject, remapping references to the matching objects in its own tree. A persistent object
    /// only follows the name, and not when the subject is a module head.
    /// </summary>
    internal void Update(AutomationObject subject)
    {
      if (IsTransient)
      {
        this.OnChangingTransient();
        if (subject.name != this.name)
          this.name = subject.name;
        this.switches = subject.switches;
        foreach (FieldInfo field in this.GetType().GetFields(PrivateFields))
        {
          object val = field.GetValue(subject);
          Type type = val != null ? val.GetType() : field.FieldType;
          if (type.IsValueType || type == typeof(String))
            field.SetValue(this, val);
          else if (type == typeof(GlobalString))
          {
            GlobalString gstr = val as GlobalString;
            field.SetValue(this, GlobalString.Clone(gstr, this));
          }
          else if (type == typeof(GlobalStringCollection))
          {
            GlobalStringCollection gstr = val as GlobalStringCollection;
            field.SetValue(this, GlobalStringCollection.Clone(gstr, this));
          }
          else if (type == typeof(ObjectReference))
          {
            ObjectReference osr = val as ObjectReference;
            if (osr == null)
              field.SetValue(this, null);
            else
            {
              // The target is located by its path relative to the subject and resolved from this
              // object, so it points to the counterpart in this tree, or to null when there is
              // none.
              AutomationObject target = this.Select(subject.GetRelativePath(osr.Object));
              field.SetValue(this, new ObjectReference(this, target));
            }
          }
          else if (type == typeof(ObjectReferenceList))
          {
            ObjectReferenceList orl = val as ObjectReferenceList;
            ObjectReferenceList ownList = field.GetValue(this) as ObjectReferenceList;
            if (orl == null)
              field.SetValue(this, orl);
            else
            {
              if (ownList == null)
              {
                ownList = new ObjectReferenceList(this);
                field.SetValue(this, ownList);
              }
              ownList.Clear();
              foreach (AutomationObject o in orl)
              {
                AutomationObject target = this.Select(subject.GetRelativePath(o));
                ownList.Add(target);
              }
            }
          }
          else
          {
            // Other values are cloned when they are ICloneable and shared otherwise.
            ICloneable c = val as ICloneable;
            if (c != null)
              field.SetValue(this, c.Clone());
            else
              field.SetValue(this, val);
          }
        }
      }
      else
      {
        this.CreateMemento();
        if (!subject.IsModuleHead)
        {
          if (subject.name != this.name)
          {
            string previousName = this.name;
            this.name = subject.name;
            if (parent != null)
              parent.OnSystemNameUpdated(previousName, this);
          }
        }
      }
      OnUpdate(subject);
    }

    /// <summary>
    /// Undoing a removal or redoing a creation brings the object back as Saved if it is transient
    /// and as Modified otherwise.
    /// </summary>
    internal void OnUndoRemoved()
    {
      status = this.IsTransient ? ObjectStatus.Saved : ObjectStatus.Modified;
    }

    internal void OnUndoCreated()
    {
      status = ObjectStatus.Removed;
    }

    internal void OnRedoRemove()
    {
      status = ObjectStatus.Removed;
    }

    internal void OnRedoCreate()
    {
      status = this.IsTransient ? ObjectStatus.Saved : ObjectStatus.Modified;
    }

    /// <summary>
    /// Finds a object without parent object.
    /// </summary>
    /// <returns>An AutomationObject instance.</returns>
    internal AutomationObject GetTop()
    {
      // Returns the top of the parent chain. CreateMemento compares it with the root to detect
      // objects that are not yet attached.
      for (AutomationObject result = this; result != null; result = result.Parent)
      {
        if (result.parent == null)
          return result;
      }
      throw new OverflowException();
    }

    #region Virtual Members
    /// <summary>
    /// Is called after the specified object was attached as consumer.
    /// </summary>
    /// <param name="consumer">The consumer.</param>
    protected virtual void OnConsumerAttached(AutomationObject consumer)
    { }

    /// <summary>
    /// Is called after the specified object was detached.
    /// </summary>
    /// <param name="consumer">The consumer.</param>
    protected virtual void OnConsumerDetached(AutomationObject consumer)
    { }

    /// <summary>
    /// The method was called to replace an contained object <c>oldObj</c> with an other object <c>newRoot</c>.
    /// </summary>
    /// <param name="oldRoot">The root container of oldObj.</param>
    /// <param name="newRoot">The root container of the replacement object.</param>
    /// <param name="oldObj">The replaced object.</param>
    protected virtual void OnReplace(AutomationComposite oldRoot, AutomationComposite newRoot, AutomationObject oldObj)
    { }

    /// <summary>
    /// The method was called to proxy to subject.
    /// </summary>
    protected virtual void OnProxyToSubject()
    { }

    /// <summary>
    /// Occurs if a supplier was removed.
    /// </summary>
    protected virtual void OnSupplierRemoved(AutomationObject supplier)
    { }

    /// <summary>
    /// Occurs if a supplier was moved.
    /// </summary>
    protected virtual void OnSupplierMoved(AutomationObject supplier)
    { }

    /// <summary>
    /// The method was called to restore a transient copy. No assurances are made on the state of the transient copy.
    /// The implementation has to replace all members with the members of the specified object.
    /// </summary>
    /// <param name="memento">The instance with the members to restore.</param>
    protected virtual void SetState(AutomationObject memento)
    {
      // Copies the snapshot state into this object during undo or redo.
      if (memento == null)
        throw new ArgumentNullException("memento");

      ObjectManager om = ObjectStore.ObjectManager;

      int instId = instanceId;

      // Moving to a transient snapshot unregisters the object and takes the negative id back.
      // Moving to a persistent snapshot hands the old transient id to the manager.
      if (!IsTransient && memento.IsTransient)
      {
        om.UnregisterObject(this);
        instanceId = memento.instanceId;
        status = ObjectStatus.Saved;
        om.OnBackToTransient(this, instId);
      }
      else if (IsTransient && !memento.IsTransient)
      {
        this.instanceId = memento.instanceId;
        this.status = ObjectStatus.Modified;
        om.OnToPersistent(this, instId);
      }
      else
      {
        // With the same transient state, a persistent non-root object whose snapshot has no parent
        // counts as removed.
        instanceId = memento.instanceId;
        if (IsTransient)
          status = ObjectStatus.Saved;
        else if (memento.parent == null && Root != this)
          status = ObjectStatus.Removed;
        else
          status = ObjectStatus.Modified;
      }
      parent = memento.parent;
      if (name != memento.name)
      {
        name = memento.name;
        OnPropertyChanged("Name");
      }
      if (switches != memento.switches)
      {
        switches = memento.switches;
      }
      subject = ObjectReference.Clone(memento.subject, this);
      consumers = ObjectReferenceList.Clone(memento.consumers, this, consumers);
      root = memento.root;
      fields = memento.fields.Clone(this);
      // Every property present in the restored fields raises a change notification, whether or not
      // its value changed.
      foreach (KeyValuePair<String, Object> pair in fields)
        OnPropertyChanged(pair.Key);
    }
    #endregion

    internal TransactionDomain CurrentTransactionDomain
    {
      get { return this.ObjectStore.CurrentTransactionDomain; }      
    }

    #region Protected memer
    /// <summary>
    /// The method was called after this instance was added to a new parent object (part or non part).
    /// </summary>
    /// <param name="position">The new parent object.</param>
    protected virtual void OnAdded(AutomationComposite position)
    { }

    /// <summary>
    /// The method was called after this instance was moved.
    /// </summary>
    /// <param name="oldPosition">The previous parent.</param>
    /// <param name="newPosition">The current parent.</param>
    protected virtual void OnMove(AutomationComposite oldPosition, AutomationComposite newPosition)
    { }

    /// <summary>
    /// The method was called after this instance was removed from its parent.
    /// </summary>
    /// <param name="removeRoot">The removed root object.</param>
    protected virtual void OnRemoved(AutomationComposite removeRoot)
    { }

    /// <summary>
    /// Called when the method Dispose is called.
    /// </summary>
    /// <param name="disposing">If TRUE called from user code. Otherwise called from destructor.</param>
    protected virtual void OnDispose(bool disposing)
    { }

    /// <summary>
    /// The method will be called then target object was copied.
    /// </summary>
    /// <param name="copyRoot">The root object of the copy.</param>
    /// <param name="originalRoot">The root object of the original.</param>
    /// <param name="original">The original object.</param>
    protected virtual void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    { }

    /// <summary>
    /// The method will be called for each self-validation.
    /// </summary>
    protected virtual void OnValidate(ValidationReport report)
    { }

    /// <summary>
    /// The method will be called for each attached consumer.
    /// </summary>
    protected virtual void OnOverride(AutomationObject target)
    { }

    /// <summary>
    /// The method was called when the object <c>supplier</c> was updated with <c>subject</c>.
    /// </summary>
    protected virtual void OnUpdate(AutomationObject subject)
    {
      // A subject that was removed is dropped.
      if (Subject != null && Subject.IsRemoved)
        this.subject = null;
    }

    /// <summary>
    /// The method was called to to replace the old module with the new one.
    /// </summary>
    protected virtual void OnUpdateBaseObject()
    { }
    #endregion Protected memer

    protected bool Validate(String propertyName, object value)
    { return Validate(propertyName, value, false); }

    protected bool Validate(string propertyName, object value, bool throwException)
    { return PropertyConstraintHelper.Validate(this, propertyName, value, throwException).Length == 0; }

    #region Properties
    /// <summary>
    /// Gets the value of the virtual property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The property name.</param>
    /// <returns>The value of the specified property.</returns>
    protected T GetVirtualProperty<T>(String name)
    { return GetVirtualProperty<T>(name, default(T)); }

    /// <summary>
    /// Gets the value of the virtual property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The property name.</param>
    /// <param name="defaultValue">If the property wasn't initialized the specified value will be returned.</param>
    /// <returns>The value of the specified property.</returns>
    protected T GetVirtualProperty<T>(String name, T defaultValue)
    {
      // Looks at the object's own value first, then at each subject along the chain, so a value
      // set here overrides the supplier's.
      T value;
      if (Fields.TryGetValue<T>(this, name, out value))
        return value;
      for (AutomationObject subject = Subject; subject != null; subject = subject.Subject)
      {
        if (subject.Fields.TryGetValue<T>(this, name, out value))
          return value;
      }
      return defaultValue;
    }

    /// <summary>
    /// Gets the value of the virtual property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="obj">The instance.</param>
    /// <param name="name">The property name.</param>
    /// <returns>The value of the specified property.</returns>
    internal static T GetVirtualProperty<T>(AutomationObject obj, String name)
    { return obj.GetVirtualProperty<T>(name, default(T)); }

    /// <summary>
    /// Gets the value of the virtual property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="obj">The instance.</param>
    /// <param name="name">The property name.</param>
    /// <param name="defaultValue">If the property wasn't initialized the specified value will be returned.</param>
    /// <returns>The value of the specified property.</returns>
    internal static T GetVirtualProperty<T>(AutomationObject obj, String name, T defaultValue)
    { return obj.GetVirtualProperty<T>(name, defaultValue); }

    /// <summary>
    /// Sets the value of the virtual property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The property name.</param>
    /// <param name="value">The new value of the property.</param>
    protected void SetVirtualProperty<T>(String name, T value)
    {
      // Does nothing when the value equals the effective one, including a value inherited from the
      // subject chain.
      if (!object.Equals(this.GetVirtualProperty<T>(name), value))
      {
        if (this.ObjectStore.IsTransactionActive)
        {
          if (!this.Validate(name, value))
            throw new ArgumentException("Invalid value for property " + name + ".", "value");
          this.CreateMemento();
          this.Fields.SetValue(this, name, value);
          this.OnPropertyChanged(name);
        }
        else
          new SetPropertyValueCommand(this.ObjectStore, this, name, value).Execute();
      }
    }

    /// <summary>
    /// Sets the value of the virtual property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="obj">The affected instance.</param>
    /// <param name="name">The property name.</param>
    /// <param name="value">The new value of the property.</param>
    internal static void SetVirtualProperty<T>(AutomationObject obj, String name, T value)
    { obj.SetVirtualProperty<T>(name, value); }

    /// <summary>
    /// Gets the value of the static property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The property name.</param>
    /// <returns>The value of the specified property.</returns>
    protected T GetStaticProperty<T>(String name)
    { return GetStaticProperty<T>(name, default(T)); }

    /// <summary>
    /// Gets the value of the static property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The property name.</param>
    /// <param name="defaultValue">If the property wasn't initialized the specified value will be returned.</param>
    /// <returns>The value of the specified property.</returns>
    protected T GetStaticProperty<T>(String name, T defaultValue)
    {
      T value;
      // Uses the opposite order to GetVirtualProperty. The first value found along the subject
      // chain wins, and this object's own value is used only when no subject has one.
      for (AutomationObject subject = Subject; subject != null; subject = subject.Subject)
      {
        if (subject.fields.TryGetValue<T>(subject, name, out value))
          return value;
      }
      if (fields.TryGetValue<T>(this, name, out value))
        return value;

      return defaultValue;
    }

    /// <summary>
    /// Gets the value of the static property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="obj">The affected instance.</param>
    /// <param name="name">The property name.</param>
    /// <returns>The value of the specified property.</returns>
    internal static T GetStaticProperty<T>(AutomationObject obj, String name)
    { return obj.GetStaticProperty<T>(name, default(T)); }

    /// <summary>
    /// Gets the value of the static property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="obj">The affected instance.</param>
    /// <param name="name">The property name.</param>
    /// <param name="defaultValue">If the property wasn't initialized the specified value will be returned.</param>
    /// <returns>The value of the specified property.</returns>
    internal static T GetStaticProperty<T>(AutomationObject obj, String name, T defaultValue)
    { return obj.GetStaticProperty<T>(name, defaultValue); }

    /// <summary>
    /// Sets the value of the static property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The property name.</param>
    /// <param name="value">The new value of the property.</param>
    protected void SetStaticProperty<T>(String name, T value)
    {
      if (this.ObjectStore.IsTransactionActive)
      {
        // Objects with a subject may set static properties only inside a module that is not an
        // exemplar.
        if (Subject != null && (ModuleHead == null || ModuleHead.IsExemplar))
          throw new InvalidOperationException("Not callable from this instance.");
        if (!this.Validate(name, value))
          throw new ArgumentException("Invalid value for property " + name + ".", "value");
        this.CreateMemento();
        this.Fields.SetValue(this, name, value);
        this.OnPropertyChanged(name);
      }
      else
        new SetPropertyValueCommand(this.ObjectStore, this, name, value).Execute();
    }

    /// <summary>
    /// Sets the value of the static property.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="obj">The affected instance.</param>
    /// <param name="name">The property name.</param>
    /// <param name="value">The new value of the property.</param>
    internal static void SetStaticProperty<T>(AutomationObject obj, String name, T value)
    { obj.SetStaticProperty<T>(name, value); }

    /// <summary>
    /// Writes the specified value into the FieldTable without validation or property change callback.
    /// </summary>
    /// <param name="name">The name of property.</param>
    /// <param name="value">The value to set.</param>
    protected void SetDefaultValue(String name, Object value)
    {
      // No memento and no change notification, so the value is not part of undo.
      Fields.SetValue(this, name, value);
    }

    /// <summary>
    /// Sets the specified value without previous validation to the field dictionary,
    /// if the string can be successfully converted into a value of the given type.
    /// Otherwise tries to create the type instance with string value in the ctor.
    /// If the type can't be created nothing happens.
    /// </summary>
    /// <param name="name">The name of property.</param>
    /// <param name="type">The type to instantiate.</param>
    /// <param name="value">The value as string.</param>
    protected void SetDefaultValue(String name, Type type, String value)
    {
      try
      {
        // Tries a TypeConverter with invariant culture first, with this object as the
        // ITypeDescriptorContext, then a constructor taking the string. If both fail, the property
        // stays unset.
        Object val = TypeDescriptor.GetConverter(type).ConvertFrom(this, CultureInfo.InvariantCulture, value);
        Fields.SetValue(this, name, val);
      }
      catch
      {
        try
        {
          Fields.SetValue(this, name, Activator.CreateInstance(type, value));
        }
        catch
        { }
      }
    }

    public PropertyConstraintAttribute[] GetFailedPropertyConstraints(String propertyName, object value)
    { return PropertyConstraintHelper.Validate(this, propertyName, value, false);  }

    /// <summary>
    /// Gets the nearest head of an exemplar composite.
    /// </summary>
    /// <value>An AutomationModule instance.</value>
    [Browsable(false)]
    [Bindable(false)]
    public AutomationModule ExemplarHead
    {
      get
      {
        // Walks up to the first module head. A module head that is not an exemplar head ends the
        // search with null.
        for (AutomationObject obj = this; obj != null; obj = obj.Parent)
        {
          AutomationModule module = obj as AutomationModule;
          if (module != null)
          {
            if (module.IsExemplarHead)
              return module;
            else if (module.IsModuleHead)
              break;
          }
        }
        return null;
      }
    }
    #endregion // Properties

    #region Repair
    /// <summary>
    /// Tries to repair all cross references.
    /// </summary>
    private void RepairCrossReferences()
    {
      if (consumers != null && consumers.HasInvalidReferences())
      {
        CreateMemento();
        consumers.Repair();
      }
    }

    /// <summary>
    /// Tries to repair all transient references.
    /// </summary>
    private void RepairDifferentIsTransientState()
    {
      if (consumers != null)
      {
        foreach (AutomationObject consumer in consumers)
        {
          // The mismatch is fixed by making each transient consumer of a persistent supplier
          // persistent.
          if (!IsTransient && consumer.IsTransient)
            consumer.CreateMemento();
        }
      }
    }

    /// <summary>
    /// Updates the part field to the nearest container.
    /// </summary>
    void UpdateContainer()
    {
      // Part is the nearest ancestor whose system bit 0 (IsPart) is set, or null; ModuleHead is
      // derived from it.
      part = null;
      for (AutomationComposite composite = parent; composite != null; composite = composite.Parent)
      {
        if (composite.IsPart)
        {
          part = composite;
          break;
        }
      }
    }
    #endregion // Repair

    #region IAutomationObjectFactory Member
    /// <summary>
    /// Gets the type info of this instance.
    /// </summary>
    public string TypeInfo
    {
      get
      {
        // A "$typeInfo" field overrides the type name. Otherwise the result has the form
        // "Namespace.Type, AssemblyName", without version. WriteFields strips this key before
        // saving.
        string str = this.fields.GetValue<string>("$typeInfo");
        if (String.IsNullOrEmpty(str))
        {
          Type type = this.GetType();
          str = type.FullName + ", " + type.Assembly.GetName().Name;
        }
        return str;
      }
    }

    [Browsable(false)]
    [Bindable(false)]
    public int InstanceId
    {
      get { return instanceId; }
    }

    [Browsable(false)]
    [Bindable(false)]
    public int Index
    {
      get
      {
        return parent == null ? 0 : parent.IndexOf(this);
      }
      set
      {
        CreateMemento();
        // Move takes a position in the list as it stands before the object is taken out, so a
        // later position is passed one further on.
        parent.Move(this, parent, value > Index ? value + 1 : value);
        OnPropertyChanged("Index");
      }
    }

    bool IPersistentObject.IsRoot
    {
      get { return this.root == this; }
    }

    [Browsable(false)]
    [Bindable(false)]
    public bool IsPart
    {
      get
      {
        return GetSystemSwitch(IsModuleRoot);
      }
    }

    [Browsable(false)]
    [Bindable(false)]
    public short Switches
    {
      get
      {
        return this.switches;
      }
    }

    public int ParentId
    {
      get
      {
        // 0 stands for no parent.
        return parent == null ? 0 : parent.instanceId;
      }
    }

    IPersistentObject IPersistentObject.Part
    {
      get { return part; }
    }

    [Browsable(false)]
    [Bindable(false)]
    public AutomationComposite Part
    {
      get { return part; }
    }

    IPersistentObject IPersistentObject.Root
    {
      get { return root; }
    }

    void IPersistentObject.WriteFields(IFieldWriter writer)
    {
      if (writer == null)
        throw new ArgumentNullException("writer");

      // Writes a clone, so "$typeInfo" stays in the live dictionary but is never persisted. The
      // status becomes Saved afterwards.
      FieldDictionary fields = this.fields.Clone();
      fields.Remove("$typeInfo");
      writer.StartWriting(fields);
      this.OnWriting(writer);
      writer.EndWriting();
      this.status = ObjectStatus.Saved;
    }

    void IPersistentObject.ReadFields(IFieldReader reader)
    {
      if (reader == null)
        throw new ArgumentNullException("reader");

      // Replaces the whole dictionary with the stored one.
      this.fields = reader.Reading();
      OnReading(reader);
      reader.Read();
      this.status = ObjectStatus.Saved;
    }

    bool IPersistentObject.HasChildren
    {
      // Transient children are not persisted and don't count.
      get { return this is AutomationComposite && ((AutomationComposite)this).GetChildren().Any(child => child != null && !child.IsTransient); }
    }

    ICollection<ChildItem> IPersistentObject.Children
    {
      get
      {
        List<ChildItem> list = new List<ChildItem>();
        AutomationComposite composite = this as AutomationComposite;
        if (composite != null)
        {
          // The index counts transient children too, so a skipped child leaves a gap: [A, T, B]
          // with T transient yields items 0 and 2.
          int i = 0;
          list.Capacity = composite.Count;
          foreach (AutomationObject child in composite.GetChildren())
          {
            if (child != null && !child.IsTransient)
              list.Add(new ChildItem(i, child));
            i++;
          }
        }
        return list;
      }
    }
    #endregion

    /// <summary>
    /// release memory
    /// </summary>
    public void Dispose()
    {
      // Cleanup runs once; later calls only set the status again and suppress finalization.
      if (status != ObjectStatus.Disposed)
        Dispose(true);
      status = ObjectStatus.Disposed;
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // The static dictionaries are touched only from Dispose, never from the finalizer. While an
      // entry exists, it keeps the object reachable anyway.
      if (disposing)
      {
        objectChangedHandler.Remove(this);
        propertyChangedEventHandler.Remove(this);
        mementos.Remove(this);
      }
    }

    ~AutomationObject()
    { Dispose(false); }
    #region IObject member

    [Browsable(false)]
    IComposite IObject.Parent
    {
      get { return Parent; }
    }

    /// <summary>
    /// Is alias for <see cref="SystemPath"> SystemPath </see>
    /// </summary>
    public string Path
    {
      get { return ObjectPath.ToString(SystemPath); }
    }

    /// <summary>
    /// Indicates if this instance has a property with the specific name.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    /// <returns>True if an instance with the specific name can be found; otherwise false.</returns>
    public bool ContainsProperty(string name)
    { return Properties.Contains(name); }

    /// <summary>
    /// Finds and returns the property with the specified name.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    /// <returns>The specified property.</returns>
    /// <exception cref="PropertyNotFoundException"> The property with the specific name can't be found.</exception>
    public virtual IProperty GetProperty(string name)
    {
      IProperty prop = Properties[name];
      if (prop == null)
        throw new PropertyNotFoundException("Property " + name + " not found!");
      return prop;
    }

    /// <summary>
    /// Finds and returns the value of the property with the specified name.
    /// </summary>
    /// <typeparam name="T">The type parameter to return back.</typeparam>
    /// <param name="name">The name of the property.</param>
    /// <returns>The value of the specified property.</returns>
    /// <exception cref="PropertyNotFoundException"> The property with the specific name can't be found.</exception>
    public virtual T GetPropertyValue<T>(string name)
    {
      IProperty prop = Properties[name];
      if (prop == null)
        throw new PropertyNotFoundException("Attribute " + name + " not found!");
      return (T)prop.Value;
    }

    /// <summary>
    /// Finds the property with the specified name and set the new value. The old value will be lost.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="name">The name of the property.</param>
    /// <param name="value">The new value.</param>
    /// <exception cref="PropertyNotFoundException"> The property with the specific name can't be found.</exception>
    /// <exception cref="ArgumentException"> The value doesn't conform the rule(s) of the property.</exception>
    public virtual void SetPropertyValue<T>(string name, T value)
    {
      IProperty prop = Properties[name];
      if (prop == null)
        throw new PropertyNotFoundException("Property " + name + " not found!");
      prop.Value = value;
    }

    /// <summary>
    /// Indicates if it is allowed to modify the system name of this object.
    /// </summary>
    public virtual bool CanRename()
    {
      // Transient objects cannot be renamed.
      return !IsTransient;
    }

    public virtual bool AllowAdd(AutomationComposite parent, CanResult result)
    { return true; }

    bool IObject.CanAdd(IComposite parent, CanResult result)
    { return AllowAdd((AutomationComposite)parent, result); }

    IList<IObject> IObject.GetCustomers()
    {
      List<IObject> consumer = new List<IObject>();
      if (consumers != null)
      {
        foreach (AutomationObject obj in consumers)
        {
          IObject c = obj;
          if (c != null)
            consumer.Add(c);
        }
      }
      return consumer.AsReadOnly();
    }

    IList<IObject> IObject.GetCustomers(Type type)
    {
      if (type == null)
        throw new ArgumentNullException("type");

      List<IObject> consumer = new List<IObject>();
      if (consumers != null)
      {
        foreach (AutomationObject obj in consumers)
        {
          IObject c = obj;
          if (c != null && type.IsInstanceOfType(c))
            consumer.Add(c);
        }
      }
      return consumer.AsReadOnly();
    }

    [Browsable(false)]
    IRoot IObject.Root
    {
      get { return Root; }
    }

    IObject IObject.Select(string[] path)
    {
      return this.Select(path);
    }

    IList<IProperty> IObject.Properties
    {
      get { return Properties; }
    }

    /// <summary>
    /// Create a new instance with the specified id and as child of the specified parent.
    /// </summary>
    /// <param name="root">The root object of the new instance.</param>
    /// <param name="container">The part container of the new instance.</param>
    /// <param name="instanceId">The instance id of the new instance.</param>
    /// <param name="name">The system name of the new instance.</param>
    /// <param name="index">The position in the parent object.</param>
    /// <param name="switches">The state switches.</param>
    /// <param name="parent">The parent object.</param>
    public virtual AutomationObject Create(AutomationRoot root, AutomationComposite container, int instanceId, String name, int index, short switches, AutomationComposite parent)
    { throw new NotSupportedException("The method is not supported."); }

    /// <summary>
    /// Create a new instance of the same type as the original instance.
    /// </summary>
    /// <param name="original">The original instance.</param>
    /// <param name="parent">The parent of the new instance.</param>
    /// <param name="args">An object, which defines the copy processing.</param>
    public virtual AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    { throw new NotSupportedException("The method is not supported."); }

    /// <summary>
    /// Create a new AutomationObject instance with the specified system name and initializer.
    /// The new instance belongs to the specified root.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="name">The system name.</param>
    /// <param name="args">The initialization object.</param>
    public virtual AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
    { throw new NotSupportedException("The method is not supported."); }
    #endregion

    #region ITypeDescriptorContext Member
    IContainer ITypeDescriptorContext.Container
    { get { return null; } }

    /// <summary>
    /// Lets this object serve as the context for type converters, as SetDefaultValue does.
    /// </summary>
    object ITypeDescriptorContext.Instance
    { get { return this; } }

    void ITypeDescriptorContext.OnComponentChanged()
    { throw new NotSupportedException("The method is not supported."); }

    bool ITypeDescriptorContext.OnComponentChanging()
    { throw new NotSupportedException("The method is not supported."); }

    PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
    { get { return null; } }
    #endregion

    #region IServiceProvider member
    /// <summary>
    /// Requires ObjectStore.Component to be sited.
    /// </summary>
    public object GetService(Type serviceType)
    { return ObjectStore.Component.Site.GetService(serviceType); }
    #endregion

    #region IEventProvider member
    public event EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> ObjectChanging
    {
      add { AddObjectChangingHandler(value); }
      remove { RemoveObjectChangingHandler(value); }
    }

    public event EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> ObjectChanged
    {
      add { AddObjectChangedHandler(value); }
      remove { RemoveObjectChangedHandler(value); }
    }
    #endregion

    #region INotifyPropertyChanged member
    public event PropertyChangedEventHandler PropertyChanged
    {
      add { AddPropertyChangedHandler(value); }
      remove { RemovePropertyChangedHandler(value); }
    }

    /// <summary>
    /// The transaction domain is informed even when nobody has subscribed.
    /// </summary>
    public void OnPropertyChanged(String propertyName)
    {
      PropertyChangedEventHandler handler;
      if (propertyChangedEventHandler.TryGetValue(this, out handler))
        Helper.RaiseEvent(handler, this, new PropertyChangedEventArgs(propertyName));
      this.CurrentTransactionDomain.OnPropertyChanged(this, propertyName);
    }
    #endregion

    #region Event Handling
    /// <summary>
    /// Drops every static entry of this object, including its undo history, when its root closes.
    /// </summary>
    internal virtual void OnClosingRoot()
    {
      objectChangingHandler.Remove(this);
      objectChangedHandler.Remove(this);
      propertyChangedEventHandler.Remove(this);
      mementos.Remove(this);
    }

    internal void OnObjectChanging(Syritia.ObjectStore.Model.ObjectChangedEventArgs e)
    {
      EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> handler;
      if (objectChangingHandler.TryGetValue(this, out handler))
        handler(this, e);
    }

    internal void OnObjectChanged(Syritia.ObjectStore.Model.ObjectChangedEventArgs e)
    {
      EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> handler;
      if (objectChangedHandler.TryGetValue(this, out handler))
        Helper.RaiseEvent(handler, this, e);
    }

    /// <summary>
    /// Handlers are combined into one delegate per object in the static dictionary.
    /// </summary>
    private void AddPropertyChangedHandler(PropertyChangedEventHandler value)
    {
      PropertyChangedEventHandler handler;
      if (!propertyChangedEventHandler.TryGetValue(this, out handler))
        handler = value;
      else
        handler += value;
      propertyChangedEventHandler[this] = handler;
    }

    private void RemovePropertyChangedHandler(PropertyChangedEventHandler value)
    {
      PropertyChangedEventHandler handler;
      if (propertyChangedEventHandler.TryGetValue(this, out handler))
      {
        handler -= value;
        // The entry is removed once the last handler is gone.
        if (handler == null)
        {
          propertyChangedEventHandler.Remove(this);
          if (propertyChangedEventHandler.Count == 0)
          {
            propertyChangedEventHandler.Remove(this);
          }
        }
        else
          propertyChangedEventHandler[this] = handler;
      }
    }

    private void AddObjectChangingHandler(EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> value)
    {
      EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> handler;
      if (!objectChangingHandler.TryGetValue(this, out handler))
        handler = value;
      else
        handler += value;
      objectChangingHandler[this] = handler;
    }

    private void RemoveObjectChangingHandler(EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> value)
    {
      EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> handler;
      if (objectChangingHandler.TryGetValue(this, out handler))
      {
        handler -= value;
        if (handler == null)
          objectChangingHandler.Remove(this);
        else
          objectChangingHandler[this] = handler;
      }
    }

    private void AddObjectChangedHandler(EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> value)
    {
      EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> handler;
      if (!objectChangedHandler.TryGetValue(this, out handler))
        handler = value;
      else
        handler += value;
      objectChangedHandler[this] = handler;
    }

    private void RemoveObjectChangedHandler(EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> value)
    {
      EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs> handler;
      if (objectChangedHandler.TryGetValue(this, out handler))
      {
        handler -= value;
        if (handler == null)
          objectChangedHandler.Remove(this);
        else
          objectChangedHandler[this] = handler;
      }
    }
    #endregion
  }
}
