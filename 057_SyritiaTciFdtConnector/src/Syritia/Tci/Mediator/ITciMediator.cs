using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Tci.Mediator.Configuration;

namespace Syritia.Tci.Mediator
{

	#region ITciMediator Interface

	/// <summary>
	/// Interface of the mediator between the TCI infrastructure and the FDT container.
	/// </summary>
	public interface ITciMediator
	{

		/// <summary>
		/// Configuration of the mediator.
		/// </summary>
		TciMediatorConfiguration TciMediatorConfiguration
		{
			// Read-only, so callers cannot replace the configuration object.
			get;
		}

		/// <summary>
		/// Connector between the FDT container and the TCI infrastructure.
		/// </summary>
		ISyritiaTciFdtConnector SyritiaTciFdtConnector
		{
			// Read-only, so callers cannot replace the connector instance.
			get;
		}

		/// <summary>
		/// Starts the FDT container in TCI mode.
		/// </summary>
		void StartSyritiaFdtContainerInTciMode();

		/// <summary>
		/// Creates the invocation interface from the given TPF file.
		/// </summary>
		/// <param name="tpfPath"></param>
		/// <returns></returns>
		IInvocationInterface InitializeInvocationInterface(string tpfPath);
	}

	#endregion

}
