/*
 * Defines a domain object that owns three composed child lists (sub-modules, signal connections
 * and domain elements) and plugs into the object store through several constructors and matching
 * Create factories. The store builds instances with the positional constructor, the name-and-args
 * constructor or the copy constructors, and restores them through the serialization constructor.
 * Copying runs the base copy and then this class's own typed SetState, which carries no fields, so
 * beyond the base state a module holds only its composed lists.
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
  public class AutomationModule : DomainObject,IAutomationModule
  { public AutomationModule()
  {
  }
  
  public AutomationModule(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public AutomationModule(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public AutomationModule(AutomationModule original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    // Binds to the private typed overload below, because the argument's static type is more
    // specific than AutomationObject; the virtual override is not re-entered here.
    SetState(original);
  }
  
  public AutomationModule(AutomationModule original) : base(original)
  {
    SetState(original);
  }
  
  public AutomationModule(SerializationInfo info,StreamingContext context) : base(info,context)
  {
  }
  
  [CompositionAttribute()]
  public virtual IList<IAutomationModule> SubModules
  {
    get
    {
      // Each read builds a new list wrapper over this object and the member name, so two reads
      // return distinct wrapper instances.
      return new CompositionList<IAutomationModule>(this,"SubModules");
    }
  }
  
  [CompositionAttribute()]
  public virtual IList<ISignalConnection> SignalConnections
  {
    get
    {
      return new CompositionList<ISignalConnection>(this,"SignalConnections");
    }
  }
  
  [CompositionAttribute()]
  public virtual IList<IDomainElement> Domains
  {
    get
    {
      return new CompositionList<IDomainElement>(this,"Domains");
    }
  }
  
  public override Type InterfaceType
  {
    get
    {
      return typeof(IAutomationModule);
    }
  }
  
  public override AutomationObject Clone()
  { return new AutomationModule(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    // The as-cast routes to the typed overload; its body is empty, so nothing beyond the base
    // state is copied.
    SetState(original as AutomationModule);
  }
  
  private void SetState(AutomationModule original)
  {}
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new AutomationModule(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    // Direct cast: passing an object that is not an AutomationModule throws InvalidCastException.
    return new AutomationModule((AutomationModule)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new AutomationModule(root,name,args);
  }}
  
  
  
} // Syritia.Atom
#pragma warning restore 1591
