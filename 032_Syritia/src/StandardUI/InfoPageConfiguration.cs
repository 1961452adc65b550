using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.StandardUI
{
	/// <summary>
	/// A page of the Info dialog (section "Syritia.StandardUI.InfoPages"): its title, the control
	/// class that shows it, and its place among the pages.
	/// </summary>
	[XmlRoot("InfoPage")]
	public class InfoPageConfiguration : SyritiaComponentConfigurationListItem
	{
		private string displayName = string.Empty;
		private string className = string.Empty;

		[XmlAttribute]
		[DefaultValue("")]
		[Description("The title of the page, a resource key.")]
		public string DisplayName
		{
			get { return this.displayName; }
			set { this.displayName = value; }
		}

		[XmlAttribute]
		[DefaultValue("")]
		[Description("Assembly qualified name of the control that shows the page.")]
		[SyritiaConfigurationKey]
		public string ClassName
		{
			get { return this.className; }
			set { this.className = value; }
		}

		[XmlAttribute]
		[DefaultValue(0)]
		[Description("The place of the page; pages with a positive value come first, in ascending order.")]
		public int MergeOrder { get; set; }

		public override string ToString()
		{
			return string.IsNullOrEmpty(this.displayName) ? base.ToString() : this.displayName;
		}
	}
}
