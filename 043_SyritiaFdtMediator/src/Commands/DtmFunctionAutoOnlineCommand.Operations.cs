using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Commands
{
	public partial class DtmFunctionAutoOnlineCommand
	{
		/// <summary>
		/// Connects the DTM of the node; when the container reports the end, the handler runs the
		/// function if the DTM is online.
		/// </summary>
		private void Connect(IProjectNode projectNode)
		{
			ISyritiaFdtContainer syritiaFdtContainer = projectNode.SyritiaFdtContainer;
			this.progressForm = this.FdtMediator.ProgressForm;
			syritiaFdtContainer.ProgressChanged += this.SyritiaFdtContainerConnectionProgressChanged;
			syritiaFdtContainer.ProgressEnded += this.SyritiaFdtContainerConnectionProgressEnded;
			syritiaFdtContainer.StartConnect(projectNode);
		}
	}
}
