/*
 * Describes one options page through three XML attributes: a display name, a category name and the
 * type name of the page class. Only ClassName carries the key attribute, and the two names feed
 * ToString.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRoot("OptionsPage")]
    public class OptionsPageConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>Display name for this option page.</summary>
        [XmlAttribute]
        [Description("The display name of the options page.")]
        [DefaultValue("")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>Category name for this option page.</summary>
        [XmlAttribute]
        [Description("The category name of the options page.")]
        [DefaultValue("")]
        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }


        /// <summary>f.Q. Type name of this option page.</summary>
        [XmlAttribute]
        [Description("The class name of the options page.")]
        [DefaultValue("")]
        [SyritiaConfigurationKeyAttribute]
        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }

        /// <summary>
        /// The empty-string initial values match the DefaultValue attributes, so the XmlSerializer
        /// leaves unset names out when it writes the object.
        /// </summary>
        private string displayName = "";
        private string categoryName = "";
        private string className = "";

		///<summary>Returns the category and display name of the options page.</summary>
		public override string ToString()
		{
			// This falls back only when both names are empty. Otherwise both parts are joined even
			// if one is empty, so category "Editor" with no display name gives "Editor / ".
			if (string.IsNullOrEmpty(categoryName) && string.IsNullOrEmpty(displayName))
				return base.ToString();
			else
			return categoryName + " / " + displayName;
		}
    }
}
