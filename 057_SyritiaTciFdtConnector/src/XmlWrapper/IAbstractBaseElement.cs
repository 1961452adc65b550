using System;
using System.Xml;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{

	#region IAbstractBaseElement Interface

	/// <summary>
	/// Interface of the AbstractBaseElement class.
	/// </summary>
	public interface IAbstractBaseElement : ICloneable
	{
		#region Functions

		/// <summary>
		/// Writes the content of the class to the xml file.
		/// </summary>
		/// <param name="xmlWriter"></param>
		void WriteInstanceToXml(XmlWriter xmlWriter);

		#endregion
	}

	#endregion

}
