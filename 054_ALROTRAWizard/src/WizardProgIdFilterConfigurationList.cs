using Syritia.Components;
using System.Xml.Serialization;

namespace ALROTRA.Wizard
{
	/// <summary>
	///Represents a single ProgIdFilterConfigurationObject
	/// </summary>
    [XmlRoot("ProgIdFilterConfigurationItem")]
    public class WizardProgIdFilterConfigurationList : SyritiaComponentConfigurationListItem
    {
		
		#region Property ProgIdFilter
		/// <summary>
		/// ProgId Filter to be used in Wizard
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("ProgId-Filter in Wizard.")]
		[System.ComponentModel.DefaultValue("")]
		[XmlAttribute]
		public string ProgIdFilterProperty
		{
			get { return this.progIdFilterProperty; }
			set { this.progIdFilterProperty = value; }
		}
		/// <summary>
		/// Starts as an empty string to match DefaultValue(""), so the serializer omits the
		/// attribute and the property grid shows it as unchanged.
		/// </summary>
		string progIdFilterProperty = "";
		#endregion
    }
}
