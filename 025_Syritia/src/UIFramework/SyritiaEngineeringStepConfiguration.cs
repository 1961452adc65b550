/*
 * Describes one engineering step as XML attributes: display and system names, tooltip and icon
 * names, enabled and default flags, a default workspace's system name and a merge order.
 * SystemName carries the key attribute, labels the entry in ToString, and seeds the derived
 * tooltip and icon names when those are left empty. Every property is backed by a private field
 * whose initializer matches its DefaultValue attribute.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.UIFramework.Implementation;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRootAttribute("EngineeringStep")]
    public class SyritiaEngineeringStepConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>Display name of this engineering step.</summary>
        [XmlAttribute]
        [Description("The display name of the engineering step.")]
        [DefaultValue("")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>System name of this engineering step.</summary>
        [XmlAttribute]
        [Description("The system name of the engineering step.")]
        [DefaultValue("")]
        [SyritiaConfigurationKeyAttribute]
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>ToolTip text of this engineering step.</summary>
        /// <remarks>Default string is SystemName+".ToolTip"</remarks>
        [XmlAttribute]
        [Description("The tooltip text of the engineering step.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            // When no text was set, the getter builds one from the current system name: SystemName
            // "Setup" gives "Setup.ToolTip", and an empty system name gives ".ToolTip". A built
            // text never equals the empty DefaultValue, so the XmlSerializer writes it out.
            get
            {
                if (string.IsNullOrEmpty(toolTipText))
                    return systemName + ".ToolTip";
                else
                    return toolTipText;
            }
            // Assigning null or an empty string brings back the built default, because the getter
            // tests with IsNullOrEmpty.
            set { toolTipText = value; }
        }

        /// <summary>Icon name of this engineering step.</summary>
        /// <remarks>Default string is SystemName+".Icon"</remarks>
        [XmlAttribute]
        [Description("The icon name of the engineering step.")]
        [DefaultValue("")]
        public string IconName
        {
            // The icon name is built the same way as the tooltip: with no icon name set,
            // SystemName "Setup" yields "Setup.Icon".
            get
            {
                if (string.IsNullOrEmpty(iconName))
                    return systemName +".Icon";
                else
                    return iconName;
            }
            set { iconName = value; }
        }


        /// <summary>This engineering step is enabled.</summary>
        [XmlAttribute]
        [Description("Enabled/disabled engineering step")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return enabled;}
            set { enabled = value;}
        }

        /// <summary>This engineering step is the default one.</summary>
        [XmlAttribute]
        [Description("The engineering step is the default one.")]
        [DefaultValue(false)]
        public bool Default
        {
            get { return defaultEngineeringStep; }
            set { defaultEngineeringStep = value; }
        }

        /// <summary>The default workspace of this engineering step.</summary>
        [XmlAttribute]
        [Description("The default workspace of this engineering step.")]
        [DefaultValue("")]
        public string DefaultWorkspaceSystemName
        {
            // Only the name is kept; nothing here checks that a workspace with that system name
            // exists.
            get { return defaultWorkspaceSystemName; }
            set { defaultWorkspaceSystemName = value; }
        }

   		///<summary>Returns the system name of the engineering step.</summary>
		public override string ToString()
		{
			// This tests the property but returns the field, and both hold the same value. An
			// empty system name therefore falls back to the base class's ToString.
			if(string.IsNullOrEmpty(SystemName))
				return base.ToString();
			else
   				return systemName;
		}

        /// <summary>The merge order value for engineering step.</summary>
        [XmlAttribute]
        [Description("The merge order value for engineering step.")]
        [DefaultValue(0)]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set { mergeOrder = value; }
        }

        #region implementation
        private string displayName="";
        private string systemName="";
        private string toolTipText="";
        private string iconName="";
        private bool enabled=true;
        private bool defaultEngineeringStep = false;
        private string defaultWorkspaceSystemName = "";
        private int mergeOrder = 0;
        #endregion
    }
}
