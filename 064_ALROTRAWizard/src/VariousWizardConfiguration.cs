using Syritia.Components;
using System.Xml.Serialization;

namespace ALROTRA.Wizard
{
    /// <summary>
    /// The wizard's settings (section "LE.Wizard.Configuration"): the choice last made on its first page.
    /// </summary>
    [XmlRoot("VariousWizardConfiguration")]
    public class VariousWizardConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// "online", "offline" or "projectFile"; any other value selects offline.
        /// </summary>
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Operation selected on the first page of the wizard.")]
        [System.ComponentModel.DefaultValue("")]
        [XmlAttribute]
        public string SelectOperationControlSelection
        {
            get { return this.selectOperationControlSelection; }
            set { this.selectOperationControlSelection = value; }
        }
        string selectOperationControlSelection = "";
    }
}
