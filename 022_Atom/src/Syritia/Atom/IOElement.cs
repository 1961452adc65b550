/*
 * Defines an IO variant of the domain element with no fields of its own. It reuses the inherited
 * signal port list and differs from DomainElement only in the interface type it reports and the
 * concrete type its three Create factories construct. Copying chains through the DomainElement
 * copy constructor and then an empty typed SetState.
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
  public class IOElement : DomainElement,IIOElement
  { public IOElement()
  {
  }
  
  public IOElement(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public IOElement(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public IOElement(IOElement original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    SetState(original);
  }
  
  public IOElement(IOElement original) : base(original)
  {
    // Binds to the private IOElement overload, not the virtual one; the base constructor has
    // already run its own typed copy.
    SetState(original);
  }
  
  public IOElement(SerializationInfo info,StreamingContext context) : base(info,context)
  {
  }
  
  public override Type InterfaceType
  {
    get
    {
      return typeof(IIOElement);
    }
  }
  
  public override AutomationObject Clone()
  { return new IOElement(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    SetState(original as IOElement);
  }
  
  private void SetState(IOElement original)
  {}
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new IOElement(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    // Direct cast; any other AutomationObject, including a sibling HMIElement, throws
    // InvalidCastException.
    return new IOElement((IOElement)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new IOElement(root,name,args);
  }}
  
  
  
} // Syritia.Atom
#pragma warning restore 1591
