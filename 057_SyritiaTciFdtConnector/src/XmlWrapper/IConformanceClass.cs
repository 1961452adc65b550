using System;
using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IConformanceClass Interface

	/// <summary>
	/// Interface of the ConformanceClass class.
	/// </summary>
	public interface IConformanceClass : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// List whith OptionalFeature Items (noptional element).
		/// </summary>
		IList<IOptionalFeature> OptionalFeatures
		{
			// Optional in the XML, so the list may be empty.
			get;
		}

		/// <summary>
		/// Name of the element.
		/// </summary>
		string Name
		{
			get;
			set;
		}

		/// <summary>
		/// ConformanceClassEnumT type of the class.
		/// </summary>
		ConformanceClassEnumT ConformanceClassType
		{
			// Read-only, unlike Name.
			get;
		}
		#endregion
	}

	#endregion

}
