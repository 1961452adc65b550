using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// XML root for a property control mapping. ControlType and DisplayType together form the key.
    /// </summary>
    [XmlRoot("PropertyViewControl")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PropertyViewControlConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>The category name the specified property page is defined for. This must be the category name, optionally headed by the type name.</summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The category name the specified property page is defined for. This must be the category name, optionally headed by the type name.")]
        [DefaultValue(null)]
        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }

        /// <summary>The namespace qualified typename of the control.</summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The namespace qualified typename of the control.")]
        [DefaultValue(null)]
        [SyritiaConfigurationKey]
        public string ControlType
        {
            get { return controlType; }
            set
            {
                // Null or "" throws an ArgumentException. An empty XML attribute therefore fails
                // deserialization. The field stays null only until a value is set.
                if (value != null && value.Length > 0)
                    controlType = value;
                else
                    throw new ArgumentException("ControlType");
            }
        }

        /// <summary>The type of object the specified property page type is defined for.</summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The type of object the specified property page type is defined for.")]
        [DefaultValue(null)]
        [SyritiaConfigurationKey]
        public string DisplayType
        {
            get { return displayType; }
            // Null is allowed and is the default, so a missing attribute leaves this null.
            set { displayType = value; }
        }

        private string categoryName;
        private string controlType;
        private string displayType;

        /// <summary>Returns the category name and the display type.</summary>
        public override string ToString()
        {
            // Both fields can be null. Concatenation treats null as "", so a category "Layout"
            // with no type gives "Layout / ".
            if (string.IsNullOrEmpty(categoryName) && string.IsNullOrEmpty(displayType))
                return base.ToString();
            else
                return categoryName + " / " + displayType;
        }
    }
}
