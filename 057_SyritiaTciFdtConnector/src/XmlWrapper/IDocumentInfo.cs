using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IDocumentInfo Interface

	/// <summary>
	/// Interface of the DocumentInfo class.
	/// </summary>
	public interface IDocumentInfo : IAbstractBaseElement
	{

		#region Properties

		/// <summary>
		/// Gets or sets the content of the version element.
		/// </summary>
		string Version
		{
			// Text of the version element.
			get;
			set;
		}

		#endregion

	}

	#endregion

}
