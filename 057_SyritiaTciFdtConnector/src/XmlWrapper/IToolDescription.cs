using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IToolDescription Interface

	/// <summary>
	/// Interface of the ToolDescription class.
	/// </summary>
	public interface IToolDescription : IAbstractBaseElement, ICloneable
	{
		#region Properties
		
		/// <summary>
		/// Content of the XmlLang attribute.
		/// </summary>
		string XmlLang
		{
			// Language code from the xml:lang attribute, used to choose among descriptions.
			get; 
			set;
		}

		/// <summary>
		/// Gets or sets the content of the ToolName element.
		/// </summary>
		string ToolName
		{
			get; 
			set;
		}

		/// <summary>
		/// Gets or sets the content of the tool description.
		/// </summary>
		string ToolDescriptionValue
		{
			// Description text for that language.
			get; 
			set;
		}

		#endregion

	}

	#endregion

}
