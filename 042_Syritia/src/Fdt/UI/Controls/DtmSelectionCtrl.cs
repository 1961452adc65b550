/*
 * Lists a scanned device's match results as rows of DTM name, vendor, version and support level,
 * and passes the user's row choice back to the device as its selected match result.
 * ShowScanResultNode refills the list and preselects the row of the device's selected match
 * result, or of its automatic one when none is selected yet. The selection handler then forwards
 * the chosen row's index. A filling flag shared by the two keeps changes made while refilling from
 * being passed back as a user choice.
 */
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A page of the topology-scan wizard: the DTMs that match a device found. The user's choice
    /// becomes the device's selected match result, which the container then places.
    /// </summary>
    public class DtmSelectionCtrl : UserControl
    {
        private readonly ResourceManager resourceManager;
        private ListView matchListView;
        private IScanResultNode scanResultNode;
        /// <summary>
        /// True only while ShowScanResultNode rebuilds the list. Clearing the items or adding a
        /// preselected one can raise SelectedIndexChanged, and without this flag the refill would
        /// call SelectMatchResult by itself.
        /// </summary>
        private bool filling;

        public DtmSelectionCtrl(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            this.matchListView = new ListView();
            this.matchListView.Dock = DockStyle.Fill;
            this.matchListView.View = View.Details;
            this.matchListView.FullRowSelect = true;
            this.matchListView.HideSelection = false;
            this.matchListView.MultiSelect = false;
            // Each column header falls back to an English text when the resource manager has no
            // entry for its key.
            this.matchListView.Columns.Add(this.resourceManager.GetString("DtmSelection_Name") ?? "Name", 160);
            this.matchListView.Columns.Add(this.resourceManager.GetString("DtmSelection_Vendor") ?? "Vendor", 120);
            this.matchListView.Columns.Add(this.resourceManager.GetString("DtmSelection_Version") ?? "Version", 80);
            this.matchListView.Columns.Add(this.resourceManager.GetString("DtmSelection_SupportLevel") ?? "Support level", 100);
            this.matchListView.SelectedIndexChanged += new System.EventHandler(this.matchListView_SelectedIndexChanged);
            this.Controls.Add(this.matchListView);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Lists the match results of the device and selects its current (or automatic) choice.
        /// </summary>
        public void ShowScanResultNode(IScanResultNode scanResultNode)
        {
            this.scanResultNode = scanResultNode;
            this.filling = true;
            this.matchListView.BeginUpdate();
            this.matchListView.Items.Clear();
            if (scanResultNode != null)
            {
                IMatchResult selected = scanResultNode.SelectedMatchResult ?? scanResultNode.AutoMatchResult;
                foreach (IMatchResult matchResult in scanResultNode.MatchResults)
                {
                    IDtmProxy dtm = matchResult.CompatibleDtmProxy;
                    // A match result without a compatible DTM still gets a row, with empty texts,
                    // so that row positions stay equal to indices in MatchResults.
                    ListViewItem item = new ListViewItem(dtm != null ? dtm.Name : string.Empty);
                    item.SubItems.Add(dtm != null ? dtm.Vendor : string.Empty);
                    item.SubItems.Add(dtm != null ? dtm.Version : string.Empty);
                    item.SubItems.Add(matchResult.DtmSupportLevel.HasValue ? matchResult.DtmSupportLevel.Value.ToString() : string.Empty);
                    item.Tag = matchResult;
                    // Interfaces define no operators, so this is a reference comparison: only the
                    // very object returned as selected or automatic match is preselected.
                    item.Selected = matchResult == selected;
                    this.matchListView.Items.Add(item);
                }
            }
            this.matchListView.EndUpdate();
            this.filling = false;
        }

        private void matchListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Also returns when the selection is empty. Selecting another row first deselects the
            // old one and raises the event with no selected index.
            if (this.filling || this.scanResultNode == null || this.matchListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // The row index is passed as the match result index. This holds because one row is
            // added per match result in the order of MatchResults, and no sorting is set on the
            // list.
            this.scanResultNode.SelectMatchResult(this.matchListView.SelectedIndices[0]);
        }
    }
}
