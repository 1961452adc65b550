using System;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Commands
{
    public partial class DeviceDisconnectCommand
    {
        /// <summary>
        /// Disconnects the DTM of the node and every DTM below it; the mediator's progress form
        /// shows the progress until the container reports the end.
        /// </summary>
        private void DisconnectAll(IProjectNode projectNode)
        {
            ISyritiaFdtContainer syritiaFdtContainer = projectNode.SyritiaFdtContainer;
            this.progressForm = this.FdtMediator.ProgressForm;
            syritiaFdtContainer.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_DisconnectionProgressChanged);
            syritiaFdtContainer.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_DisconnectionProgressEnded);
            syritiaFdtContainer.StartDisConnectProject(projectNode);
        }
    }
}
