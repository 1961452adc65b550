namespace Syritia.Fdt.UI.Controls
{
    using System;
    using System.Windows.Forms;
    using Syritia.Fdt.Container;
    using Syritia.Internal.Fdt.UI;
    using System.Collections.Generic;
    using System.Collections;
    using System.Resources;
    using System.Reflection;

    /// <summary>
    /// This class implements the DTM catalog management form.
    /// </summary>
    /// 
    public partial class DtmCatalogManagement2 : Form
    {
        private ISyritiaFdtContainer syritiaFdtContainer;
        private ResourceManager resourceManager;
        private IList<SortOrder> listViewColumnSortOrder;
        /// <summary>
        /// HashKeys of the entries that were in the catalog before a scan. They are applied again
        /// when the scan result arrives.
        /// </summary>
        private IList<string> usedDtmProxies;
        /// <summary>
        /// Tracks the CatalogUpdated subscription so it is added and removed only once.
        /// </summary>
        private EventAttachStatus fdtContainerEventsAttachStatus;
        private String defaultUpdateButtonText;

        /// <summary>
        /// Set by every move and scan. The catalog is saved only when this is true.
        /// </summary>
        private Boolean isDirty = false;
        /// <summary>
        /// Pending membership per SystemTag, written back to the proxies only when the user updates
        /// the catalog.
        /// </summary>
        private Dictionary<String, Boolean> savedUserCatalogList;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmCatalogManagement2"/> class.
        /// </summary>
        public DtmCatalogManagement2()
        {
            this.listViewColumnSortOrder = new List<SortOrder>();
            this.usedDtmProxies = new List<string>();

            this.InitializeComponent();

            // The designer text is kept so Init can restore it.
            this.defaultUpdateButtonText = this.buttonUpdateCatalog.Text;

            // Resource strings for button texts, DTM type names and messages.
            this.resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Sets the data to display in the form. 
        /// </summary>
        /// <param name="container">an ISyritiaFdtContainer-derived object</param>
        public void Init(ISyritiaFdtContainer container)
        {
            // Each Init starts a new editing session with no pending changes.
            this.isDirty = false;

            this.SuspendLayout();

            this.listViewDtmCatalog.BeginUpdate();
            this.listViewKnownDtms.BeginUpdate();

            //--- Save the Container
            this.syritiaFdtContainer = container;

            this.listViewKnownDtms.Items.Clear();
            this.listViewKnownDtms.SmallImageList = this.smallIconList;
            this.listViewKnownDtms.View = View.Details;

            this.listViewDtmCatalog.Items.Clear();
            this.listViewDtmCatalog.SmallImageList = this.smallIconList;
            this.listViewDtmCatalog.View = View.Details;

            // Wire Event
            this.listViewKnownDtms.ColumnClick += this.OnColumnClick;
            this.listViewDtmCatalog.ColumnClick += this.OnColumnClick;

            // Restores the designer text in case an earlier Init switched it to the close-only
            // text.
            this.buttonUpdateCatalog.Text = this.defaultUpdateButtonText;

            this.buttonScanForDTMs.Enabled = true;
            this.buttonAllFromCatalog.Enabled = true;
            this.buttonAllToCatlog.Enabled = true;
            this.buttonFromCatalog.Enabled = true;
            this.buttonToCatlog.Enabled = true;

            //--- Inhibit some buttons to avoid changing the catalog while a project is opened
            if (this.syritiaFdtContainer.Project != null && this.syritiaFdtContainer.Project.Children.Count > 0)
            {
                this.buttonUpdateCatalog.Text = resourceManager.GetString("UpdateButton_CloseOnly");

                this.buttonScanForDTMs.Enabled = false;
                this.buttonAllFromCatalog.Enabled = false;
                this.buttonAllToCatlog.Enabled = false;
                this.buttonFromCatalog.Enabled = false;
                this.buttonToCatlog.Enabled = false;
            }

            this.listViewDtmCatalog.EndUpdate();
            this.listViewKnownDtms.EndUpdate();

            this.ResumeLayout(true);

            // Snapshot of each proxy's membership keyed by SystemTag. Add throws on a duplicate
            // SystemTag, so tags must be unique within the catalog.
            this.savedUserCatalogList = new Dictionary<string, bool>(this.syritiaFdtContainer.DtmCatalog.DtmTypes.Count);

            foreach (var dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
            {
                this.savedUserCatalogList.Add(dtmProxy.SystemTag, dtmProxy.IsUserCatalogObject);
            }
        }

        /// <summary>
        /// This method will be called upon a click on a ListViewColumnHeader.
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        protected void OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView lw = sender as ListView;

            if (lw != null && lw.Items.Count > 0)
            {
                // The sort-order list is shared by both views and only has entries for views that
                // had items when filled, so a click on a column index past its end is ignored.
                if (this.listViewColumnSortOrder.Count > e.Column)
                {
                    SortOrder order = this.listViewColumnSortOrder[e.Column];

                    // All columns fall back to Ascending, so a first click on a different column
                    // always sorts descending. Example: column 2 stored Ascending becomes
                    // Descending, and every other column is reset.
                    for (int i = 0; i < this.listViewColumnSortOrder.Count; i++)
                    {
                        this.listViewColumnSortOrder[i] = SortOrder.Ascending;
                    }

                    switch (order)
                    {
                        case SortOrder.Ascending:
                            order = SortOrder.Descending;
                            break;
                        case SortOrder.Descending:
                            order = SortOrder.Ascending;
                            break;
                        default:
                            order = SortOrder.Ascending;
                            break;
                    }

                    this.listViewColumnSortOrder[e.Column] = order;
                    // Assigning a comparer makes the view sort again at once.
                    lw.ListViewItemSorter = new ListViewItemComparer(e.Column, order);
                }
            }
        }

        /// <summary>
        /// Fill the ListView with all DTM proxies from the catalog.
        /// </summary>
        private void CreateFullCatalogListView()
        {
            this.listViewKnownDtms.SuspendLayout();
            this.listViewKnownDtms.BeginUpdate();

            if (this.syritiaFdtContainer.DtmCatalog.DtmTypes.Count != 0)
            {
                foreach (var dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
                {
                    // Non-user entries go to the known list. CreateSubCatalogListView takes the
                    // user entries, so each proxy appears in at most one view.
                    if (!dtmProxy.IsUserCatalogObject)
                    {
                        ListViewItem item = CreateListViewItem(dtmProxy);

                        if (item != null)
                        {
                            this.listViewKnownDtms.Items.Add(item);
                        }
                    }
                }
            }

            if (this.listViewKnownDtms.Items.Count != 0)
            {
                foreach (ColumnHeader column in this.listViewKnownDtms.Columns)
                {
                    // Appends one entry per column each time this view is filled with items. Both
                    // views append to the same list, so its length grows with every refill.
                    this.listViewColumnSortOrder.Add(SortOrder.Ascending);
                }
            }

            if (this.listViewKnownDtms.Items.Count != 0)
            {
                // -1 sizes the column to its widest item; -2 sizes it to the header when the list
                // is empty.
                this.listViewKnownDtms.Columns[0].Width = -1;
            }
            else
            {
                this.listViewKnownDtms.Columns[0].Width = -2;
            }

            // Ascending Sorting orders by item text, which is the DTM name.
            this.listViewKnownDtms.Sorting = SortOrder.Ascending;
            this.listViewKnownDtms.Sort();

            this.listViewKnownDtms.EndUpdate();
            this.listViewKnownDtms.ResumeLayout();
        }

        /// <summary>
        /// Fill the ListView with the DTM proxies from the catalog.
        /// </summary>
        private void CreateSubCatalogListView()
        {
            this.listViewDtmCatalog.SuspendLayout();
            this.listViewDtmCatalog.BeginUpdate();

            // Select all Dtm-Proxies marked as user catalog objects
            if (this.syritiaFdtContainer.DtmCatalog.DtmTypes.Count != 0)
            {
                foreach (IDtmProxy dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
                {
                    if (dtmProxy.IsUserCatalogObject)
                    {
                        ListViewItem item = CreateListViewItem(dtmProxy);

                        if (item != null)
                        {
                            this.listViewDtmCatalog.Items.Add(item);
                        }
                    }
                }
            }

            if (this.listViewDtmCatalog.Items.Count != 0)
            {
                foreach (ColumnHeader column in this.listViewDtmCatalog.Columns)
                {
                    this.listViewColumnSortOrder.Add(SortOrder.Ascending);
                }
            }

            if (this.listViewDtmCatalog.Items.Count != 0)
            {
                this.listViewDtmCatalog.Columns[0].Width = -1;
            }
            else
            {
                this.listViewDtmCatalog.Columns[0].Width = -2;
            }

            this.listViewDtmCatalog.Sorting = SortOrder.Ascending;
            this.listViewDtmCatalog.Sort();

            this.listViewDtmCatalog.EndUpdate();
            this.listViewDtmCatalog.ResumeLayout();
        }

        /// <summary>
        /// Create DTM proxy ListViewItems for the catalog.
        /// </summary>
        /// <returns>the DTM proxy ListViewItem</returns>
        private ListViewItem CreateListViewItem(IDtmProxy dtmProxy)
        {
            // Proxies without bus categories get no item, so they appear in neither list and
            // cannot be moved.
            if (dtmProxy.BusCategories.Count != 0)
            {
                ListViewItem item = new ListViewItem();
                item.Text = dtmProxy.Name;
                if (dtmProxy.Icon != null)
                {
                    // Each shown proxy appends its own icon to the shared image list, and its
                    // index is the new last position. Index 0 holds the designer's unknown.ico
                    // fallback.
                    this.smallIconList.Images.Add(dtmProxy.Icon);
                    item.ImageIndex = this.smallIconList.Images.Count - 1;
                }
                else
                {
                    item.ImageIndex = 0;
                }
                var subItem1 = new ListViewItem.ListViewSubItem(item, dtmProxy.Vendor);

                String busTypeSupport = "";
                foreach (var busType in dtmProxy.BusCategories)
                {
                    busTypeSupport += (busType.BusCategoryName + ", ");
                }
                // Strips the trailing ", " left by the loop. Example: "A", "B" builds "A, B, ",
                // the last comma is at 4, and the result is "A, B". At least one category exists
                // here, so lastIndex is never -1.
                int lastIndex = busTypeSupport.LastIndexOf(',');
                busTypeSupport = busTypeSupport.Substring(0, lastIndex);
                var subItem2 = new ListViewItem.ListViewSubItem(item, busTypeSupport);

                var subItem3 = new ListViewItem.ListViewSubItem(item, this.GetDtmTypeString(dtmProxy));
                var subItem4 = new ListViewItem.ListViewSubItem(item, dtmProxy.Version);
                var subItem5 = new ListViewItem.ListViewSubItem(item, dtmProxy.Date);

                item.SubItems.Add(subItem1);
                item.SubItems.Add(subItem2);
                item.SubItems.Add(subItem3);
                item.SubItems.Add(subItem4);
                item.SubItems.Add(subItem5);

                item.Tag = dtmProxy;

                return item;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the type of DTM in String format.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy to check</param>
        /// <returns>the DTM type in text format</returns>
        private String GetDtmTypeString(IDtmProxy dtmProxy)
        {
            // A null proxy or an unlisted DtmType yields an empty string.
            String result = "";

            if (dtmProxy != null)
            {
                switch (dtmProxy.DtmType)
                {
                    case DtmType.ComDtm:
                        result = this.resourceManager.GetString("ComDtm");
                        break;
                    case DtmType.GatewayDtm:
                        result = this.resourceManager.GetString("GatewayDtm");
                        break;
                    case DtmType.DeviceDtm:
                        result = this.resourceManager.GetString("DeviceDtm");
                        break;
                    default:
                        result = "";
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Create a list of unique strings which represent unique IDs of all Dtm-Proxies in the supplied ItemsCollection
        /// </summary>
        /// <param name="items">List of ListViewItems, whose Tag fields are checked for being a Dtm-Proxy</param>
        /// <returns>A list containing all Ids of Dtm-Proxies</returns>
        private static IList<string> CreateDtmIdStringTable(ListView.ListViewItemCollection items)
        {
            IList<string> result = new List<string>(5);

            //-- Select all Dtm-Proxies from the supplied list of items
            foreach (ListViewItem item in items)
            {
                // Items whose Tag is not a proxy are skipped. Duplicate keys are kept.
                IDtmProxy dtmProxy = item.Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    result.Add(dtmProxy.HashKey);
                }
            }
            return result;
        }

        /// <summary>
        /// Create a Hashtable containing all Dtm-Proxies in the supplied list with a unique string as key for each item.
        /// </summary>
        /// <param name="items">A list containing Dtm-Proxies</param>
        /// <returns>A hashtable filled with Dtm-Proxies and unique IDs as keys</returns>
        private static IDictionary<string, IDtmProxy> CreateDtmIdHashtable(IList<IDtmProxy> items)
        {
            IDictionary<string, IDtmProxy> result;

            // A null list yields an empty dictionary, so SetUsedFlag marks nothing.
            if (items == null)
            {
                result = new Dictionary<string, IDtmProxy>();
            }
            else
            {
                result = new Dictionary<string, IDtmProxy>(items.Count);

                foreach (IDtmProxy dtmProxy in items)
                {
                    // get the Id identifying the Dtm-Proxy
                    string dtmId = dtmProxy.HashKey;

                    // Add the ID to the Hastable, if it not colliding with any
                    // other ID in the Hashtable ...

                    if (!result.ContainsKey(dtmId))
                    {
                        result.Add(dtmId, dtmProxy);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Set the IsUserCatalogObject flag in all Dtm-Proxies represented by the string list
        /// </summary>
        /// <param name="usedDtms">list containing Dtm-Proxy IDs, whose objects are marked as being used</param>
        /// <param name="allDtms">hashtable containing all Dtm-Proxies that are of interrest</param>
        private static void SetUsedFlag(IList<string> usedDtms, IDictionary<string, IDtmProxy> allDtms)
        {
            // Only sets flags to true and never clears them. IDs with no matching proxy are
            // ignored.
            foreach (var id in usedDtms)
            {
                IDtmProxy dtmProxy;

                if (allDtms.TryGetValue(id, out dtmProxy))
                {
                    dtmProxy.IsUserCatalogObject = true;
                }
            }
        }

        /// <summary>
        /// Update the contents of the Dtm overview
        /// </summary>
        private void UpdateDtmOverview()
        {
            // CatalogUpdated may arrive off the UI thread. Invoke runs this same method on the UI
            // thread and blocks until it finishes.
            if (this.InvokeRequired)
            {
                CatalogUpdatedCallback d = new CatalogUpdatedCallback(this.UpdateDtmOverview);
                this.Invoke(d);
            }
            else
            {
                this.SuspendLayout();
                this.listViewDtmCatalog.SuspendLayout();
                this.listViewKnownDtms.SuspendLayout();
                this.listViewDtmCatalog.BeginUpdate();
                this.listViewKnownDtms.BeginUpdate();

                // Get all Dtm-Proxies from the DtmCatalog
                // create an Id representing each Dtm
                // add them to a hashtable
                IDictionary<string, IDtmProxy> allDtms = CreateDtmIdHashtable(this.syritiaFdtContainer.DtmCatalog.DtmTypes);

                // Mark the appropriate Objects in this list as being used
                SetUsedFlag(this.usedDtmProxies, allDtms);

                // Base on the flag 'IsUserCatalogObject' divide the list into the catalog list
                // and the 'Device Type Mananger List'. Put all objects in the proper ListView
                this.CreateFullCatalogListView();
                this.CreateSubCatalogListView();

                // Restores the cursor set when the scan started.
                Cursor.Current = Cursors.Default;

                // Unsubscribes after the first refresh, so one scan refills the views once. The
                // next scan subscribes again.
                this.DetachFdtContainerEvents();

                this.listViewDtmCatalog.EndUpdate();
                this.listViewKnownDtms.EndUpdate();
                this.listViewDtmCatalog.ResumeLayout(true);
                this.listViewKnownDtms.ResumeLayout(true);
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Attach all event listeners in the Container contained in the syritiaFdtContainer
        /// </summary>
        private void AttachFdtContainerEvents()
        {
            // The status guard prevents a second subscription when scanning again before an update
            // has arrived.
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.syritiaFdtContainer.CatalogUpdated += this.syritiaFdtContainer_CatalogUpdated;

                this.fdtContainerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Detach all event listeners from the Container contained in the syritiaFdtContainer
        /// </summary>
        private void DetachFdtContainerEvents()
        {
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                this.syritiaFdtContainer.CatalogUpdated -= this.syritiaFdtContainer_CatalogUpdated;

                this.fdtContainerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The panel is split into two halves. Example: width 800 gives each list 345 pixels,
            // with the catalog list starting at x 444. The gap between them holds the move
            // buttons. The label sits at y 8 above the list at y 24.
            this.listViewKnownDtms.Width = this.panel1.Size.Width / 2 - 55;
            this.listViewDtmCatalog.Location = new System.Drawing.Point(this.panel1.Size.Width / 2 + 44, 24);
            this.listViewDtmCatalog.Width = this.panel1.Size.Width / 2 - 55;
            this.labelDtmCatalog.Location = new System.Drawing.Point(this.panel1.Size.Width / 2 + 44, 8);
        }

        /// <summary>
        /// Event handling for the form loaded event
        /// Catalog ListViews are initially filled
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void DtmCatalogManagement2_Load(object sender, EventArgs e)
        {    
            // Init must be called before the form is shown.
            if (this.syritiaFdtContainer == null)
            {
                throw new ArgumentNullException();
            }

            // Fill the list views
            this.CreateFullCatalogListView();
            this.CreateSubCatalogListView();

            // Informational only. Init has already disabled the editing buttons.
            if (this.syritiaFdtContainer.Project != null && this.syritiaFdtContainer.Project.Children.Count > 0)
            {
                MessageBox.Show(
                    this,
                    resourceManager.GetString("CatalogUpdate_NotPossible_ProjectLoaded_Text"),
                    resourceManager.GetString("CatalogUpdate_NotPossible_ProjectLoaded_Title"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        private void DtmCatalogManagement2_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Event handling for the form keydown event
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void DtmCatalogManagement2_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so arrow keys reach the form before the list
            // views. The handlers are called directly, whatever the buttons' Enabled state. Saving
            // is still guarded by the project check in buttonUpdateCatalog_Click.
            if (e.KeyCode == Keys.Left && this.listViewDtmCatalog.SelectedItems.Count > 0)
            {
                this.buttonFromCatalog_Click(this, new EventArgs());
                // Suppressed so the list view does not also move its own selection. The return
                // keeps one key press from moving items both ways.
                e.SuppressKeyPress = true;
                return;
            }

            if (e.KeyCode == Keys.Right && this.listViewKnownDtms.SelectedItems.Count > 0)
            {
                this.buttonToCatlog_Click(this, new EventArgs());
                e.SuppressKeyPress = true;
            }
        } // DtmCatalogManagement2_KeyDown

        /// <summary>
        /// Event handling for moving items from the known DTM list into the Device Type Manager list
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void buttonToCatlog_Click(object sender, EventArgs e)
        {
            int lastFocusedIndex = 0;
            this.isDirty = true;

            this.SuspendLayout();
            this.listViewDtmCatalog.SuspendLayout();
            this.listViewKnownDtms.SuspendLayout();
            this.listViewDtmCatalog.BeginUpdate();
            this.listViewKnownDtms.BeginUpdate();

            // Focus is set so the reselected item is shown as focused.
            this.listViewKnownDtms.Focus();
            if (this.listViewKnownDtms.SelectedIndices.Count > 0)
            {
                lastFocusedIndex = this.listViewKnownDtms.SelectedIndices[0];
            }

            // The selection is copied into an array first, because removing items from Items
            // changes SelectedItems while it is being walked.
            ListViewItem[] items = new ListViewItem[this.listViewKnownDtms.SelectedItems.Count];

            this.listViewKnownDtms.SelectedItems.CopyTo(items, 0);

            for (int i = 0; i < items.Length; i++)
            {
                this.listViewKnownDtms.Items.Remove(items[i]);

                IDtmProxy dtmProxy = items[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    // Records the pending membership by SystemTag. Proxies missing from the
                    // snapshot, for example after a scan, are added.
                    if (this.savedUserCatalogList.ContainsKey(dtmProxy.SystemTag))
                    {
                        this.savedUserCatalogList[dtmProxy.SystemTag] = true;
                    }
                    else
                    {
                        this.savedUserCatalogList.Add(dtmProxy.SystemTag, true);
                    }
                }
            }

            // Items are added only after they have been removed from the source list, because a
            // ListViewItem can belong to one ListView at a time.
            this.listViewDtmCatalog.Items.AddRange(items);

            // Clear selectiom
            this.listViewDtmCatalog.SelectedItems.Clear();

            // Reselects the item that moved up into the old position, so repeated presses walk
            // down the list. Example: index 3 of 5 is moved, 4 remain, and index 3 (formerly 4) is
            // selected. If the last item was moved, index 4 is not below 4, so the new last item
            // at 3 is selected. If the list is empty, nothing is selected.
            if (lastFocusedIndex < this.listViewKnownDtms.Items.Count)
            {
                this.listViewKnownDtms.SelectedIndices.Clear();
                this.listViewKnownDtms.SelectedIndices.Add(lastFocusedIndex);
            }
            else
            {
                if (this.listViewKnownDtms.Items.Count > 0)
                {
                    this.listViewKnownDtms.SelectedIndices.Clear();
                    this.listViewKnownDtms.SelectedIndices.Add(this.listViewKnownDtms.Items.Count - 1);
                }
            }

            this.listViewDtmCatalog.EndUpdate();
            this.listViewKnownDtms.EndUpdate();
            this.listViewDtmCatalog.ResumeLayout(true);
            this.listViewKnownDtms.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Event handling for moving all items into the Device Type Manager list
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void buttonAllToCatlog_Click(object sender, EventArgs e)
        {
            this.isDirty = true;

            this.SuspendLayout();
            this.listViewDtmCatalog.SuspendLayout();
            this.listViewKnownDtms.SuspendLayout();
            this.listViewDtmCatalog.BeginUpdate();
            this.listViewKnownDtms.BeginUpdate();

            ListViewItem[] items = new ListViewItem[this.listViewKnownDtms.Items.Count];

            this.listViewKnownDtms.Items.CopyTo(items, 0);

            for (int i = 0; i < items.Length; i++)
            {
                this.listViewKnownDtms.Items.Remove(items[i]);

                IDtmProxy dtmProxy = items[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    if (this.savedUserCatalogList.ContainsKey(dtmProxy.SystemTag))
                    {
                        this.savedUserCatalogList[dtmProxy.SystemTag] = true;
                    }
                    else
                    {
                        this.savedUserCatalogList.Add(dtmProxy.SystemTag, true);
                    }
                }
            }

            this.listViewDtmCatalog.Items.AddRange(items);

            this.listViewDtmCatalog.EndUpdate();
            this.listViewKnownDtms.EndUpdate();
            this.listViewDtmCatalog.ResumeLayout(true);
            this.listViewKnownDtms.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Event handling for moving items from the Device Type Manager list into the known DTM list
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void buttonFromCatalog_Click(object sender, EventArgs e)
        {
            int lastFocusedIndex = 0;
            this.isDirty = true;

            this.SuspendLayout();
            this.listViewDtmCatalog.SuspendLayout();
            this.listViewKnownDtms.SuspendLayout();
            this.listViewDtmCatalog.BeginUpdate();
            this.listViewKnownDtms.BeginUpdate();

            this.listViewDtmCatalog.Focus();
            if (this.listViewDtmCatalog.SelectedIndices.Count > 0)
            {
                lastFocusedIndex = this.listViewDtmCatalog.SelectedIndices[0];
            }
            ListViewItem[] items = new ListViewItem[this.listViewDtmCatalog.SelectedItems.Count];

            this.listViewDtmCatalog.SelectedItems.CopyTo(items, 0);

            for (int i = 0; i < items.Length; i++)
            {
                this.listViewDtmCatalog.Items.Remove(items[i]);

                IDtmProxy dtmProxy = items[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    if (this.savedUserCatalogList.ContainsKey(dtmProxy.SystemTag))
                    {
                        this.savedUserCatalogList[dtmProxy.SystemTag] = false;
                    }
                    else
                    {
                        this.savedUserCatalogList.Add(dtmProxy.SystemTag, false);
                    }
                }
            }

            this.listViewKnownDtms.Items.AddRange(items);

            // Clear selectiom
            this.listViewKnownDtms.SelectedItems.Clear();

            if (lastFocusedIndex < this.listViewDtmCatalog.Items.Count)
            {
                this.listViewDtmCatalog.SelectedIndices.Clear();
                this.listViewDtmCatalog.SelectedIndices.Add(lastFocusedIndex);
            }
            else
            {
                if (this.listViewDtmCatalog.Items.Count > 0)
                {
                    this.listViewDtmCatalog.SelectedIndices.Clear();
                    this.listViewDtmCatalog.SelectedIndices.Add(this.listViewDtmCatalog.Items.Count - 1);
                }
            }

            this.listViewDtmCatalog.EndUpdate();
            this.listViewKnownDtms.EndUpdate();
            this.listViewDtmCatalog.ResumeLayout(true);
            this.listViewKnownDtms.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Event handling for moving all items from the DTM list into the known DTM list
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void buttonAllFromCatalog_Click(object sender, EventArgs e)
        {
            this.isDirty = true;

            this.SuspendLayout();
            this.listViewDtmCatalog.SuspendLayout();
            this.listViewKnownDtms.SuspendLayout();
            this.listViewDtmCatalog.BeginUpdate();
            this.listViewKnownDtms.BeginUpdate();

            ListViewItem[] items = new ListViewItem[this.listViewDtmCatalog.Items.Count];

            this.listViewDtmCatalog.Items.CopyTo(items, 0);

            for (int i = 0; i < items.Length; i++)
            {
                this.listViewDtmCatalog.Items.Remove(items[i]);

                IDtmProxy dtmProxy = items[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    if (this.savedUserCatalogList.ContainsKey(dtmProxy.SystemTag))
                    {
                        this.savedUserCatalogList[dtmProxy.SystemTag] = false;
                    }
                    else
                    {
                        this.savedUserCatalogList.Add(dtmProxy.SystemTag, false);
                    }
                }
            }

            this.listViewKnownDtms.Items.AddRange(items);

            this.listViewDtmCatalog.EndUpdate();
            this.listViewKnownDtms.EndUpdate();
            this.listViewDtmCatalog.ResumeLayout(true);
            this.listViewKnownDtms.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Event handling for DTM scanning button pressed
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void buttonScanForDTMs_Click(object sender, EventArgs e)
        {
            // Disabled while StartUpdateCatalog runs and re-enabled once the call returns.
            this.buttonScanForDTMs.Enabled = false;
            this.isDirty = true;

            // Build a list containing all strings identifying all Dtm-Proxies
            // marked as being used and keep it for the catalog update
            this.usedDtmProxies = CreateDtmIdStringTable(this.listViewDtmCatalog.Items);

            //-- Clear ListViews and display wait cursor if scanning takes some time
            this.SuspendLayout();
            this.listViewDtmCatalog.SuspendLayout();
            this.listViewKnownDtms.SuspendLayout();
            this.listViewDtmCatalog.BeginUpdate();
            this.listViewKnownDtms.BeginUpdate();

            this.listViewKnownDtms.Items.Clear();
            this.listViewDtmCatalog.Items.Clear();

            Cursor.Current = Cursors.WaitCursor;

            // Subscribes before starting the update, so a CatalogUpdated raised during
            // StartUpdateCatalog reaches UpdateDtmOverview.
            this.AttachFdtContainerEvents();
            this.syritiaFdtContainer.StartUpdateCatalog();

            this.buttonScanForDTMs.Enabled = true;

            this.listViewDtmCatalog.EndUpdate();
            this.listViewKnownDtms.EndUpdate();
            this.listViewDtmCatalog.ResumeLayout(true);
            this.listViewKnownDtms.ResumeLayout(true);
            this.ResumeLayout(true);
        }//End buttonScanForDTMs_Click()

        /// <summary>
        /// Event handling for update catalog button pressed
        /// </summary>
        /// <param name="sender">object instance of the sender</param>
        /// <param name="e">information about the arguments</param>
        private void buttonUpdateCatalog_Click(object sender, EventArgs e)
        {
            // Update IsUserCatalog flags and save catalog
            if (this.syritiaFdtContainer.Project == null || this.syritiaFdtContainer.Project.Children.Count == 0)
            {
                // Saves only after a move or a scan. A scan alone marks the catalog dirty, so its
                // result is saved even if nothing was moved.
                if (this.isDirty)
                {
                    //-- Update IsUserCatalog flags from backup list
                    foreach (var dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
                    {
                        // Ignore entries, which are only stored in the DtmCatalog but not in the catalog
                        if (this.savedUserCatalogList.ContainsKey(dtmProxy.SystemTag))
                        {
                            // Values recorded in the dialog overwrite the flags. Proxies whose
                            // SystemTag is not in the dictionary keep their current flag,
                            // including any flag set by SetUsedFlag after a scan.
                            dtmProxy.IsUserCatalogObject = this.savedUserCatalogList[dtmProxy.SystemTag];
                        }
                    }
                    this.syritiaFdtContainer.SaveCatalog();
                }
            }

            // Closes in every case. Nothing is saved when a project is open or nothing changed.
            this.Close();
        }

        private void syritiaFdtContainer_CatalogUpdated(object sender, CatalogUpdatedEventArgs e)
        {
            this.UpdateDtmOverview();
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Moves live only in savedUserCatalogList, so closing here leaves their flags unwritten.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lets UpdateDtmOverview pass itself to Invoke.
        /// </summary>
        private delegate void CatalogUpdatedCallback();
    }
}
