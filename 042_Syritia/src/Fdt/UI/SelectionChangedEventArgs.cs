namespace Syritia.Fdt.UI
{
    using System;

    using Syritia.Fdt.Container;

    /// <summary>
    /// Argument for selection changed event
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Node under cursor
        /// </summary>
        private IProjectNode selectedNode;

        /// <summary>
        /// True if authorized
        /// </summary>
        private bool authorized;

        /// <summary>
        /// Gets node under cursor
        /// </summary>
        /// <value>The selected node.</value>
        public IProjectNode SelectedNode
        {
            get { return this.selectedNode; }
        }

        /// <summary>
        /// Gets a value indicating whether [is authorized].
        /// </summary>
        /// <value><c>true</c> if authorized; otherwise, <c>false</c>.</value>
        public bool Authorized
        {
            get { return this.authorized; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        /// <param name="authorized">if set to <c>true</c> [authorized].</param>
        public SelectionChangedEventArgs(IProjectNode selectedNode, bool authorized)
        {
            // The event data is fixed at construction and has no setters.
            this.authorized = authorized;
            this.selectedNode = selectedNode;
        }
    }

    /// <summary>
    /// Event arguments for arguments if FdtChannelProxy selection is required for uploading configuration data
    /// </summary>
    public class FdtChannelProxySelectionRequiredEventArgs : EventArgs
    {
        /// <summary>
        /// FdtChannelProxies that are usable for configuration data upload
        /// </summary>
        private readonly System.Collections.Generic.IList<IFdtChannelProxy> usableFdtChannelProxies;

        /// <summary>
        /// Gets FdtChannelProxies that support exchange of configuration data.
        /// </summary>
        /// <value>The usable FDT channel proxies.</value>
        public System.Collections.Generic.IList<IFdtChannelProxy> UsableFdtChannelProxies
        {
            get { return this.usableFdtChannelProxies; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtChannelProxySelectionRequiredEventArgs"/> class.
        /// </summary>
        /// <param name="usableFdtChannelProxies">The usable FDT channel proxies.</param>
        public FdtChannelProxySelectionRequiredEventArgs(System.Collections.Generic.IList<IFdtChannelProxy> usableFdtChannelProxies)
        {
            // A null list is rejected, but an empty one is accepted, so handlers must cope with
            // having no usable channels.
            if (usableFdtChannelProxies == null)
            {
                throw new ArgumentNullException("usableFdtChannelProxies");
            }

            this.usableFdtChannelProxies = usableFdtChannelProxies;
        }
    }
}
