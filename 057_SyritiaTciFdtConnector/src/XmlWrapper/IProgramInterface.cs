using System;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
	#region IProgramInterface Interface

	/// <summary>
	/// Interface of the ProgramInterface class.
	/// </summary>
	public interface IProgramInterface : IAbstractBaseElement, ICloneable
	{
		#region Properties

		/// <summary>
		/// DocumentInfo object.
		/// </summary>
		IDocumentInfo DocumentInfo
		{
			// Parsed from the PID file, whereas IInvocationInterface comes from the parameter
			// file.
			get;
		}

		/// <summary>
		/// General object.
		/// </summary>
		IGeneralPid General
		{
			get;
		}

		/// <summary>
		/// ConformanceClass object.
		/// </summary>
		IConformanceClass ConformanceClass
		{
			get;
		}

		/// <summary>
		/// EntryPoints object.
		/// </summary>
		IEntryPoints EntryPoints
		{
			get;
			// The only settable child, so entry points can be replaced.
			set;
		}
		#endregion
	}

	#endregion

}
