/*
 * Describes one workspace as XML attributes: display and system names, tooltip and icon names, an
 * MDI area flag, enabled and default flags and a merge order. SystemName carries the key
 * attribute, labels the entry in ToString, and seeds the tooltip and icon names when they are left
 * empty. Each field initializer matches its property's DefaultValue attribute.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.UIFramework.Implementation;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRootAttribute("Workspace")]
    public class WorkspaceConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>Display name of this workspace.</summary>
        [XmlAttribute]
        [Description("The display name of the workspace.")]
        [DefaultValue("")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>System name of this workspace.</summary>
        [XmlAttribute]
        [Description("The system name of the workspace.")]
        [DefaultValue("")]
        [SyritiaConfigurationKeyAttribute]
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>ToolTip text of this workspace.</summary>
        /// <remarks>Default string is SystemName+".ToolTip"</remarks>
        [XmlAttribute]
        [Description("The tooltip text of the workspace.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            // With no text set, the getter derives one: SystemName "Main" gives "Main.ToolTip",
            // and an empty system name gives ".ToolTip". The derived text never equals the empty
            // DefaultValue, so the XmlSerializer always writes this attribute.
            get
            {
                if (string.IsNullOrEmpty(toolTipText))
                    return systemName + ".ToolTip";
                else
                    return toolTipText;
            }
            // Setting null or "" restores the derived text, because the getter tests with
            // IsNullOrEmpty. Until a text is set, the derived text follows later changes to
            // SystemName.
            set { toolTipText = value; }
        }

        /// <summary>Icon name of this workspace.</summary>
        /// <remarks>Default string is SystemName+".Icon"</remarks>
        [XmlAttribute]
        [Description("The icon name of the workspace.")]
        [DefaultValue("")]
        public string IconName
        {
            get
            {
                // The icon name is derived like the tooltip: with no icon name set, SystemName
                // "Main" gives "Main.Icon".
                if (string.IsNullOrEmpty(iconName))
                    return systemName +".Icon";
                else
                    return iconName;
            }
            set { iconName = value; }
        }

        /// <summary>Workspace has MDI area.</summary>
        [XmlAttribute]
        [Description("Has the workspace a MDI area?")]
        [DefaultValue(true)]
        public bool HasMdiArea
        {
            // This flag is kept per workspace and separate from
            // UIFrameworkConfiguration.HasMdiArea; nothing here combines the two.
            get { return hasMdiArea; }
            set { hasMdiArea = value; }
        }

        /// <summary>This workspace is enabled.</summary>
        [XmlAttribute]
        [Description("Enabled/disabled workspace")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return enabled;}
            set { enabled = value;}
        }

        /// <summary>This workspace is the default one.</summary>
        [XmlAttribute]
        [Description("The workspace is the default one.")]
        [DefaultValue(false)]
        public bool Default
        {
            get { return defaultWorkspace; }
            set { defaultWorkspace = value; }
        }

        /// <summary>The merge order value for workspaces.</summary>
        [XmlAttribute]
        [Description("The merge order value for workspaces.")]
        [DefaultValue(0)]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set { mergeOrder = value; }
        }

		///<summary>Returns the system name of the workspace.</summary>
		public override string ToString()
		{
			// An empty system name falls back to the base class's ToString; otherwise the system
			// name is the label.
			if(string.IsNullOrEmpty(SystemName))
				return base.ToString();
			else
   				return systemName;
		}

        #region implementation
        private string displayName = "";
        private string systemName = "";
        private string toolTipText = "";
        private string iconName = "";
        private bool hasMdiArea = true;
        private bool enabled=true;
        private bool defaultWorkspace = false;
        private int mergeOrder = 0;
        #endregion
    }
}
