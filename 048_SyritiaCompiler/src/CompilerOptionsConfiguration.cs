using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Compiler.Model;
using Syritia.Components;

namespace Syritia.Compiler
{
    /// <summary>
    /// Represents the compiler options.
    /// </summary>
    [XmlRoot("CompilerOptions")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompilerOptionsConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not the 'old' (pre IEC 2.8) identifier style using '_' is allowed.
        /// </summary>
        /// <remarks>
        /// In some test projects, there are identifier containing '_' name, e.g. 'e12_abc_defg_' so this value
        /// cannot be the compiler default.
        /// </remarks>
        [XmlAttribute]
        public bool AllowDinIdentifier { get; set; }
    }
}
