/*
 * Defines the base signal port: an object whose domain is its parent and which signal connections
 * reference. It stores no fields of its own. Its Domain is derived from the parent and its
 * connections are looked up as consumers, so this class neither copies nor serializes either one.
 * The lifecycle overrides only forward to the base class.
 */
using System;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;

#pragma warning disable 1591
namespace Syritia.Atom
{
  
  [Serializable]
  public class SignalPort : DomainObject,ISignalPort
  { public SignalPort()
  {
  }
  
  public SignalPort(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public SignalPort(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public SignalPort(SignalPort original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    SetState(original);
  }
  
  public SignalPort(SignalPort original) : base(original)
  {
    SetState(original);
  }
  
  public SignalPort(SerializationInfo info,StreamingContext context) : base(info,context)
  {
  }
  
  public virtual IDomainElement Domain
  {
    get
    {
      // Yields null when there is no parent or the parent does not implement IDomainElement.
      return Parent as IDomainElement;
    }
  }
  
  public virtual IList<ISignalConnection> FromConnections
  {
    get
    {
      // Plural here and singular in ToConnection: the port is looked up as a list of consumers
      // under one name and as a single consumer under the other.
      return GetConsumers<ISignalConnection>("FromConnections");
    }
  }
  
  public virtual ISignalConnection ToConnection
  {
    get
    {
      return GetConsumer<ISignalConnection>("ToConnection");
    }
  }
  
  public override Type InterfaceType
  {
    get
    {
      return typeof(ISignalPort);
    }
  }
  
  public override AutomationObject Clone()
  { return new SignalPort(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    SetState(original as SignalPort);
  }
  
  private void SetState(SignalPort original)
  {}
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new SignalPort(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    return new SignalPort((SignalPort)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new SignalPort(root,name,args);
  }
  
  /// <summary>
  /// Only forwards to the base; unlike SignalConnection, a port holds no references of its own to
  /// notify on removal.
  /// </summary>
  protected override void OnRemoved(AutomationComposite obj)
  {
    base.OnRemoved(obj);
  }
  
  protected override void OnSupplierRemoved(AutomationObject obj)
  {
    base.OnSupplierRemoved(obj);
  }
  
  protected override void OnResolveReferences(AutomationObject copyRoot,AutomationObject originalRoot,AutomationObject original)
  { base.OnResolveReferences(copyRoot,originalRoot,original);
  }
}
  
  
} // Syritia.Atom
#pragma warning restore 1591
