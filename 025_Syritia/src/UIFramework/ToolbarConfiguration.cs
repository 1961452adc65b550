using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.UIFramework.Implementation;
using Syritia.Components;

namespace Syritia.UIFramework
{
	/// <summary>
	/// Configuration for a complete toolbar.
	/// </summary>
    [XmlRoot("Toolbar")]
	public class ToolbarConfiguration : SyritiaComponentConfigurationListItem
	{
		///<summary>Returns or sets the display name for the toolbar.</summary>
		[XmlAttribute]
		[Description("The display name for the toolbar.")]
		[DefaultValue("")]
		public string DisplayName
		{
			// No fallback is applied. An empty name stays empty.
			get{return displayName;}
			set{displayName = value;}
		}

		///<summary>Returns or sets the system name for the toolbar.</summary>
		[XmlAttribute]
		[Description("The system name for the toolbar.")]
		[DefaultValue("")]
		public string SystemName
		{
			get{return systemName;}
			set{systemName = value;}
		}

		///<summary>Returns the toolbar buttons list.</summary>
		[XmlElement("Button")]
		public List<ToolbarButtonConfiguration> Buttons
		{
			get{return buttons;}
			// The setter accepts null, which would replace the initial empty list.
			set{buttons = value;}
		}

		///<summary>Returns the system name of the toolbar.</summary>
		public override string ToString()
		{
			// With no SystemName, this returns the base type's text.
			if(string.IsNullOrEmpty(SystemName))
				return base.ToString();
			else
				return systemName;
		}

		#region implementation
		private string displayName ="";
		private string systemName ="";
		/// <summary>
		/// Starts empty so that buttons read from XML can be added.
		/// </summary>
		private List<ToolbarButtonConfiguration> buttons = new List<ToolbarButtonConfiguration>(); 
		#endregion
	}
}
