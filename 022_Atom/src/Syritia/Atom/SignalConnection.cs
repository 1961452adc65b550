/*
 * Defines a connection that links two signal ports through persistent object references held in
 * _From and _To. The From and To properties resolve and replace these references through the base
 * supplier helpers. The references are cloned on copy, remapped to the copied tree in
 * OnResolveReferences and persisted by both serialization paths. They are also notified when this
 * connection is removed, and cleared when a referenced port is removed.
 */
using System;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using System.Runtime.Serialization;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;

#pragma warning disable 1591
namespace Syritia.Atom
{
  [Serializable]
  public class SignalConnection : DomainObject,ISignalConnection
  { [PersistentAttribute()]
  private ObjectReference _From;
  
  [PersistentAttribute()]
  private ObjectReference _To;
  
  public SignalConnection()
  {
  }
  
  public SignalConnection(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public SignalConnection(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public SignalConnection(SignalConnection original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    SetState(original);
  }
  
  public SignalConnection(SignalConnection original) : base(original)
  {
    SetState(original);
  }
  
  public SignalConnection(SerializationInfo info,StreamingContext context) : base(info,context)
  {
    _From = info.GetValue("_From",typeof(ObjectReference)) as ObjectReference;
    _To = info.GetValue("_To",typeof(ObjectReference)) as ObjectReference;
  }
  
  public virtual ISignalPort From
  {
    get
    {
      // Resolved from the stored reference on each read through GetSupplier; the setter passes the
      // property name along with the field.
      return GetSupplier<ISignalPort>(_From);
    }
    
    set
    {
      SetSupplier<ISignalPort>("From",ref _From,value);
    }
  }
  
  public virtual ISignalPort To
  {
    get
    {
      return GetSupplier<ISignalPort>(_To);
    }
    
    set
    {
      SetSupplier<ISignalPort>("To",ref _To,value);
    }
  }
  
  public override Type InterfaceType
  {
    get
    {
      return typeof(ISignalConnection);
    }
  }
  
  public override AutomationObject Clone()
  { return new SignalConnection(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    SetState(original as SignalConnection);
  }
  
  private void SetState(SignalConnection original)
  {    if ((this._From != original._From))
    { this._From = ObjectReference.Clone(original._From,this);
      OnPropertyChanged("From");
    }
    
    if ((this._To != original._To))
    { this._To = ObjectReference.Clone(original._To,this);
      OnPropertyChanged("To");
    }
    
  }
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new SignalConnection(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    return new SignalConnection((SignalConnection)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new SignalConnection(root,name,args);
  }
  
  public override void GetObjectData(SerializationInfo info,StreamingContext context)
  { base.GetObjectData(info,context);
    // The explicit ObjectReference type matches the serialization constructor, which reads the
    // value back with GetValue and an as-cast.
    info.AddValue("_From",_From,typeof(ObjectReference));
    info.AddValue("_To",_To,typeof(ObjectReference));
  }
  
  protected override void OnReading(IFieldReader reader)
  { base.OnReading(reader);
    _From = ObjectReference.Read(this,reader,"_From");
    _To = ObjectReference.Read(this,reader,"_To");
  }
  
  protected override void OnWriting(IFieldWriter writer)
  { base.OnWriting(writer);
    ObjectReference.Write(writer,"_From",_From);
    ObjectReference.Write(writer,"_To",_To);
  }
  
  protected override void OnRemoved(AutomationComposite obj)
  { ObjectReference.OnSourceRemoved(_To,obj);
    ObjectReference.OnSourceRemoved(_From,obj);
    base.OnRemoved(obj);
  }
  
  protected override void OnSupplierRemoved(AutomationObject obj)
  { base.OnSupplierRemoved(obj);
    // Compares the removed object with the resolved ports; if one port is both ends, both branches
    // run and each records its own memento before clearing.
    if ((obj == From))
    {
      // The memento is taken before the field is cleared, so it still sees the reference in place.
      CreateMemento();
      _From = null;
      OnPropertyChanged("From");
    }
    
    if ((obj == To))
    {
      CreateMemento();
      _To = null;
      OnPropertyChanged("To");
    }
    
  }
  
  protected override void OnResolveReferences(AutomationObject copyRoot,AutomationObject originalRoot,AutomationObject original)
  { base.OnResolveReferences(copyRoot,originalRoot,original);
    // Overwrites whatever SetState stored, mapping each of the original's references against the
    // original and copy roots.
    _From = ObjectReference.OnResolveReference(copyRoot,this,originalRoot,(original as SignalConnection)._From);
    _To = ObjectReference.OnResolveReference(copyRoot,this,originalRoot,(original as SignalConnection)._To);
  }
}
  
  
} // Syritia.Atom
#pragma warning restore 1591
