using System;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.UI.Controls;
using ProgressChangedEventArgs = Syritia.Fdt.Container.ProgressChangedEventArgs;

namespace Syritia.Internal.Fdt.UI
{
    /// <summary>
    /// The long operations of the context menu: connect and disconnect, upload and download of all
    /// parameters below a node, with the progress form that the progress handlers update; and the
    /// offline compare and import/export entries.
    /// </summary>
    public partial class ContextMenuManager
    {
        /// <summary>
        /// Connects the DTM itself (and the DTMs above it that it needs).
        /// </summary>
        private void Connect(IProjectNode projectNode)
        {
            ISyritiaFdtContainer container = this.PrepareProgress(projectNode);
            container.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ConnectionProgressChanged);
            container.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ConnectionProgressEnded);
            container.StartConnect(projectNode);
        }

        /// <summary>
        /// Connects the node and every DTM below it.
        /// </summary>
        private void ConnectAll(IProjectNode projectNode)
        {
            ISyritiaFdtContainer container = this.PrepareProgress(projectNode);
            container.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ConnectionProgressChanged);
            container.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ConnectionProgressEnded);
            container.StartConnectProject(projectNode);
        }

        /// <summary>
        /// Disconnects the node and every DTM below it.
        /// </summary>
        private void DisconnectAll(IProjectNode projectNode)
        {
            ISyritiaFdtContainer container = this.PrepareProgress(projectNode);
            container.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_DisconnectionProgressChanged);
            container.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_DisconnectionProgressEnded);
            container.StartDisConnectProject(projectNode);
        }

        private void OnUploadAllParametersClicked(Object sender, EventArgs e)
        {
            if (currentContext != null)
            {
                ISyritiaFdtContainer container = this.PrepareProgress(currentContext);
                container.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ParameterProgressChanged);
                container.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ParameterProgressEnded);
                container.StartUploadParameters(currentContext);
            }
        }

        private void OnDownloadAllParametersClicked(Object sender, EventArgs e)
        {
            if (currentContext != null)
            {
                ISyritiaFdtContainer container = this.PrepareProgress(currentContext);
                container.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ParameterProgressChanged);
                container.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ParameterProgressEnded);
                container.StartDownloadParameters(currentContext);
            }
        }

        /// <summary>
        /// Opens the DTM's offline compare (its standard function).
        /// </summary>
        private void OnOfflineCompareClicked(Object sender, EventArgs e)
        {
            IDtmProxy dtmProxy = currentContext as IDtmProxy;
            if (dtmProxy != null)
            {
                if (dtmProxy.Functions == null)
                {
                    dtmProxy.InitializeFunction();
                }
                IDtmStandardFunction function = dtmProxy.Functions != null ? dtmProxy.Functions.GetStandardFunction(UIApplicationID.OFFLINE_COMPARE) : null;
                if (function != null)
                {
                    dtmProxy.InvokeFunction(function);
                }
            }
        }

        /// <summary>
        /// Import and export are not offered by the program (the Device.ImportExport command is
        /// always disabled); the entry does nothing.
        /// </summary>
        private void OnImportExportClicked(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Makes the progress form for the node's container on first use.
        /// </summary>
        private ISyritiaFdtContainer PrepareProgress(IProjectNode projectNode)
        {
            ISyritiaFdtContainer container = projectNode.SyritiaFdtContainer;
            if (this.progressForm == null)
            {
                this.progressForm = new ProgressForm();
                this.progressForm.Initialize(container);
            }
            return container;
        }
    }
}
