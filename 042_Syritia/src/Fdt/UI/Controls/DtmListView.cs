/*
 * User control wrapping a details-mode ListView that shows one row per DTM proxy, with name,
 * vendor, bus category, type, version and date columns. Callers bracket AddDtm calls with
 * BeginAddDtms and EndAddDtms, and a placeholder row is shown until the first add. Header clicks
 * toggle a per-column sort order and route through SortColumn. SortColumn also records the column
 * and order so a host can save and restore them. Selection and activation in the inner list are
 * re-raised as this control's own events.
 */
namespace Syritia.Fdt.UI.Controls {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.UI;

    /// <summary>
    /// Implements a list view to display DTM entries.
    /// </summary>
    public class DTMListView : UserControl {
        private readonly ResourceManager resourceManager;
        /// <summary>
        /// False while only the placeholder row is shown; the first AddDtm call sets it, and
        /// nothing here resets it.
        /// </summary>
        private bool hasEntry;
        private System.ComponentModel.IContainer components = null;
        private ListView innerDTMListView;
        private ColumnHeader columnHeaderName2;
        private ColumnHeader columnHeaderVendor2;
        private ColumnHeader columnHeaderProtocol2;
        private ColumnHeader columnHeaderType2;
        private ColumnHeader columnHeaderVersion2;
        private ColumnHeader columnHeaderDate2;
        private ImageList smallIconList;

        public bool HasEntry {
            get { return hasEntry; }
        }

        #region Events
        public event EventHandler SelectedIndexChanged;

        public event EventHandler ItemActivated;
        #endregion

        #region Properties
        public bool MultiSelect {
            get { return innerDTMListView.MultiSelect; }
            set { innerDTMListView.MultiSelect = value; }
        }

        /// <summary>
        /// Exposes the inner list's live collection; each item's Tag holds the IDtmProxy added by
        /// AddDtm.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ListView.SelectedListViewItemCollection SelectedItems {
            get { return innerDTMListView.SelectedItems; }
        }
        #endregion

        /// <summary>
        /// Starts with one placeholder row holding the NoEntry text, which AddDtm removes on its
        /// first call. One sort order per column, all Ascending, is recorded. SortColumn and the
        /// click handler index this list by column, so it must hold one entry for each column.
        /// </summary>
        public DTMListView() {
            InitializeComponent();
            this.resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());
            this.innerDTMListView.Items.Add(new ListViewItem(this.resourceManager.GetString("NoEntry")));
            for (int i = 0; i < innerDTMListView.Columns.Count; i++) {
                this.listViewColumnSortOrders.Add(SortOrder.Ascending);
            }
        }

        #region Methods
        /// <summary>
        /// Must be paired with EndAddDtms, which resumes layout and drawing.
        /// </summary>
        public void BeginAddDtms() {
            this.SuspendLayout();
            this.innerDTMListView.BeginUpdate();
        }

        /// <summary>
        /// A width of -1 sizes a column to its longest item text, and -2 sizes it to its header
        /// text. The list is then sorted ascending; in the dialog this runs from the constructor,
        /// before Load reapplies a saved sort column.
        /// </summary>
        public void EndAddDtms() {
            foreach (ColumnHeader col in innerDTMListView.Columns) {
                if (innerDTMListView.Items.Count != 0) {
                    col.Width = -1;
                }
                else {
                    col.Width = -2;
                }
            }
            this.innerDTMListView.Sorting = SortOrder.Ascending;
            this.innerDTMListView.Sort();
            this.innerDTMListView.EndUpdate();
            this.ResumeLayout();
        }

        /// <summary>
        /// The first call clears the placeholder row and enables the list. A proxy's icon is
        /// appended to smallIconList and the item points to the new last index; without an icon it
        /// uses index 0, the unknown.ico image from the resources. Bus category names are joined
        /// with a comma and space, then the text from the last comma on is cut, so A and B give "A,
        /// B, " and then "A, B"; with no categories the text stays empty. Sub-items are added in
        /// column order, and Tag keeps the proxy for the selecting dialog.
        /// </summary>
        public void AddDtm(IDtmProxy dtmProxy) {
            if (!this.hasEntry) {
                this.innerDTMListView.Items.Clear();
                this.innerDTMListView.Enabled = true;
                this.hasEntry = true;
            }

            ListViewItem item = new ListViewItem();

            item.Text = dtmProxy.Name;
            if (dtmProxy.Icon != null) {
                this.smallIconList.Images.Add(dtmProxy.Icon);
                item.ImageIndex = this.smallIconList.Images.Count - 1;
            } else {
                item.ImageIndex = 0;
            }

            ListViewItem.ListViewSubItem Vendor = new ListViewItem.ListViewSubItem(item, dtmProxy.Vendor);
            string buscategories = "";
            foreach (IBusCategory busCategory in dtmProxy.BusCategories) {
                buscategories = buscategories + busCategory.BusCategoryName + ", ";
            }
            int Loc = buscategories.LastIndexOf(',');
            if (Loc >= 0) {
                buscategories = buscategories.Substring(0, Loc);
            }
            ListViewItem.ListViewSubItem Protocol = new ListViewItem.ListViewSubItem(item, buscategories);
            ListViewItem.ListViewSubItem Type = new ListViewItem.ListViewSubItem(item, GetDtmTypeString(dtmProxy));
            ListViewItem.ListViewSubItem Version = new ListViewItem.ListViewSubItem(item, dtmProxy.Version);
            ListViewItem.ListViewSubItem Date = new ListViewItem.ListViewSubItem(item, dtmProxy.Date);

            item.SubItems.Add(Vendor);
            item.SubItems.Add(Protocol);
            item.SubItems.Add(Type);
            item.SubItems.Add(Version);
            item.SubItems.Add(Date);
            item.Tag = dtmProxy;
            this.innerDTMListView.Items.Add(item);
        }

        /// <summary>
        /// Maps the three known DTM types to localized resource strings; a null proxy or any other
        /// type gives an empty string.
        /// </summary>
        private string GetDtmTypeString(IDtmProxy dtmProxy) {
            string type = "";
            if (dtmProxy != null) {
                switch (dtmProxy.DtmType) {
                        case DtmType.ComDtm:
                        type = this.resourceManager.GetString("ComDtm");
                        break;

                        case DtmType.GatewayDtm:
                        type = this.resourceManager.GetString("GatewayDtm");
                        break;

                        case DtmType.DeviceDtm:
                        type = this.resourceManager.GetString("DeviceDtm");
                        break;

                        default:
                        type = "";
                        break;
                }
            }
            return type;
        }

        /// <summary>
        /// These re-raise the inner ListView's events with this control as sender, so subscribers
        /// see this control rather than the inner list.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(EventArgs e) {
            if (this.SelectedIndexChanged != null) this.SelectedIndexChanged(this, e);
        }

        protected virtual void OnItemActivated(EventArgs e) {
            if (this.ItemActivated != null) this.ItemActivated(this, e);
        }

        /// <summary>
        /// One entry per column, filled in the constructor; None marks every column that is not the
        /// current sort.
        /// </summary>
        private readonly IList<SortOrder> listViewColumnSortOrders = new List<SortOrder>();

        /// <summary>
        /// Ignored when the list has no items or the column has no recorded order. A column whose
        /// order is None or Descending becomes Ascending, and an Ascending one becomes Descending.
        /// At start every column holds Ascending, so the very first click sorts descending. After
        /// that SortColumn sets the other columns to None, so clicking a new column sorts it
        /// ascending and clicking it again flips it to descending.
        /// </summary>
        private void innerDTMListView_ColumnClick(object sender, ColumnClickEventArgs e) {
            if (this.innerDTMListView.Items.Count > 0 && this.listViewColumnSortOrders.Count > e.Column) {
                SortOrder oldSortOrder = this.listViewColumnSortOrders[e.Column];
                SortOrder newSortOrder;
                if (oldSortOrder != SortOrder.Ascending) {
                    newSortOrder = SortOrder.Ascending;
                }
                else {
                    newSortOrder = SortOrder.Descending;
                }
                this.SortColumn(e.Column, newSortOrder);
            }
        }

        // save and restore datamodel values
        public int SortedColumn { get; set; }
        public SortOrder SortOrder { get; set; }

        /// <summary>
        /// column must lie between 0 and the column count minus 1, or the list indexer throws; this
        /// also holds for a column read from saved settings. All other columns are reset to None,
        /// the comparer is installed and the list is resorted. SortedColumn and SortOrder then
        /// record the choice for storeWindowSettings.
        /// </summary>
        public void SortColumn(int column, SortOrder colSortOrder) {
            //Disable sorting arrows on all columns
            for (int i = 0; i < this.listViewColumnSortOrders.Count; i++) {
                this.listViewColumnSortOrders[i] = SortOrder.None;
            }
            this.listViewColumnSortOrders[column] = colSortOrder;
            
            //Set the Sorting Order
            this.innerDTMListView.ListViewItemSorter = new ListViewItemComparer(column, colSortOrder);
            this.innerDTMListView.Sort();

            // save and restore datamodel values
            this.SortedColumn = column;
            this.SortOrder = colSortOrder;
        }
        #endregion

        #region Controlhandler
        private void innerDTMListView_SelectedIndexChanged(object sender, EventArgs e) {
            this.OnSelectedIndexChanged(e);
        }

        private void innerDTMListView_ItemActivate(object sender, EventArgs e) {
            this.OnItemActivated(e);
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTMListView));
            this.innerDTMListView = new ListView();
            this.columnHeaderName2 = new ColumnHeader();
            this.columnHeaderVendor2 = new ColumnHeader();
            this.columnHeaderProtocol2 = new ColumnHeader();
            this.columnHeaderType2 = new ColumnHeader();
            this.columnHeaderVersion2 = new ColumnHeader();
            this.columnHeaderDate2 = new ColumnHeader();
            this.smallIconList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // innerDTMListView
            // 
            this.innerDTMListView.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderName2,
                this.columnHeaderVendor2,
                this.columnHeaderProtocol2,
                this.columnHeaderType2,
                this.columnHeaderVersion2,
                this.columnHeaderDate2});
            resources.ApplyResources(this.innerDTMListView, "innerDTMListView");
            this.innerDTMListView.FullRowSelect = true;
            this.innerDTMListView.GridLines = true;
            this.innerDTMListView.HideSelection = false;
            this.innerDTMListView.Name = "innerDTMListView";
            this.innerDTMListView.SmallImageList = this.smallIconList;
            this.innerDTMListView.UseCompatibleStateImageBehavior = false;
            this.innerDTMListView.View = View.Details;
            this.innerDTMListView.ItemActivate += new EventHandler(this.innerDTMListView_ItemActivate);
            this.innerDTMListView.SelectedIndexChanged += new EventHandler(this.innerDTMListView_SelectedIndexChanged);
            this.innerDTMListView.ColumnClick += new ColumnClickEventHandler(this.innerDTMListView_ColumnClick);
            // 
            // column headers
            // 
            resources.ApplyResources(this.columnHeaderName2, "columnHeaderName2");
            resources.ApplyResources(this.columnHeaderVendor2, "columnHeaderVendor2");
            resources.ApplyResources(this.columnHeaderProtocol2, "columnHeaderProtocol2");
            resources.ApplyResources(this.columnHeaderType2, "columnHeaderType2");
            resources.ApplyResources(this.columnHeaderVersion2, "columnHeaderVersion2");
            resources.ApplyResources(this.columnHeaderDate2, "columnHeaderDate2");
            // 
            // smallIconList
            // 
            this.smallIconList.ImageStream = (ImageListStreamer)resources.GetObject("smallIconList.ImageStream");
            this.smallIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIconList.Images.SetKeyName(0, "unknown.ico");
            // 
            // DTMListView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.innerDTMListView);
            this.Name = "DTMListView";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
