using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Configuration of the project store (section Syritia.Fdt.Store.Configuration): the file
    /// extension and the file dialog filter of FDT project files.
    /// </summary>
    [XmlRoot("FdtStoreConfiguration")]
    public class FdtStoreConfiguration : SyritiaComponentConfiguration
    {
        private const string DefaultProjectFileExtension = "fdt";
        private const string DefaultProjectFileFilter = "FDT Project file (*.fdt)|*.fdt|All Files (*.*)|(*.*)";

        private string projectFileExtension = DefaultProjectFileExtension;
        private string projectFileFilter = DefaultProjectFileFilter;

        /// <summary>
        /// Gets or sets the extension of project files, without the dot.
        /// </summary>
        [XmlAttribute("ProjectFileExtension")]
        [DefaultValue(DefaultProjectFileExtension)]
        [Description("Extension of FDT project files.")]
        public string ProjectFileExtension
        {
            get { return this.projectFileExtension; }
            set { this.projectFileExtension = value; }
        }

        /// <summary>
        /// Gets or sets the filter of the open and save dialogs (a text or the key of one).
        /// </summary>
        [XmlAttribute("ProjectFileFilter")]
        [DefaultValue(DefaultProjectFileFilter)]
        [Description("Filter of the file dialogs for FDT project files.")]
        public string ProjectFileFilter
        {
            get { return this.projectFileFilter; }
            set { this.projectFileFilter = value; }
        }
    }
}
