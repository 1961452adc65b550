/*
 * Describes one output window tab with a locale-independent system name, a localized display name
 * and the system name of its context menu, all as XML attributes. SystemName carries the key
 * attribute and also labels the entry through ToString.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
	public class OutputWindowTabConfiguration : SyritiaComponentConfigurationListItem
	{
		[XmlAttribute]
		[Description("System name of the Tab (locale independend)")]
        [SyritiaConfigurationKeyAttribute]
		public string SystemName
		{
			get { return systemName; }
			set { systemName = value; }
		}

		// --------------------------------------------------------------------------------
		[XmlAttribute]
		[Description("Localized display name of the Tab.")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[XmlAttribute]
		[Description("System name of the context menu of the Tab.")]
		public string ContextMenuSystemName
		{
			get { return contextMenuSystemName; }
			set { contextMenuSystemName = value; }
		}

		/// <summary>
		/// These properties carry no DefaultValue attribute, so the XmlSerializer writes them even
		/// when they still hold the empty string.
		/// </summary>
		private string systemName = "";
		private string name = "";
		private string contextMenuSystemName = "";

        ///<summary>Returns the system name of the tab.</summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.SystemName))
                return base.ToString();
            else
                return this.SystemName;
        }
    }
}
