/*
 * Shows a topology scan as a three-level tree: the scanned DTM, each scanned channel, and under it
 * one node per device found, whose Tag holds that device's scan result node. ShowScanDtm rebuilds
 * the tree and selects the first device. The AfterSelect handler keeps SelectedScanResultNode
 * current and raises SelectedScanResultNodeChanged only when a different device node is selected.
 * DTM and channel nodes carry no tag, so selecting them leaves the selected device unchanged.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A page of the topology-scan wizard: the scanned DTM, its scanned channels and the devices
    /// found on each. The first device found is selected at the start.
    /// </summary>
    public class ScanResultViewCtrl : UserControl
    {
        private readonly ResourceManager resourceManager;
        private TreeView scanResultTree;

        public ScanResultViewCtrl(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            this.scanResultTree = new TreeView();
            this.scanResultTree.Dock = DockStyle.Fill;
            this.scanResultTree.HideSelection = false;
            this.scanResultTree.AfterSelect += new TreeViewEventHandler(this.scanResultTree_AfterSelect);
            this.Controls.Add(this.scanResultTree);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Raised when the user selects another device found.
        /// </summary>
        public event EventHandler SelectedScanResultNodeChanged;

        /// <summary>
        /// The device found that is selected, or null.
        /// </summary>
        public IScanResultNode SelectedScanResultNode { get; private set; }

        public void ShowScanDtm(IScanDtm scanDtm)
        {
            this.scanResultTree.BeginUpdate();
            this.scanResultTree.Nodes.Clear();
            // Cleared first, so a scan with no devices found leaves no stale selection.
            this.SelectedScanResultNode = null;
            // The first device node in tree order, that is, the first device of the first channel
            // that has any.
            TreeNode first = null;
            if (scanDtm != null)
            {
                TreeNode dtmNode = this.scanResultTree.Nodes.Add(scanDtm.ScannedDtmProxy != null ? scanDtm.ScannedDtmProxy.Name : string.Empty);
                foreach (IScanFdtChannel channel in scanDtm.ScanFdtChannels)
                {
                    TreeNode channelNode = dtmNode.Nodes.Add(channel.ScannedFdtChannelProxy != null ? channel.ScannedFdtChannelProxy.Name : string.Empty);
                    foreach (IScanResultNode resultNode in channel.ScanResultNodes)
                    {
                        TreeNode node = channelNode.Nodes.Add(this.GetText(resultNode));
                        node.Tag = resultNode;
                        if (first == null)
                        {
                            first = node;
                        }
                    }
                }
                // Expanded so that every channel and device is visible without clicking.
                dtmNode.ExpandAll();
            }
            this.scanResultTree.EndUpdate();
            // SelectedScanResultNode is set before SelectedNode. The AfterSelect raised by the
            // assignment then finds that device already selected, so the initial choice raises no
            // SelectedScanResultNodeChanged. Callers read the property after ShowScanDtm instead.
            if (first != null)
            {
                this.SelectedScanResultNode = (IScanResultNode)first.Tag;
                this.scanResultTree.SelectedNode = first;
            }
        }

        /// <summary>
        /// The device's address, tag and type as the scan identified them.
        /// </summary>
        private string GetText(IScanResultNode resultNode)
        {
            IScanIdentification id = resultNode.ScanIdentification;
            if (id == null)
            {
                // A device without scan identification is shown with a fallback text, or "?" when
                // the resource has no entry.
                return this.resourceManager.GetString("TopologyScan_UnknownDevice") ?? "?";
            }
            string address = id.IdAddress != null ? id.IdAddress.Value : string.Empty;
            string tag = id.IdDeviceTag != null ? id.IdDeviceTag.Value : string.Empty;
            string type = id.IdTypeID != null ? id.IdTypeID.Value : string.Empty;
            // Missing parts become empty, and Trim drops the spaces they leave at the end. For
            // example, address "3", tag "TT" and no type give "[3] TT " and then "[3] TT".
            return string.Format("[{0}] {1} {2}", address, tag, type).Trim();
        }

        private void scanResultTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            IScanResultNode resultNode = e.Node.Tag as IScanResultNode;
            // Clicks on DTM or channel nodes are ignored, as is reselecting the device that is
            // already selected.
            if (resultNode != null && resultNode != this.SelectedScanResultNode)
            {
                this.SelectedScanResultNode = resultNode;
                if (this.SelectedScanResultNodeChanged != null)
                {
                    this.SelectedScanResultNodeChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
