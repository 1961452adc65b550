using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IInfoText Interface

	/// <summary>
	/// Interface of the InfoText class.
	/// </summary>
	public interface IInfoText : IAbstractBaseElement, ICloneable
	{
		
		#region Properties

		/// <summary>
		/// Content of the XmlLang attribute.
		/// </summary>
		string XmlLang
		{
			// Language code from the xml:lang attribute.
			get; 
			set;
		}

		/// <summary>
		/// Content of the EntryPointName element.
		/// </summary>
		string EntryPointName
		{
			get; 
			set;
		}

		/// <summary>
		/// Content of the EntryPointDescription element.
		/// </summary>
		string EntryPointDescription
		{
			get; 
			set;
		}

		#endregion
	}

	#endregion

}
