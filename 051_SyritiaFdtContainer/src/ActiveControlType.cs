using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Defines the type of the active control.
    /// </summary>
    public enum ActiveControlType
    {
        /// <summary>
        /// Underlying values follow declaration order from zero, so reordering members changes any
        /// stored numbers.
        /// </summary>
        ProjectTree,
        StructureTree,
        None,
        // Views that callers name besides the two trees.
        FdtView,
        Tasks
    }
}
