/*
 * Defines an HMI variant of the domain element that adds no state of its own, so it inherits the
 * signal port list and differs only in the interface type it reports and the concrete type its
 * factories build. Its copy constructors chain to the DomainElement copy constructors before
 * running their own empty typed SetState.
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
  public class HMIElement : DomainElement,IHMIElement
  { public HMIElement()
  {
  }
  
  public HMIElement(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public HMIElement(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public HMIElement(HMIElement original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    SetState(original);
  }
  
  public HMIElement(HMIElement original) : base(original)
  {
    SetState(original);
  }
  
  public HMIElement(SerializationInfo info,StreamingContext context) : base(info,context)
  {
  }
  
  public override Type InterfaceType
  {
    get
    {
      // Together with the three factories, this override is what distinguishes the class from
      // DomainElement, which reports IDomainElement.
      return typeof(IHMIElement);
    }
  }
  
  public override AutomationObject Clone()
  { return new HMIElement(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    SetState(original as HMIElement);
  }
  
  private void SetState(HMIElement original)
  {}
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new HMIElement(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    // Direct cast; a DomainElement that is not an HMIElement throws InvalidCastException here.
    return new HMIElement((HMIElement)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new HMIElement(root,name,args);
  }}
  
  
  
} // Syritia.Atom
#pragma warning restore 1591
