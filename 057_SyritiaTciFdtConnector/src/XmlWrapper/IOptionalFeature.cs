using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IOptionalFeature Interface

	/// <summary>
	/// Interface of the OptionalFeatures class.
	/// </summary>
	public interface IOptionalFeature : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// Name of the OptionalFeature element.
		/// </summary>
		string Name
		{
			// Feature name as written in the XML.
			get; 
			set;
		}


		#endregion
	}

	#endregion

}
