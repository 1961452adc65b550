using System;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Commands
{
    public partial class DeviceConnectCommand
    {
        /// <summary>
        /// Connects the DTM of the node; the mediator's progress form shows the progress until
        /// the container reports the end.
        /// </summary>
        private void Connect(IProjectNode projectNode)
        {
            ISyritiaFdtContainer syritiaFdtContainer = projectNode.SyritiaFdtContainer;
            this.progressForm = this.FdtMediator.ProgressForm;
            syritiaFdtContainer.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_ConnectionProgressChanged);
            syritiaFdtContainer.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_ConnectionProgressEnded);
            syritiaFdtContainer.StartConnect(projectNode);
        }
    }
}
