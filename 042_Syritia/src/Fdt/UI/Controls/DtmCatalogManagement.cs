/*
 * Lets a user split the DTM types held by an FDT container into a user catalog and the remaining
 * known DTMs, shown in two list views, and then save that split. Each list item carries its
 * IDtmProxy in Tag, and moving items between the views flips the proxy's IsUserCatalogObject flag,
 * which both list builders filter on. A rescan records the HashKeys of the current catalog items,
 * empties both views, subscribes to the container's CatalogUpdated event and starts the update.
 * The event handler then restores the flags by HashKey, rebuilds both views and unsubscribes. Init
 * must run before the form loads, and the closing button saves only when something changed and no
 * project with devices is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.UI;


namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// Callers must pass a container through Init before the form is shown, because the Load
    /// handler throws when none is set.
    /// </summary>
    public class DtmCatalogManagement : Form
    {
        // manages all available DtmProxies
        private ISyritiaFdtContainer    syritiaFdtContainer;

        // resource strings
        private ResourceManager     resourceManager;

        // used for column sorting
        private IList<SortOrder>    listViewColumnSortOrder = new List<SortOrder>();

        // list of existing DtmProxies
        private IList<string>       usedDtmProxies = new List<string>();

        // indicates if events have been hooked into a fdtContainer.
        private EventAttachStatus   fdtContainerEventsAttachStatus;

        // saves the initial text of update button.
        private String defaultUpdateButtonText;

        // true if the finishing button should save the catalog.
        private bool isDirty;

        private IContainer components;
        /// <summary>
        /// Image 0 is the fallback icon from the designer image stream; CreateListViewItem appends
        /// one more image for each proxy that has its own icon.
        /// </summary>
        private ImageList smallIconList;
        private SplitContainer splitContainer1;
        private ListView listViewKnownDtms;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderVendor;
        private ColumnHeader columnHeaderProtocol;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderVersion;
        private ColumnHeader columnHeaderDate;
        private Label labelKnownDtms;
        private ListView listViewDtmCatalog;
        private ColumnHeader columnHeaderName2;
        private ColumnHeader columnHeaderVendor2;
        private ColumnHeader columnHeaderProtocol2;
        private ColumnHeader columnHeaderType2;
        private ColumnHeader columnHeaderVersion2;
        private ColumnHeader columnHeaderDate2;
        private Label labelDtmCatalog;
        private Panel panelRightBottom;
        private Button buttonAllFromCatalog;
        private Button buttonAllToCatlog;
        private Button buttonScanForDTMs;
        private Button buttonUpdateCatalog;
        private Button buttonToCatlog;
        private Button buttonFromCatalog;
        private Button button1;

        /// <summary>
        /// Lets UpdateDtmOverview pass itself to Invoke when it is reached from a thread other than
        /// the UI thread.
        /// </summary>
        private delegate void CatalogUpdatedCallback();


        public DtmCatalogManagement()
        {
            InitializeComponent();
            
            // save catalog button text.
            defaultUpdateButtonText = buttonUpdateCatalog.Text;

            // Supplies the localized type names, button label and message box texts used below,
            // read from the FdtUiResources set embedded in this assembly.
            resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());
        }


        /// <summary>
        /// Resets the form for a container: clears both views without filling them (Load does
        /// that), clears the dirty flag, restores the button label and re-enables the editing
        /// buttons. It then locks editing when the container's project has at least one child.
        /// </summary>
        public void Init(ISyritiaFdtContainer container)
        {
            isDirty = false;

            // Layout and redraw are held so the clears and property changes paint once, at the
            // matching EndUpdate and ResumeLayout calls at the end.
            SuspendLayout();
            listViewDtmCatalog.BeginUpdate();
            listViewKnownDtms.BeginUpdate();

            syritiaFdtContainer = container;

            // Init known device listview
            listViewKnownDtms.Items.Clear();
            listViewKnownDtms.SmallImageList    = smallIconList;
            listViewKnownDtms.View              = View.Details;

            // Init catalog device listview
            listViewDtmCatalog.Items.Clear();
            listViewDtmCatalog.SmallImageList   = smallIconList;
            listViewDtmCatalog.View             = View.Details;

            // hook to column click events
            listViewKnownDtms.ColumnClick       += OnColumnClick;
            listViewDtmCatalog.ColumnClick      += OnColumnClick;

            // restore default button text
            buttonUpdateCatalog.Text = defaultUpdateButtonText;

            // Enabling first means a later Init with no devices loaded undoes a lock left by an
            // earlier one.
            buttonScanForDTMs.Enabled   = true;
            buttonAllFromCatalog.Enabled= true;
            buttonAllToCatlog.Enabled   = true;
            buttonFromCatalog.Enabled   = true;
            buttonToCatlog.Enabled      = true;

            // catalog cannot be changed while a project with devices is loaded
            if (syritiaFdtContainer.Project != null && syritiaFdtContainer.Project.Children.Count > 0)
            {
                // While devices are loaded the closing button only closes, so its label changes to
                // say so.
                buttonUpdateCatalog.Text = resourceManager.GetString("UpdateButton_CloseOnly");

                buttonScanForDTMs.Enabled   = false;
                buttonAllFromCatalog.Enabled= false;
                buttonAllToCatlog.Enabled   = false;
                buttonFromCatalog.Enabled   = false;
                buttonToCatlog.Enabled      = false;
            }
 
            listViewDtmCatalog.EndUpdate();
            listViewKnownDtms.EndUpdate();
            ResumeLayout(true);
        }


        /// <summary>
        /// Shared by both views. Sort state lives in listViewColumnSortOrder, indexed by column
        /// number alone, so column 2 of either view reads and writes the same entry.
        /// </summary>
        protected void OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView lv = sender as ListView;

            // Clicks on an empty view do nothing; sort entries are only added once a view has
            // items.
            if (lv != null && lv.Items.Count > 0)
            {
                ColumnHeader header = lv.Columns[e.Column];

                // Entries exist only after a build method found items, so before that every click
                // is ignored.
                if (listViewColumnSortOrder.Count > e.Column)
                {
                    SortOrder sortOrder = listViewColumnSortOrder[e.Column];

                    // The clicked column's old value is already saved; resetting every entry makes
                    // each other column start from Ascending on its next click.
                    for (int i = 0; i < listViewColumnSortOrder.Count; i++)
                    {
                        listViewColumnSortOrder[i] = SortOrder.Ascending;
                    }

                    // Toggle: Ascending becomes Descending, anything else Ascending. Example: the
                    // first click on Vendor reads Ascending and sorts descending; a second click
                    // sorts ascending; a click on Name in between resets Vendor, so its next click
                    // is descending again.
                    switch (sortOrder)
                    {
                        case SortOrder.Ascending:
                            sortOrder = SortOrder.Descending;
                            break;

                        case SortOrder.Descending:
                            sortOrder = SortOrder.Ascending;
                            break;

                        default:
                            sortOrder = SortOrder.Ascending;
                            break;
                    }

                    listViewColumnSortOrder[e.Column] = sortOrder;

                    // Assigning a new comparer for this column and direction re-sorts the view.
                    lv.ListViewItemSorter = new ListViewItemComparer(e.Column, sortOrder);
                }
            }
        }


        // Create list view of all availabe known DTMs
        private void CreateFullCatalogListView()
        {
            // Appends without clearing, so callers must empty the view first (Init and the scan
            // handler do), or items would appear twice.
            listViewKnownDtms.SuspendLayout();
            listViewKnownDtms.BeginUpdate();

            // The count check only skips the loop; an empty catalog leaves the view empty.
            if (syritiaFdtContainer.DtmCatalog.DtmTypes.Count > 0)
            {
                foreach (IDtmProxy dtmProxy in syritiaFdtContainer.DtmCatalog.DtmTypes)
                {
                    // Check if this dtm is in catalog
                    if (!dtmProxy.IsUserCatalogObject)
                    {
                        // Only proxies not flagged as user catalog objects reach this view.
                        ListViewItem item = CreateListViewItem(dtmProxy);

                        // if item is null, a dtm doesn't have any bus category, and cannot be used
                        // at used project (e.g.: Communication dtm)
                        if (item != null)
                        {
                            listViewKnownDtms.Items.Add(item);
                        }
                    }
                }
            }

            if (listViewKnownDtms.Items.Count > 0)
            {
                foreach (ColumnHeader columnHeader in listViewKnownDtms.Columns)
                {
                    // Adds one Ascending entry per column, six for this view, each time it is
                    // built with items. The list is shared with the other view, and OnColumnClick
                    // only ever reads indexes 0 to 5.
                    listViewColumnSortOrder.Add(SortOrder.Ascending);
                }
            }

            if (listViewKnownDtms.Items.Count > 0)
            {
                // Width -1 fits the Name column to its longest item; with no items, -2 fits it to
                // the header text instead.
                listViewKnownDtms.Columns[0].Width = -1;
            }
            else
            {
                listViewKnownDtms.Columns[0].Width = -2;
            }

            // The initial order is ascending by the Name text.
            listViewKnownDtms.Sorting = SortOrder.Ascending;
            listViewKnownDtms.Sort();
            listViewKnownDtms.EndUpdate();
            listViewKnownDtms.ResumeLayout();
        }


        // Create list view of all availabe catalog DTMs
        private void CreateSubCatalogListView()
        {
            // Mirror of CreateFullCatalogListView for proxies that are flagged. The two filters
            // are complementary, so each proxy with bus categories lands in exactly one view.
            listViewDtmCatalog.SuspendLayout();
            listViewDtmCatalog.BeginUpdate();

            if (syritiaFdtContainer.DtmCatalog.DtmTypes.Count > 0)
            {

                foreach (IDtmProxy dtmProxy in syritiaFdtContainer.DtmCatalog.DtmTypes)
                {
                    // Check if this dtm is in catalog
                    if (dtmProxy.IsUserCatalogObject)
                    {
                        ListViewItem item = CreateListViewItem(dtmProxy);

                        // if item is null, a dtm doesn't have any bus category, and cannot be used
                        // at used project (e.g.: Communication dtm)
                        if (item != null)
                        {
                            listViewDtmCatalog.Items.Add(item);
                        }
                    }
                }
            }

            if (listViewDtmCatalog.Items.Count > 0)
            {
                foreach (ColumnHeader columnHeader in listViewDtmCatalog.Columns)
                {
                    // Appends another six entries to the shared list, so after both builds find
                    // items it holds twelve, of which only the first six are read.
                    listViewColumnSortOrder.Add(SortOrder.Ascending);
                }
            }

            if (listViewDtmCatalog.Items.Count > 0)
            {
                listViewDtmCatalog.Columns[0].Width = -1;
            }
            else
            {
                listViewDtmCatalog.Columns[0].Width = -2;
            }

            listViewDtmCatalog.Sorting = SortOrder.Ascending;
            listViewDtmCatalog.Sort();
            listViewDtmCatalog.EndUpdate();
            listViewDtmCatalog.ResumeLayout();
        }


        // Create listview Item,( known column:Name, vendor, protocol, type, version, date)
        // from IDtmProxy 
        private ListViewItem CreateListViewItem(IDtmProxy dtmProxy)
        {
            // Proxies without bus categories give null and appear in neither view.
            if (dtmProxy.BusCategories.Count > 0)
            {
                ListViewItem item = new ListViewItem();

                item.Text = dtmProxy.Name;

                // Show Icon if available
                if (dtmProxy.Icon != null)
                {
                    // Each proxy icon is appended anew on every build, so the image list keeps
                    // growing; the item points at the image just added.
                    smallIconList.Images.Add(dtmProxy.Icon);
                    item.ImageIndex = smallIconList.Images.Count - 1;
                }
                else
                {
                    // Index 0 is the image keyed "unknown.ico" by the designer code.
                    item.ImageIndex = 0;
                }

                ListViewItem.ListViewSubItem subItemVendor = new ListViewItem.ListViewSubItem(item, dtmProxy.Vendor);

                // Builds a comma list. Example: categories A and B give "A, B, "; the last comma
                // is always the separator appended last, so Substring cuts there and leaves "A,
                // B". With at least one category a comma always exists.
                string busCategories = "";
                foreach (var category in dtmProxy.BusCategories)
                {
                    busCategories += category.BusCategoryName + ", ";
                }
                int i = busCategories.LastIndexOf(',');
                busCategories = busCategories.Substring(0, i);
                ListViewItem.ListViewSubItem subItemProtocol = new ListViewItem.ListViewSubItem(item, busCategories);

                ListViewItem.ListViewSubItem subItemType = new ListViewItem.ListViewSubItem(item, GetDtmTypeString(dtmProxy));

                ListViewItem.ListViewSubItem subItemVersion = new ListViewItem.ListViewSubItem(item, dtmProxy.Version);

                ListViewItem.ListViewSubItem subItemDate = new ListViewItem.ListViewSubItem(item, dtmProxy.Date);

                // Subitem order must match the column order after Name: vendor, protocol, type,
                // version, date.
                item.SubItems.Add(subItemVendor);
                item.SubItems.Add(subItemProtocol);
                item.SubItems.Add(subItemType);
                item.SubItems.Add(subItemVersion);
                item.SubItems.Add(subItemDate);

                // Tag links the item back to its proxy; the move handlers and
                // CreateDtmIdStringTable read it.
                item.Tag = dtmProxy;

                return item;
            }
            return null;
        }


        /// <summary>
        /// Maps communication, gateway and sensor DTM types to localized names; a null proxy or any
        /// other type gives an empty string.
        /// </summary>
        private String GetDtmTypeString(IDtmProxy dtmProxy)
        {
            string typeString = "";

            if (dtmProxy != null)
            {
                switch (dtmProxy.DtmType)
                {
                    case DtmType.COM_DTM:
                        typeString = resourceManager.GetString("ComDtm");
                        break;

                    case DtmType.GW_DTM:
                        typeString = resourceManager.GetString("GatewayDtm");
                        break;

                    case DtmType.SENSOR_DTM:
                        typeString = resourceManager.GetString("DeviceDtm");
                        break;

                    default:
                        typeString = "";
                        break;
                }
            }

            return typeString;
        }


        /// <summary>
        /// Collects the HashKey of each item whose Tag is an IDtmProxy, in view order, skipping any
        /// other item. The 5 is only the initial capacity.
        /// </summary>
        static IList<string> CreateDtmIdStringTable(ListView.ListViewItemCollection items)
        {
            IList<string> dtms = new List<string>(5);

            foreach (ListViewItem item in items)
            {
                IDtmProxy dtmProxy = item.Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    dtms.Add(dtmProxy.HashKey);
                }
            }

            return dtms;
        }


        /// <summary>
        /// Indexes proxies by HashKey. A null list gives an empty table, and when two proxies share
        /// a key the first one is kept and later ones are skipped.
        /// </summary>
        private static IDictionary<string, IDtmProxy> CreateDtmIdHashtable(IList<IDtmProxy> items)
        {
            IDictionary<string, IDtmProxy> table;

            if (items == null)
            {
                table = new Dictionary<string, IDtmProxy>();
            }
            else
            {
                table = new Dictionary<string, IDtmProxy>(items.Count);

                foreach (IDtmProxy item in items)
                {
                    string key = item.HashKey;

                    if (!table.ContainsKey(key))
                    {
                        table.Add(key, item);
                    }
                }
            }

            return table;
        }


        /// <summary>
        /// Sets the flag to true for each remembered key found in the new table. Keys missing from
        /// it are dropped, and no flag is ever cleared here.
        /// </summary>
        private static void SetUsedFlag(IList<String> usedDtms, IDictionary<string, IDtmProxy> allDtms)
        {
            foreach (var alias in usedDtms)
            {
                IDtmProxy dtm;
                if (allDtms.TryGetValue(alias, out dtm))
                {
                    dtm.IsUserCatalogObject = true;
                }
            }
        }


        /// <summary>
        /// Reached through the CatalogUpdated handler after a scan.
        /// </summary>
        private void UpdateDtmOverview()
        {
            // it tries to update gui directly from another thread (e.g.: scan for DTMs button), then use invoke
            if (InvokeRequired)
            {
                // Invoke blocks this thread until the method runs again on the UI thread, where
                // InvokeRequired is false and the else branch does the work.
                CatalogUpdatedCallback catalogUpdatedCallback = UpdateDtmOverview;
                Invoke(catalogUpdatedCallback);
            }
            else
            {
                SuspendLayout();
                listViewDtmCatalog.SuspendLayout();
                listViewKnownDtms.SuspendLayout();

                listViewDtmCatalog.BeginUpdate();
                listViewKnownDtms.BeginUpdate();

                // Built from the catalog's current DtmTypes, so the keys saved before the scan map
                // onto the proxy objects the update produced.
                IDictionary<string, IDtmProxy> allDtmProxies = CreateDtmIdHashtable(syritiaFdtContainer.DtmCatalog.DtmTypes);

                // click on the scan for dtm button,
                // set the usedDtm flags, 
                SetUsedFlag(usedDtmProxies, allDtmProxies);

                // The flags must be set before these builds, since both filter on
                // IsUserCatalogObject.
                CreateFullCatalogListView();
                CreateSubCatalogListView();

                // Restores the cursor the scan handler switched to waiting.
                Cursor.Current = Cursors.Default;

                // after this we want to see sub and full list, so detach
                DetachFdtContainerEvents();

                listViewDtmCatalog.EndUpdate();
                listViewKnownDtms.EndUpdate();
                listViewDtmCatalog.ResumeLayout(true);
                listViewKnownDtms.ResumeLayout(true);
                ResumeLayout(true);
            }
        }


        /// <summary>
        /// The status guard keeps the handler subscribed at most once, so repeated scans cannot
        /// cause one update to rebuild the views twice.
        /// </summary>
        private void AttachFdtContainerEvents()
        {
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                syritiaFdtContainer.CatalogUpdated += syritiaFdtContainer_CatalogUpdated;

                fdtContainerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }


        /// <summary>
        /// Does nothing when not attached, so UpdateDtmOverview and Dispose can both call it in any
        /// order.
        /// </summary>
        private void DetachFdtContainerEvents()
        {
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                syritiaFdtContainer.CatalogUpdated -= syritiaFdtContainer_CatalogUpdated;

                fdtContainerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }


        /// <summary>
        /// Fills both views from the container that Init supplied, then warns when a loaded project
        /// has devices, the same condition under which Init locked editing.
        /// </summary>
        private void DtmCatalogManagement_Load(object sender, EventArgs e)
        {
            if (syritiaFdtContainer == null)
            {
                throw new ArgumentNullException();
            }

            CreateFullCatalogListView();
            CreateSubCatalogListView();

            if (syritiaFdtContainer.Project != null && syritiaFdtContainer.Project.Children.Count > 0)
            {
                MessageBox.Show(this, resourceManager.GetString("CatalogUpdate_NotPossible_ProjectLoaded_Text"),
                    resourceManager.GetString("CatalogUpdate_NotPossible_ProjectLoaded_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        private void DtmCatalogManagement_KeyUp(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Moves the selected known DTMs into the catalog view and marks the change for saving.
        /// </summary>
        private void buttonToCatlog_Click(object sender, EventArgs e)
        {
            isDirty = true;

            SuspendLayout();
            listViewDtmCatalog.SuspendLayout();
            listViewKnownDtms.SuspendLayout();
            listViewDtmCatalog.BeginUpdate();
            listViewKnownDtms.BeginUpdate();

            // The selection is copied first because removing items changes SelectedItems while the
            // loop runs.
            ListViewItem[] subCatalogItems = new ListViewItem[listViewKnownDtms.SelectedItems.Count];
            listViewKnownDtms.SelectedItems.CopyTo(subCatalogItems, 0);

            for (int i = 0; i < subCatalogItems.Length; i++)
            {
                // The item must leave its list before AddRange, because a ListViewItem owned by
                // one ListView cannot be added to another.
                listViewKnownDtms.Items.Remove(subCatalogItems[i]);

                IDtmProxy dtmProxy = subCatalogItems[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    // Keeps the proxy on the catalog side when the views are rebuilt after a scan.
                    dtmProxy.IsUserCatalogObject = true;
                }
            }

            listViewDtmCatalog.Items.AddRange(subCatalogItems);

            listViewDtmCatalog.EndUpdate();
            listViewKnownDtms.EndUpdate();
            listViewDtmCatalog.ResumeLayout(true);
            listViewKnownDtms.ResumeLayout(true);
            ResumeLayout(true);
        }


        /// <summary>
        /// Same as buttonToCatlog_Click, but for every known DTM regardless of selection.
        /// </summary>
        private void buttonAllToCatlog_Click(object sender, EventArgs e)
        {
            isDirty = true;

            SuspendLayout();
            listViewDtmCatalog.SuspendLayout();
            listViewKnownDtms.SuspendLayout();
            listViewDtmCatalog.BeginUpdate();
            listViewKnownDtms.BeginUpdate();

            ListViewItem[] subCatalogItems = new ListViewItem[listViewKnownDtms.Items.Count];
            listViewKnownDtms.Items.CopyTo(subCatalogItems, 0);

            for (int i = 0; i < subCatalogItems.Length; i++)
            {
                listViewKnownDtms.Items.Remove(subCatalogItems[i]);
                IDtmProxy dtmProxy = subCatalogItems[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    dtmProxy.IsUserCatalogObject = true;
                }
            }

            listViewDtmCatalog.Items.AddRange(subCatalogItems);
            
            listViewDtmCatalog.EndUpdate();
            listViewKnownDtms.EndUpdate();
            listViewDtmCatalog.ResumeLayout(true);
            listViewKnownDtms.ResumeLayout(true);
            ResumeLayout(true);
        }


        /// <summary>
        /// Reverse of buttonToCatlog_Click: selected catalog items go back to the known list and
        /// lose their flag.
        /// </summary>
        private void buttonFromCatalog_Click(object sender, EventArgs e)
        {
            isDirty = true;

            SuspendLayout();
            listViewDtmCatalog.SuspendLayout();
            listViewKnownDtms.SuspendLayout();
            listViewDtmCatalog.BeginUpdate();
            listViewKnownDtms.BeginUpdate();

            ListViewItem[] subCatalogItems = new ListViewItem[listViewDtmCatalog.SelectedItems.Count];
            listViewDtmCatalog.SelectedItems.CopyTo(subCatalogItems, 0);

            for (int i = 0; i < subCatalogItems.Length; i++)
            {
                listViewDtmCatalog.Items.Remove(subCatalogItems[i]);

                IDtmProxy dtmProxy = subCatalogItems[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    dtmProxy.IsUserCatalogObject = false;
                }
            }

            listViewKnownDtms.Items.AddRange(subCatalogItems);
            
            listViewDtmCatalog.EndUpdate();
            listViewKnownDtms.EndUpdate();
            listViewDtmCatalog.ResumeLayout(true);
            listViewKnownDtms.ResumeLayout(true);
            ResumeLayout(true);
        }


        /// <summary>
        /// Moves every catalog item back to the known list and clears their flags.
        /// </summary>
        private void buttonAllFromCatalog_Click(object sender, EventArgs e)
        {
            isDirty = true;

            SuspendLayout();
            listViewDtmCatalog.SuspendLayout();
            listViewKnownDtms.SuspendLayout();
            listViewDtmCatalog.BeginUpdate();
            listViewKnownDtms.BeginUpdate();

            ListViewItem[] subCatalogItems = new ListViewItem[listViewDtmCatalog.Items.Count];
            listViewDtmCatalog.Items.CopyTo(subCatalogItems, 0);

            for (int i = 0; i < subCatalogItems.Length; i++)
            {
                listViewDtmCatalog.Items.Remove(subCatalogItems[i]);

                IDtmProxy dtmProxy = subCatalogItems[i].Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    dtmProxy.IsUserCatalogObject = false;
                }
            }

            listViewKnownDtms.Items.AddRange(subCatalogItems);
            
            listViewDtmCatalog.EndUpdate();
            listViewKnownDtms.EndUpdate();
            listViewDtmCatalog.ResumeLayout(true);
            listViewKnownDtms.ResumeLayout(true);
            ResumeLayout(true);
        }


        private void buttonScanForDTMs_Click(object sender, EventArgs e)
        {
            // Disabled for the duration of the call below so a second click cannot start another
            // scan meanwhile.
            buttonScanForDTMs.Enabled = false;
            isDirty = true;

            // usedDtmProxies contains of DTM IDs
            usedDtmProxies = CreateDtmIdStringTable(listViewDtmCatalog.Items);

            SuspendLayout();
            listViewDtmCatalog.SuspendLayout();
            listViewKnownDtms.SuspendLayout();

            listViewDtmCatalog.BeginUpdate();
            listViewKnownDtms.BeginUpdate();

            // The views are emptied because the build methods append; the catalog keys were
            // already taken from listViewDtmCatalog before this clear.
            listViewKnownDtms.Items.Clear();
            listViewDtmCatalog.Items.Clear();

            // Stays until UpdateDtmOverview sets the default cursor back.
            Cursor.Current = Cursors.WaitCursor;

            // auto update only after finding catalog.
            AttachFdtContainerEvents();

            // The subscription is made before starting, so an update raised during this call is
            // handled; one raised on another thread is marshalled by UpdateDtmOverview.
            syritiaFdtContainer.StartUpdateCatalog();

            // Re-enabled as soon as StartUpdateCatalog returns, whether or not the update event
            // has arrived yet.
            buttonScanForDTMs.Enabled = true;

            listViewDtmCatalog.EndUpdate();
            listViewKnownDtms.EndUpdate();
            listViewDtmCatalog.ResumeLayout(true);
            listViewKnownDtms.ResumeLayout(true);
            ResumeLayout(true);
        }


        /// <summary>
        /// Reached by click, Enter or Escape, since this button is both AcceptButton and
        /// CancelButton. The form always closes; the catalog is saved only when no project with
        /// devices is loaded and something was moved or rescanned.
        /// </summary>
        private void buttonUpdateCatalog_Click(object sender, EventArgs e)
        {
            if (syritiaFdtContainer.Project == null || syritiaFdtContainer.Project.Children.Count == 0)
            {
                if (isDirty)
                {
                    syritiaFdtContainer.SaveCatalog();
                }
            }

            Close();
        }


        /// <summary>
        /// Rebuilds the views from the updated catalog; the subscription is removed inside
        /// UpdateDtmOverview.
        /// </summary>
        private void syritiaFdtContainer_CatalogUpdated(object sender, CatalogUpdatedEventArgs e)
        {
            UpdateDtmOverview();
        }


        private void button1_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Unsubscribing when disposed keeps the container's CatalogUpdated event from still
        /// calling into this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachFdtContainerEvents();
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer setup: both views get the same six columns in the order CreateListViewItem
        /// fills them, texts and layout come from the form's resources, and the closing button
        /// serves as both AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DtmCatalogManagement));
            this.splitContainer1 = new SplitContainer();
            this.listViewKnownDtms = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderVendor = new ColumnHeader();
            this.columnHeaderProtocol = new ColumnHeader();
            this.columnHeaderType = new ColumnHeader();
            this.columnHeaderVersion = new ColumnHeader();
            this.columnHeaderDate = new ColumnHeader();
            this.labelKnownDtms = new Label();
            this.listViewDtmCatalog = new ListView();
            this.columnHeaderName2 = new ColumnHeader();
            this.columnHeaderVendor2 = new ColumnHeader();
            this.columnHeaderProtocol2 = new ColumnHeader();
            this.columnHeaderType2 = new ColumnHeader();
            this.columnHeaderVersion2 = new ColumnHeader();
            this.columnHeaderDate2 = new ColumnHeader();
            this.labelDtmCatalog = new Label();
            this.smallIconList = new ImageList(this.components);
            this.panelRightBottom = new Panel();
            this.button1 = new Button();
            this.buttonAllFromCatalog = new Button();
            this.buttonAllToCatlog = new Button();
            this.buttonScanForDTMs = new Button();
            this.buttonUpdateCatalog = new Button();
            this.buttonToCatlog = new Button();
            this.buttonFromCatalog = new Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelRightBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewKnownDtms);
            this.splitContainer1.Panel1.Controls.Add(this.labelKnownDtms);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listViewDtmCatalog);
            this.splitContainer1.Panel2.Controls.Add(this.labelDtmCatalog);
            // 
            // listViewKnownDtms
            // 
            this.listViewKnownDtms.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderName,
                this.columnHeaderVendor,
                this.columnHeaderProtocol,
                this.columnHeaderType,
                this.columnHeaderVersion,
                this.columnHeaderDate});
            resources.ApplyResources(this.listViewKnownDtms, "listViewKnownDtms");
            this.listViewKnownDtms.FullRowSelect = true;
            this.listViewKnownDtms.GridLines = true;
            this.listViewKnownDtms.HideSelection = false;
            this.listViewKnownDtms.Name = "listViewKnownDtms";
            this.listViewKnownDtms.UseCompatibleStateImageBehavior = false;
            this.listViewKnownDtms.View = View.Details;
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderVendor
            // 
            resources.ApplyResources(this.columnHeaderVendor, "columnHeaderVendor");
            // 
            // columnHeaderProtocol
            // 
            resources.ApplyResources(this.columnHeaderProtocol, "columnHeaderProtocol");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // columnHeaderVersion
            // 
            resources.ApplyResources(this.columnHeaderVersion, "columnHeaderVersion");
            // 
            // columnHeaderDate
            // 
            resources.ApplyResources(this.columnHeaderDate, "columnHeaderDate");
            // 
            // labelKnownDtms
            // 
            resources.ApplyResources(this.labelKnownDtms, "labelKnownDtms");
            this.labelKnownDtms.Name = "labelKnownDtms";
            // 
            // listViewDtmCatalog
            // 
            this.listViewDtmCatalog.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderName2,
                this.columnHeaderVendor2,
                this.columnHeaderProtocol2,
                this.columnHeaderType2,
                this.columnHeaderVersion2,
                this.columnHeaderDate2});
            resources.ApplyResources(this.listViewDtmCatalog, "listViewDtmCatalog");
            this.listViewDtmCatalog.FullRowSelect = true;
            this.listViewDtmCatalog.GridLines = true;
            this.listViewDtmCatalog.HideSelection = false;
            this.listViewDtmCatalog.Name = "listViewDtmCatalog";
            this.listViewDtmCatalog.UseCompatibleStateImageBehavior = false;
            this.listViewDtmCatalog.View = View.Details;
            // 
            // columnHeaderName2
            // 
            resources.ApplyResources(this.columnHeaderName2, "columnHeaderName2");
            // 
            // columnHeaderVendor2
            // 
            resources.ApplyResources(this.columnHeaderVendor2, "columnHeaderVendor2");
            // 
            // columnHeaderProtocol2
            // 
            resources.ApplyResources(this.columnHeaderProtocol2, "columnHeaderProtocol2");
            // 
            // columnHeaderType2
            // 
            resources.ApplyResources(this.columnHeaderType2, "columnHeaderType2");
            // 
            // columnHeaderVersion2
            // 
            resources.ApplyResources(this.columnHeaderVersion2, "columnHeaderVersion2");
            // 
            // columnHeaderDate2
            // 
            resources.ApplyResources(this.columnHeaderDate2, "columnHeaderDate2");
            // 
            // labelDtmCatalog
            // 
            resources.ApplyResources(this.labelDtmCatalog, "labelDtmCatalog");
            this.labelDtmCatalog.Name = "labelDtmCatalog";
            // 
            // smallIconList
            // 
            this.smallIconList.ImageStream = ((ImageListStreamer)(resources.GetObject("smallIconList.ImageStream")));
            this.smallIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIconList.Images.SetKeyName(0, "unknown.ico");
            // 
            // panelRightBottom
            // 
            this.panelRightBottom.Controls.Add(this.button1);
            this.panelRightBottom.Controls.Add(this.buttonAllFromCatalog);
            this.panelRightBottom.Controls.Add(this.buttonAllToCatlog);
            this.panelRightBottom.Controls.Add(this.buttonScanForDTMs);
            this.panelRightBottom.Controls.Add(this.buttonUpdateCatalog);
            this.panelRightBottom.Controls.Add(this.buttonToCatlog);
            this.panelRightBottom.Controls.Add(this.buttonFromCatalog);
            resources.ApplyResources(this.panelRightBottom, "panelRightBottom");
            this.panelRightBottom.Name = "panelRightBottom";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // buttonAllFromCatalog
            // 
            resources.ApplyResources(this.buttonAllFromCatalog, "buttonAllFromCatalog");
            this.buttonAllFromCatalog.Name = "buttonAllFromCatalog";
            this.buttonAllFromCatalog.UseVisualStyleBackColor = true;
            this.buttonAllFromCatalog.Click += new EventHandler(this.buttonAllFromCatalog_Click);
            // 
            // buttonAllToCatlog
            // 
            resources.ApplyResources(this.buttonAllToCatlog, "buttonAllToCatlog");
            this.buttonAllToCatlog.Name = "buttonAllToCatlog";
            this.buttonAllToCatlog.UseVisualStyleBackColor = true;
            this.buttonAllToCatlog.Click += new EventHandler(this.buttonAllToCatlog_Click);
            // 
            // buttonScanForDTMs
            // 
            this.buttonScanForDTMs.ImageList = this.smallIconList;
            resources.ApplyResources(this.buttonScanForDTMs, "buttonScanForDTMs");
            this.buttonScanForDTMs.Name = "buttonScanForDTMs";
            this.buttonScanForDTMs.Click += new EventHandler(this.buttonScanForDTMs_Click);
            // 
            // buttonUpdateCatalog
            // 
            resources.ApplyResources(this.buttonUpdateCatalog, "buttonUpdateCatalog");
            this.buttonUpdateCatalog.DialogResult = DialogResult.Cancel;
            this.buttonUpdateCatalog.Name = "buttonUpdateCatalog";
            this.buttonUpdateCatalog.Click += new EventHandler(this.buttonUpdateCatalog_Click);
            // 
            // buttonToCatlog
            // 
            resources.ApplyResources(this.buttonToCatlog, "buttonToCatlog");
            this.buttonToCatlog.Name = "buttonToCatlog";
            this.buttonToCatlog.Click += new EventHandler(this.buttonToCatlog_Click);
            // 
            // buttonFromCatalog
            // 
            resources.ApplyResources(this.buttonFromCatalog, "buttonFromCatalog");
            this.buttonFromCatalog.Name = "buttonFromCatalog";
            this.buttonFromCatalog.Click += new EventHandler(this.buttonFromCatalog_Click);
            // 
            // DtmCatalogManagement
            // 
            this.AcceptButton = this.buttonUpdateCatalog;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonUpdateCatalog;
            this.ControlBox = false;
            this.Controls.Add(this.panelRightBottom);
            this.Controls.Add(this.splitContainer1);
            this.KeyPreview = true;
            this.Name = "DtmCatalogManagement";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DtmCatalogManagement_Load);
            this.KeyUp += new KeyEventHandler(this.DtmCatalogManagement_KeyUp);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panelRightBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
