using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Syritia.UIFramework.Implementation {  
  /// <summary>
  /// Represents an SyritiaMenuItem that contains an optional command name. 
  /// This is a recursive element type that can contain other <see cref="Syritia.UIFramework.Implementation.SyritiaMenuItem"/> instances.
  /// This class is generic and is not IDE specific.
  /// </summary>
  [System.Serializable]
  [XmlRoot("MenuItem")]
  public class SyritiaMenuItem
  {
    /// <summary>
    /// Menu definitions round-trip through XmlSerializer, so a public parameterless constructor is
    /// needed, and every value is either an attribute or a nested MenuItem element.
    /// </summary>
    private int mergeOrder;    
    private string commandName = "";
    /// <summary>
    /// MenuItems has no setter, so XmlSerializer fills this existing instance on deserialization.
    /// Leaving it null would make that fail.
    /// </summary>
    private SyritiaMenuItemCollection menuItems = new SyritiaMenuItemCollection(); // the initialization is necessary for the runtime serialization!
    private string displayName = "";
    
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public SyritiaMenuItem()
    {
    }


    /// <summary>
    /// The system name (locale independent) of the command that is invoked by this 
    /// menu item.
    /// </summary>
    [XmlAttribute]
    [Description("The system name (locale independent) of the command.")]
    [System.ComponentModel.DefaultValue("")]
    public string CommandName
    {
      get { return commandName; }
      set { commandName = value; }
    }


    /// <summary>
    /// Collection of menu items owned by this menu item.
    /// </summary>
    [XmlElement("MenuItem")]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public SyritiaMenuItemCollection MenuItems
    {
      // Children are serialized as repeated MenuItem elements directly under the parent, with no
      // wrapping element.
      get { return menuItems; }
    }

    /// <summary>
    /// This is the display name for menu items, where no command is associated. It is used
    /// to generate submenus.
    /// </summary>
    [XmlAttribute]
    [Description("The display name for menu items where no command is associated.")]
    [System.ComponentModel.DefaultValue("")]
    public string DisplayName
    {
      // Used for entries that only open a submenu. Items that invoke a command use CommandName
      // instead.
      get { return displayName; }
      set { displayName = value; }
    }

    /// <summary>
    /// The merge order value for menu items.
    /// </summary>
    [XmlAttribute]
    [Description("The merge order value for menu items.")]
    [System.ComponentModel.DefaultValue(0)]
    [System.ComponentModel.Editor("Syritia.UIFramework.Design.MergeOrderEditor, Syritia.UIFrameworkImpl", typeof(UITypeEditor))]
    public int MergeOrder
    {
      get { return mergeOrder; }
      set { mergeOrder = value; }
    }
  }
}
