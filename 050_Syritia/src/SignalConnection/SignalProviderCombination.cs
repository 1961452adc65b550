using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Function: Defines the combination of signal sources.
    /// Value:
    /// Name of the element: SignalProviderCombination.
    /// Field Name: Name of the combination.
    /// Description: Free text which can be used to describe the combination e.g. uses for PLC-Signals and for KSS-Signals.
    /// Put all definitions in QE.xml (further configuration files can be included as usually.)
    /// Example 
    /// QE_0117_UT_H2A_ConnectionAssistant_04.doc
    /// </summary>
    [XmlRoot("Combination")]
    public class SignalProviderCombination : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The empty default is omitted from the XML.
        /// </summary>
        private string signalProviderLeft = "";

        private string signalProviderRight = "";

        /// <summary>
        /// These filters stay null by default while DefaultValue says "All". Because null differs
        /// from "All", the attribute is left out when unset, but an explicit "All" is also treated
        /// as the default and dropped.
        /// </summary>
        private string signalTypeFilterLeft;

        private string signalTypeFilterRight;

        #region Properties

        /// <summary>
        /// Name of the provider on the left side.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the provider on the left side.")]
        [Category("General")]
        public string SignalProviderLeft
        {
            get { return this.signalProviderLeft; }
            set { this.signalProviderLeft = value; }
        }

        /// <summary>
        /// Name of the provider on the right side.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the provider on the right side.")]
        [Category("General")]
        public string SignalProviderRight
        {
            get { return this.signalProviderRight; }
            set { this.signalProviderRight = value; }
        }

        /// <summary>
        /// Signal types on the left side.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("All")]
        [Description("The Signal types filtered on the left side")]
        [Category("General")]
        public string SignalTypeFilterLeft
        {
            get { return this.signalTypeFilterLeft; }
            set { this.signalTypeFilterLeft = value; }
        }

        /// <summary>
        /// Signal types on the right side.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("All")]
        [Description("The Signal types filtered on the right side")]
        [Category("General")]
        public string SignalTypeFilterRight
        {
            get { return this.signalTypeFilterRight; }
            set { this.signalTypeFilterRight = value; }
        }

        #endregion
    }
}
