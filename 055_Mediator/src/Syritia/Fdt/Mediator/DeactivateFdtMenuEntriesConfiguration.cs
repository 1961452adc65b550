namespace Syritia.Fdt.Mediator
{
    using System;
    using System.Linq;

    /// <summary>
    /// Object to save ProgId and MenuId of a Dtm for which it does not make
    /// sense to execute functions in the context menu.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("DeactivateFdtMenuEntry")]
    public class DeactivateFdtMenuEntriesConfiguration : Syritia.Components.SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the ProgId of a Dtm.
        /// </summary>
        [System.ComponentModel.Description("ProgId of a DTM for which a topology scan is not allowed")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.Xml.Serialization.XmlAttribute("ProgId")]
        public string ProgId
        {
            // Read and written as the XML attribute "ProgId". Renaming that attribute stops
            // existing configuration files from loading this value. A null value leaves the
            // attribute out when saving.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the menu ID of a context menu within a Dtm that must not be executed (see IDTMContextMenu).
        /// </summary>
        [System.ComponentModel.Description("MenuId of a DTM function for which a deactivation should be done")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.Xml.Serialization.XmlAttribute("MenuId")]
        public string MenuId
        {
            // XmlSerializer needs a public getter and setter to read this value back. The
            // attribute name "MenuId" must stay as it is so saved entries still match.
            get;
            set;
        }
    }
}
