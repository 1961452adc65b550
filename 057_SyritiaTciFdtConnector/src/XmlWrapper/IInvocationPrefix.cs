using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IInvocationPrefix Interface

	/// <summary>
	/// Interface of the InvocationPrefix class.
	/// </summary>
	public interface IInvocationPrefix : IAbstractBaseElement, ICloneable
	{

		#region Properties

		/// <summary>
		/// Name of the Invocation Prefix.
		/// </summary>
		string Name
		{	
			// Written back to XML by WriteInstanceToXml.
			get; 
			set;
		}

		#endregion
	}

	#endregion
}
