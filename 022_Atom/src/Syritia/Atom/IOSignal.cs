/*
 * Defines an IO signal port that adds two persistent string fields, a connection name and a full
 * name, along with a localized display name and description and typed IEC, data and IO type
 * values. The two fields are written and read in two parallel ways: through GetObjectData and the
 * serialization constructor, and through OnWriting and OnReading. Every pair uses the same key
 * strings. The localized texts go through GlobalString and the typed values through the virtual
 * property accessors, so neither appears in this class's own serialization code. Copying compares
 * each field with the original and raises a change notification only for fields that differ.
 */
using System;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using System.Runtime.Serialization;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

#pragma warning disable 1591
namespace Syritia.Atom
{
  [Serializable]
  public class IOSignal : SignalPort,IIOSignal
  { [PersistentAttribute()]
  private string _ConnectionName;
  
  [PersistentAttribute()]
  private string _FullName;
  
  public IOSignal()
  {
  }
  
  public IOSignal(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent) : base(root,container,id,name,index,switches,parent)
  {
  }
  
  public IOSignal(AutomationRoot root,string name,InitializeArgs args) : base(root,name,args)
  {
  }
  
  public IOSignal(IOSignal original,AutomationComposite parent,CopyArguments args) : base(original,parent,args)
  {
    SetState(original);
  }
  
  public IOSignal(IOSignal original) : base(original)
  {
    SetState(original);
  }
  
  public IOSignal(SerializationInfo info,StreamingContext context) : base(info,context)
  {
    // Keys must match those written in GetObjectData; renaming one side would stop the other from
    // finding its value.
    _ConnectionName = info.GetString("_ConnectionName");
    _FullName = info.GetString("_FullName");
  }
  
  [System.ComponentModel.Localizable(true)]
  public virtual string DisplayName
  {
    get
    {
      // Stored by GlobalString under the property name; the culture overloads at the end of the
      // class read and write a specific culture.
      return GlobalString.GetVirtual(this,"DisplayName");
    }
    
    set
    {
      GlobalString.SetVirtual(this,"DisplayName",value);
    }
  }
  
  public virtual IecType IecType
  { get
    {
      // Held through the base class's virtual property store, not a field of this class, so it is
      // not part of GetObjectData or OnWriting below.
      return GetVirtualProperty<IecType>("IecType");
    }
    
    set
    {
      SetVirtualProperty<IecType>("IecType",value);
    }
  }
  
  public virtual Type DataType
  { get
    {
      return GetVirtualProperty<Type>("DataType");
    }
    
    set
    {
      SetVirtualProperty<Type>("DataType",value);
    }
  }
  
  public virtual IOType IOType
  { get
    {
      return GetVirtualProperty<IOType>("IOType");
    }
    
    set
    {
      SetVirtualProperty<IOType>("IOType",value);
    }
  }
  
  [System.ComponentModel.Localizable(true)]
  public virtual string Description
  {
    get
    {
      return GlobalString.GetVirtual(this,"Description");
    }
    
    set
    {
      GlobalString.SetVirtual(this,"Description",value);
    }
  }
  
  public virtual string ConnectionName
  { get
    {
      return _ConnectionName;
    }
    
    set
    {
      // Writes go through SetField with the property name rather than assigning the field
      // directly, unlike the copy path in SetState.
      SetField<string>("ConnectionName",ref _ConnectionName,value);
    }
  }
  
  public virtual string FullName
  { get
    {
      return _FullName;
    }
    
    set
    {
      SetField<string>("FullName",ref _FullName,value);
    }
  }
  
  public override Type InterfaceType
  {
    get
    {
      return typeof(IIOSignal);
    }
  }
  
  public override AutomationObject Clone()
  { return new IOSignal(this);
  }
  
  protected override void SetState(AutomationObject original)
  { base.SetState(original);
    SetState(original as IOSignal);
  }
  
  /// <summary>
  /// String != compares by value, so equal texts are skipped. If this holds "B" and the original
  /// "A", the field becomes "A" and "ConnectionName" is raised; if both hold "A", nothing is
  /// raised.
  /// </summary>
  private void SetState(IOSignal original)
  {    if ((this._ConnectionName != original._ConnectionName))
    { this._ConnectionName = original._ConnectionName;
      OnPropertyChanged("ConnectionName");
    }
    
    if ((this._FullName != original._FullName))
    { this._FullName = original._FullName;
      OnPropertyChanged("FullName");
    }
    
  }
  
  public override AutomationObject Create(AutomationRoot root,AutomationComposite container,int id,string name,int index,short switches,AutomationComposite parent)
  {
    return new IOSignal(root,container,id,name,index,switches,parent);
  }
  
  public override AutomationObject Create(AutomationObject original,AutomationComposite parent,CopyArguments args)
  {
    return new IOSignal((IOSignal)original,parent,args);
  }
  
  public override AutomationObject Create(AutomationRoot root,string name,InitializeArgs args)
  {
    return new IOSignal(root,name,args);
  }
  
  public override void GetObjectData(SerializationInfo info,StreamingContext context)
  { base.GetObjectData(info,context);
    info.AddValue("_ConnectionName",_ConnectionName);
    info.AddValue("_FullName",_FullName);
  }
  
  protected override void OnReading(IFieldReader reader)
  { base.OnReading(reader);
    // Must read the same keys that OnWriting writes; the order mirrors it, connection name then
    // full name.
    _ConnectionName = reader.ReadValue<System.String>("_ConnectionName");
    _FullName = reader.ReadValue<System.String>("_FullName");
  }
  
  protected override void OnWriting(IFieldWriter writer)
  { base.OnWriting(writer);
    writer.Write("_ConnectionName",_ConnectionName);
    writer.Write("_FullName",_FullName);
  }
  
  // Start Direct Globalization Accessors _DisplayName
  public string GetDisplayName(System.Globalization.CultureInfo culture)
  {
    return GlobalString.GetVirtual(this,"DisplayName",culture);
  }
  
  public void SetDisplayName(System.Globalization.CultureInfo culture,string localizedVal)
  {
    GlobalString.SetVirtual(this,"DisplayName",culture,localizedVal);
  }
  // End Direct Globalization Accessors _DisplayName]
  
  // Start Direct Globalization Accessors _Description
  public string GetDescription(System.Globalization.CultureInfo culture)
  {
    return GlobalString.GetVirtual(this,"Description",culture);
  }
  
  public void SetDescription(System.Globalization.CultureInfo culture,string localizedVal)
  {
    GlobalString.SetVirtual(this,"Description",culture,localizedVal);
  }
  // End Direct Globalization Accessors _Description]
}
  
  
} // Syritia.Atom
#pragma warning restore 1591
