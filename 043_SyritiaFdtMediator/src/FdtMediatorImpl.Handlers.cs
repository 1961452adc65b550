using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.UI;
using Syritia.Fdt.UI.Controls;
using Syritia.UIFramework;
using MessageSeverity = Syritia.Components.MessageSeverity;

namespace Syritia.Fdt.Mediator {
  /// <summary>
  /// The container events that the mediator handles besides those in FdtMediatorImpl.cs: the
  /// start of a catalog update and the requests of DTMs to open or close the user interface of a
  /// channel; and the framework services that the commands reach through the mediator.
  /// </summary>
  public partial class FdtMediator {
    /// <summary>Gets the common resource service; the commands read their texts through it.</summary>
    internal new ICommonResourceService2 CommonResourceService {
      get { return base.CommonResourceService; }
    }

    /// <summary>Gets the configuration service; the DTM web update reads the mediator's configuration through it.</summary>
    internal new ISyritiaConfigurationService ConfigurationService {
      get { return base.ConfigurationService; }
    }

    /// <summary>
    /// Hands the container to a tree control bar (the resource or the project view), and makes the
    /// node selected in the tree the framework's selection, which the commands act on.
    /// </summary>
    private void AttachTreeCtrl(FdtCommonTreeCtrl treeCtrl) {
      treeCtrl.Initialize(syritiaFdtContainer);
      treeCtrl.SelectionChanged += treeCtrl_SelectionChanged;
      treeCtrl.FdtChannelProxySelectionRequired += treeCtrl_FdtChannelProxySelectionRequired;
      treeCtrl.UpdateTree();
    }

    private void treeCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      // The container's menu manager caches the standard functions of the selected DTM, which
      // the device commands read.
      syritiaFdtContainer.MenuManager.OnSelectionChanged(e.SelectedNode);
      uiFramework.SelectedObject = new SelectionObject(e.SelectedNode);
    }

    /// <summary>
    /// A DTM dropped or added in a tree fits on more than one channel: the user picks the channel.
    /// </summary>
    private IFdtChannelProxy treeCtrl_FdtChannelProxySelectionRequired(object sender, FdtChannelProxySelectionRequiredEventArgs e) {
      return new FdtChannelProxySelection().ShowFdtChannelProxySelection(e.UsableFdtChannelProxies, MainWinHandle);
    }

    /// <summary>
    /// Shows the progress form for the catalog update; the CatalogUpdated handler ends it.
    /// </summary>
    private void syritiaFdtContainer_CatalogUpdating(object sender, CatalogUpdatingEventArgs e) {
      progressForm.UpdateProgress(resourceManager.GetString("Catalog.Update.Title"), resourceManager.GetString("Catalog.Update.Text"), string.Empty, 0);
    }

    /// <summary>
    /// A DTM asked to open the user interface of one of its channels. The container hosts no
    /// channel controls, so the request is reported in the FDT message log.
    /// </summary>
    private void syritiaFdtContainer_FdtActiveX2OpenChannel(object sender, ActiveXOpenChannelRequestEventArgs e) {
      GetMessageLog().FormattedMessage(resourceManager.GetString("FdtActiveX2.ChannelControlNotSupported"), MessageSeverity.Info, e.ChannelPath);
    }

    /// <summary>
    /// A DTM asked to open the user interface of one of its channels as a dialog; reported as
    /// <see cref="syritiaFdtContainer_FdtActiveX2OpenChannel"/>.
    /// </summary>
    private void syritiaFdtContainer_FdtActiveX2OpenDialogChannel(object sender, ActiveXOpenDialogChannelEventArgs e) {
      GetMessageLog().FormattedMessage(resourceManager.GetString("FdtActiveX2.ChannelControlNotSupported"), MessageSeverity.Info, e.ChannelPath);
    }

    /// <summary>
    /// A DTM asked to open one of its controls as a dialog; the container opens it itself
    /// (ActiveXControlOpened with OpenAsDialog), nothing is left to do here.
    /// </summary>
    private void syritiaFdtContainer_FdtActiveX2OpenDialog(object sender, ActiveXOpenDialogRequestEventArgs e) {
    }

    /// <summary>
    /// A DTM asked to close the user interface of a channel; no channel control is open (see
    /// <see cref="syritiaFdtContainer_FdtActiveX2OpenChannel"/>), nothing is left to close.
    /// </summary>
    private void syritiaFdtContainer_FdtActiveX2CloseChannel(object sender, ActiveXCloseChannelRequestEventArgs e) {
    }
  }
}
