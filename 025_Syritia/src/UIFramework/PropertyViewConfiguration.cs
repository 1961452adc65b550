/*
 * Holds the property view's settings as XML attributes: whether a category tree is shown, and
 * whether it is hidden for objects that get a special property control. RefreshProperties.All
 * makes a property grid refresh all entries when either value changes.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRootAttribute("PropertyView")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PropertyViewConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>A value indicating if the category tree is shown on the left</summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [Description("A value indicating if the category tree is shown on the left")]
        [DefaultValue(false)]
        public bool ShowCategoryTree
        {
            get { return showCategoryTree; }
            set { showCategoryTree = value; }
        }

        /// <summary>
        /// The initializer true must stay equal to DefaultValue(true), so that true is omitted on
        /// write and restored on read.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Hides the category tree for selected objects, for which a special type of property control is specified.")]
        [DefaultValue(true)]
        public bool HideTreeForTypeControls { get; set; } = true;

        private bool showCategoryTree = false;
    }
}
