/*
 * Defines the domain object that carries a list of signal ports and serves as the base for the
 * HMI, IO and processing element classes in this namespace. It offers the store's construction
 * paths, a serialization constructor and matching Create factories, and its copy path runs the
 * base state copy followed by an empty typed SetState.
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
  public class DomainElement : DomainObject,IDomainElement
  { public DomainElement()
  {
  }
  
  public DomainElement(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public DomainElement(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public DomainElement(DomainElement original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    SetState(original);
  }
  
  public DomainElement(DomainElement original) : base(original)
  {
    SetState(original);
  }
  
  public DomainElement(SerializationInfo info,StreamingContext context) : base(info,context)
  {
  }
  
  public virtual IList<ISignalPort> Signals
  {
    get
    {
      // Signals is the one list in these classes without the Composition attribute; the getter
      // still wraps this object and the member name in a new list on each read.
      return new CompositionList<ISignalPort>(this,"Signals");
    }
  }
  
  public override Type InterfaceType
  {
    get
    {
      return typeof(IDomainElement);
    }
  }
  
  public override AutomationObject Clone()
  { return new DomainElement(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    SetState(original as DomainElement);
  }
  
  /// <summary>
  /// Called directly by both copy constructors, including when a subclass is copied through them;
  /// it copies nothing, since this class declares no fields.
  /// </summary>
  private void SetState(DomainElement original)
  {}
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new DomainElement(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    return new DomainElement((DomainElement)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new DomainElement(root,name,args);
  }}
  
  
  
} // Syritia.Atom
#pragma warning restore 1591
