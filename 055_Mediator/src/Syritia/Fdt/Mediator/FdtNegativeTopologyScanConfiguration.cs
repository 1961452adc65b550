namespace Syritia.Fdt.Mediator
{
    using System;
    using System.Linq;

    /// <summary>
    /// Object of saving progId of a Dtm of a device for which FDT scan is not possible.
    /// If scan is done for such a Dtm, it may crash.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("NegativeTopologyScanEntry")]
    public partial class FdtNegativeTopologyScanConfiguration : Syritia.Components.SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the ProgId of a Dtm for which it is not possible to get the device tree.
        /// </summary>
        [System.ComponentModel.Description("ProgId of a DTM for which a topology scan is not allowed")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.Xml.Serialization.XmlAttribute("ProgId")]
        public string ProgId
        {
            // Stored as the "ProgId" attribute of a NegativeTopologyScanEntry element.
            // XmlSerializer needs the public setter to fill it when loading. Renaming the
            // attribute breaks reading existing entries.
            get;
            set;
        }
    }
}
