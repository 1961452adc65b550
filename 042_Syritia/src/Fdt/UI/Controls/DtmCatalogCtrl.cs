/*
 * Shows the device types of an FDT container's catalog, sorted into categories by a filter picked
 * in a combo box. Each category gets its own list view, shown either as a page of a Syncfusion
 * GroupBar or, when group bars are off, chosen through a second combo box. Initialize must run
 * first: it stores the container, hooks its catalog and project events, and loads the catalog if a
 * project already exists. Every later load goes through UpdateCatalog, which rebuilds the category
 * lists with BuildFilterList and the list views with FillCatalogControl. Selection, the Enter key
 * and double clicks are read back through GetSelectedNode and raised as SelectedCatalogItemChanged
 * or ItemActivated, and column clicks cycle a per-column sort state. Handlers that may be called
 * from another thread re-invoke themselves on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.UI;
using Syncfusion.Windows.Forms.Tools;
using Syritia.Internal.Fdt.UI;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// The catalog. Displays the catalog of device types.
    /// </summary>
    public class DtmCatalogCtrl : UserControl
    {
        #region Fields

        /// <summary>
        /// The selected catalog item changed.
        /// </summary>
        public EventHandler<SelectionChangedEventArgs> selectedCatalogItemChanged;

        /// <summary>
        /// List of vendors.
        /// </summary>
        private readonly List<string> vendorList;

        /// <summary>
        /// List of types.
        /// </summary>
        private readonly List<string> typeList;

        /// <summary>
        /// List of groups.
        /// </summary>
        private readonly List<string> groupList;

        /// <summary>
        /// List of protocols.
        /// </summary>
        private readonly List<string> protocolList;

        /// <summary>
        /// The small icon list.
        /// </summary>
        private ImageList smallIconList;

        /// <summary>
        /// The list view column sort order.
        /// </summary>
        private readonly IList<SortOrder> listViewColumnSortOrder;

        /// <summary>
        /// The current initialized list views.
        /// </summary>
        private readonly Dictionary<int, ListView> currentInitializedListViews;

        /// <summary>
        /// The unsorted list view items.
        /// </summary>
        private ListViewItem[] unsortedListViewItems;

        /// <summary>
        /// The resource manager.
        /// </summary>
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// The syritia fdt container.
        /// </summary>
        private ISyritiaFdtContainer syritiaFdtContainer;

        /// <summary>
        /// The fdt container events attach status.
        /// </summary>
        private EventAttachStatus fdtContainerEventsAttachStatus;

        /// <summary>
        /// The group bar events attach status.
        /// </summary>
        private EventAttachStatus groupBarEventsAttachStatus;

        /// <summary>
        /// Indicates if the catalog has been loaded.
        /// </summary>
        private bool catalogLoaded;

        /// <summary>
        /// Indicates if more than one groupbar shall be shown.
        /// </summary>
        private bool showGroupBars = true;

        /// <summary>
        /// The designer components.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The top panel.
        /// </summary>
        private Panel panelTop;

        /// <summary>
        /// The filter label.
        /// </summary>
        private Label labelFilter;

        /// <summary>
        /// The filter combo box.
        /// </summary>
        private ComboBox comboBoxFilter;

        /// <summary>
        /// The splitter.
        /// </summary>
        private Splitter splitter1;

        /// <summary>
        /// The group bar.
        /// </summary>
        private GroupBar groupBar1;

        /// <summary>
        /// The second top panel.
        /// </summary>
        private Panel panelTop2;

        /// <summary>
        /// The list label.
        /// </summary>
        private Label labelList;

        /// <summary>
        /// The list combo box.
        /// </summary>
        private ComboBox comboBoxList;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmCatalogCtrl"/> class.
        /// </summary>
        public DtmCatalogCtrl()
        {
            // Designer setup runs first so groupBar1 already exists when AttachGroupBarEvents
            // hooks it at the end of the constructor.
            this.InitializeComponent();

            // BuildFilterList refills these four category lists on every UpdateCatalog, and
            // FillCatalogControl picks one of them for each filter.
            this.vendorList = new List<string>();
            this.typeList = new List<string>();
            this.groupList = new List<string>();
            this.protocolList = new List<string>();
            // Maps a running number to each list view that CreateListView creates. In list mode
            // the key equals the category's index in comboBoxList, because both are added in the
            // same loop.
            this.currentInitializedListViews = new Dictionary<int, ListView>();

            // Holds one sort state per column of the list view being shown. It is rebuilt each
            // time another list view or group bar page is selected.
            this.listViewColumnSortOrder = new List<SortOrder>();

            // Supplies the localized column header texts and the three DTM type names from the
            // FdtUiResources resource set in this assembly.
            this.resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());
            if (this.resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            // The status flag stops a second call from adding the group bar handler twice. Dispose
            // unhooks it again.
            this.AttachGroupBarEvents();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// The item activated.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> ItemActivated;

        /// <summary>
        /// Occurs when the selected catalog item changes.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectedCatalogItemChanged
        {
            // Handlers are kept in the public selectedCatalogItemChanged field, which
            // OnSelectedCatalogItemChanged invokes.
            add
            {
                selectedCatalogItemChanged += value;
            }
            remove
            {
                selectedCatalogItemChanged -= value;
            }
        }

        #endregion Events

        #region Delegates

        /// <summary>
        /// The item drag callback.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private delegate void ItemDragCallback(object sender, ItemDragEventArgs e);

        /// <summary>
        /// The selected index changed callback.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private delegate void SelectedIndexChangedCallback(object sender, EventArgs e);

        /// <summary>
        /// The column click callback.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private delegate void ColumnClickCallback(object sender, ColumnClickEventArgs e);

        /// <summary>
        /// The group bar item selected callback.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private delegate void GroupBarItemSelectedCallback(object sender, EventArgs e);

        /// <summary>
        /// The update catalog call back.
        /// </summary>
        private delegate void UpdateCatalogCallBack();

        #endregion Delegates

        #region Methods

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="syritiaFdtContainer">
        /// The catalog of device types.
        /// </param>
        /// <param name="showGroupBars">
        /// Indicates if multiple groupbars shall be shown.
        /// </param>
        public void Initialize(ISyritiaFdtContainer syritiaFdtContainer, bool showGroupBars)
        {
            // A null container is rejected with NullReferenceException before any state changes.
            if (syritiaFdtContainer == null)
            {
                throw new NullReferenceException();
            }

            this.syritiaFdtContainer = syritiaFdtContainer;
            // This flag fixes, for the life of the control, whether FillCatalogControl builds
            // group bar pages or a list picked through comboBoxList.
            this.showGroupBars = showGroupBars;

            this.SuspendLayout();
            // With group bars the second top panel, which holds the list combo box, is not needed,
            // so it is taken out of the control.
            if (this.showGroupBars)
            {
                Controls.Remove(this.panelTop2);
            }

            // Both combo boxes stay disabled until UpdateCatalog has loaded the catalog, and only
            // UpdateCatalog enables them.
            this.comboBoxFilter.Enabled = false;
            this.comboBoxList.Enabled = false;

            this.ResumeLayout();

            // Hooks CatalogChanged, ProjectLoading and ProjectCreating. The attach status flag
            // keeps a repeated Initialize from hooking them twice.
            this.AttachFdtContainerEvents();

            // Without a project the catalog is loaded later, when the container raises
            // ProjectCreating, ProjectLoading or CatalogChanged.
            if (syritiaFdtContainer.Project != null)
            {
                this.UpdateCatalog();
            }
        }

        /// <summary>
        /// Calls the event handlers that are registered for the event: SelectedCatalogItemChanged
        /// </summary>
        /// <param name="arg">
        /// The selected catalog item is the event parameter.
        /// </param>
        protected void OnSelectedCatalogItemChanged(SelectionChangedEventArgs arg)
        {
            // Raised from listView_SelectedIndexChanged whenever the focused row maps to a project
            // node. Nothing happens when no handler is attached.
            if (selectedCatalogItemChanged != null)
            {
                selectedCatalogItemChanged(this, arg);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ItemActivated"/> event.
        /// </summary>
        /// <param name="e">
        /// The <see cref="SelectionChangedEventArgs"/> instance containing the event data.
        /// </param>
        protected virtual void OnItemActivated(SelectionChangedEventArgs e)
        {
            // The authorization service comes from the control's site through GetService.
            // Activation is passed on only when it reports the Project.Edit right.
            var authorizationService = (IAuthorizationService)GetService(typeof(IAuthorizationService));
            if (!authorizationService.HasRight("Project.Edit", null))
            {
                // Without that right, the Enter key and double clicks on a row are ignored without
                // any message.
                return;
            }

            if (this.ItemActivated != null)
            {
                this.ItemActivated(this, e);
            }
        }

        /// <summary>
        /// The disposes all create ui elements.
        /// </summary>
        private void DisposeAllCreatedUIElements()
        {
            // Handlers are detached first, so removing rows and disposing the views cannot call
            // back into listView_SelectedIndexChanged or the other list view handlers.
            this.DetachAllListViewEvents();
            foreach (ListView listView in this.currentInitializedListViews.Values)
            {
                foreach (ListViewItem item in listView.Items)
                {
                    item.Remove();
                }

                // Each view is disposed after its rows are removed. Only the list-mode branch of
                // FillCatalogControl clears the dictionary that holds them.
                listView.Dispose();
            }

            // Group bar pages are disposed here, but FillCatalogControl still clears GroupBarItems
            // itself afterwards.
            foreach (GroupBarItem item in this.groupBar1.GroupBarItems)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// The attach fdt container events.
        /// </summary>
        private void AttachFdtContainerEvents()
        {
            // Adds the three container handlers only while the flag says none are attached, then
            // marks them as attached.
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.syritiaFdtContainer.CatalogChanged += this.syritiaFdtContainer_CatalogChanged;
                this.syritiaFdtContainer.ProjectLoading += this.syritiaFdtContainer_ProjectLoading;
                this.syritiaFdtContainer.ProjectCreating += this.syritiaFdtContainer_ProjectCreating;
                this.fdtContainerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// The detach fdt container events.
        /// </summary>
        private void DetachFdtContainerEvents()
        {
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                // Removes the container handlers only while the flag says they are attached, then
                // resets the flag so a later AttachFdtContainerEvents can hook them again.
                this.syritiaFdtContainer.ProjectCreating -= this.syritiaFdtContainer_ProjectCreating;
                this.syritiaFdtContainer.ProjectLoading -= this.syritiaFdtContainer_ProjectLoading;
                this.syritiaFdtContainer.CatalogChanged -= this.syritiaFdtContainer_CatalogChanged;
                this.fdtContainerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// The attach group bar events.
        /// </summary>
        private void AttachGroupBarEvents()
        {
            // As with the container events, the group bar handler is added only when the flag says
            // none is attached.
            if (this.groupBarEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.groupBar1.GroupBarItemSelected += this.groupBar1_GroupBarItemSelected;
                this.groupBarEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// The detach group bar events.
        /// </summary>
        private void DetachGroupBarEvents()
        {
            if (this.groupBarEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                // Called from Dispose. Resetting the flag keeps a repeated call from removing the
                // handler a second time.
                this.groupBar1.GroupBarItemSelected -= this.groupBar1_GroupBarItemSelected;
                this.groupBarEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// The fill catalog control.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <exception cref="System.Exception">
        /// Internal Error - 'FillCatalogControl'
        /// </exception>
        private void FillCatalogControl(FilterTypes filter)
        {
            // Rebuilds every list view for the given filter. It picks one category list, and for
            // each category fills a new list view with the user catalog device types that fall
            // into that category.
            IList<string> categoryList;
            var previousNames = new List<string>();
            var touchedLastTypes = new bool[5];
            var nr = 0;

            for (var i = 0; i < 5; i++)
            {
                touchedLastTypes[i] = false;
            }

            // GROUP maps to groupList. A filter value outside the four handled ones throws, which
            // is the only error path of this method.
            switch (filter)
            {
                case FilterTypes.VENDOR:
                    categoryList = this.vendorList;
                    break;

                case FilterTypes.PROTOCOL:
                    categoryList = this.protocolList;
                    break;

                case FilterTypes.GROUP:
                    categoryList = this.groupList;
                    break;

                case FilterTypes.TYPE:
                    categoryList = this.typeList;
                    break;

                default:
                    throw new Exception("Internal Error - 'FillCatalogControl'");
            }

            // Group bar mode: each category becomes a GroupBarItem whose Client is its list view.
            // The whole set replaces the previous pages between BeginInit and EndInit.
            if (this.showGroupBars)
            {
                this.groupBar1.BeginInit();

                // Handlers of the old list views are detached and the old views and pages are
                // disposed before the page collection is cleared.
                this.DisposeAllCreatedUIElements();

                this.groupBar1.GroupBarItems.Clear();
                this.groupBar1.TextAlign = TextAlignment.Left;

                // New pages are collected first and added in one AddRange call after all their
                // list views are filled.
                var itemsList = new ArrayList(categoryList.Count);

                foreach (var category in categoryList)
                {
                    var item = new GroupBarItem();
                    // The category text passes through DoubleAmpersand so that a name containing &
                    // appears as written in the page header.
                    item.Text = DoubleAmpersand(category);
                    itemsList.Add(item);

                    // CreateListView also registers the view in currentInitializedListViews and
                    // hooks its handlers. BeginUpdate holds back repainting until the view is
                    // filled.
                    var listView = this.CreateListView(filter);
                    listView.BeginUpdate();

                    // Every device type in the catalog is tested against the current category, so
                    // the work grows with categories times device types. Only entries marked as
                    // user catalog objects are listed.
                    foreach (IDtmProxy dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
                    {
                        var projectNode = (IProjectNode)dtmProxy;

                        if (dtmProxy.IsUserCatalogObject)
                        {
                            if (filter == FilterTypes.VENDOR)
                            {
                                // The vendor match is an exact, case-sensitive string comparison
                                // with the category name.
                                if (projectNode.Vendor == category)
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }
                            }
                            else if (filter == FilterTypes.PROTOCOL)
                            {
                                // listbuscat remembers which bus category values have already been
                                // handled for this device type. A node that lists the same value
                                // twice therefore gets at most one row per value.
                                var listbuscat = new List<string>(projectNode.BusCategories.Count);

                                foreach (IBusCategory busCategory in projectNode.BusCategories)
                                {
                                    if (!listbuscat.Contains(busCategory.BusCategoryValue.ToString()))
                                    {
                                        // Bus category names are compared ignoring case. A match
                                        // adds a row built by the three-argument
                                        // CreateListViewItem.
                                        if (String.Compare(busCategory.BusCategoryName, category, true) == 0)
                                        {
                                            // For an empty category name, a device type is listed
                                            // only once, even if several of its bus categories
                                            // have an empty name. DeviceTypeId in previousNames
                                            // tracks this, and previousNames lives for the whole
                                            // call.
                                            if (category == string.Empty && !previousNames.Contains(dtmProxy.DeviceTypeId))
                                            {
                                                var newListViewItem = this.CreateListViewItem(projectNode, filter, busCategory);
                                                listView.Items.Add(newListViewItem);
                                                previousNames.Add(dtmProxy.DeviceTypeId);
                                            }

                                            // A non-empty name adds one row for every distinct bus
                                            // category value that matches.
                                            if (category != string.Empty)
                                            {
                                                var newListViewItem = this.CreateListViewItem(projectNode, filter, busCategory);
                                                listView.Items.Add(newListViewItem);
                                            }
                                        }

                                        // The value is recorded whether or not the name matched,
                                        // so later bus categories with the same value on this node
                                        // are skipped.
                                        listbuscat.Add(busCategory.BusCategoryValue.ToString());
                                    }
                                }
                            }
                            else if (filter == FilterTypes.TYPE)
                            {
                                // The TYPE categories are the three localized names added by
                                // BuildFilterList. A device type goes under the category equal to
                                // the localized name of its DtmType; any other DtmType appears
                                // under none of them.
                                if ((dtmProxy.DtmType == DtmType.ComDtm) && (category == this.resourceManager.GetString("ComDtm")))
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }

                                if ((dtmProxy.DtmType == DtmType.Gateway) && (category == this.resourceManager.GetString("GatewayDtm")))
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }

                                if ((dtmProxy.DtmType == DtmType.Device) && (category == this.resourceManager.GetString("DeviceDtm")))
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }
                            }
                        }
                    }

                    nr++;
                    // Setting the page's Client to the filled view links them. GetSelectedNode and
                    // groupBar1_GroupBarItemSelected later read the view back from there.
                    item.Client = listView;
                    // Columns are sized to their content once all rows are in, before EndUpdate
                    // repaints the view.
                    listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

                    listView.EndUpdate();
                }

                // The ArrayList is turned into a typed array for AddRange, and the bar gets a
                // minimum height of 100 pixels.
                this.groupBar1.GroupBarItems.AddRange((GroupBarItem[])itemsList.ToArray(typeof(GroupBarItem)));
                this.groupBar1.MinimumSize = new Size(0, 100);

                this.groupBar1.EndInit();
            }
            else
            {
                // List mode: categories go into comboBoxList in the same order as their views
                // enter currentInitializedListViews. The dictionary is cleared here so keys start
                // again at 0 and match the combo indexes.
                this.comboBoxList.Items.Clear();

                this.DisposeAllCreatedUIElements();
                this.currentInitializedListViews.Clear();

                foreach (string category in categoryList)
                {
                    this.comboBoxList.Items.Add(category);
                    // The view is not added to the control here. comboBoxList_SelectedIndexChanged
                    // docks and shows it when its category is picked.
                    var listView = this.CreateListView(filter);
                    listView.BeginUpdate();

                    // The matching rules below are the same as in the group bar branch: vendor by
                    // exact name, protocol by bus category name ignoring case, type by localized
                    // DtmType name.
                    foreach (IDtmProxy dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
                    {
                        var projectNode = (IProjectNode)dtmProxy;

                        if (dtmProxy.IsUserCatalogObject)
                        {
                            if (filter == FilterTypes.VENDOR)
                            {
                                if (projectNode.Vendor == category)
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }
                            }
                            else if (filter == FilterTypes.PROTOCOL)
                            {
                                var listbuscat = new List<string>(projectNode.BusCategories.Count);

                                foreach (IBusCategory busCategory in projectNode.BusCategories)
                                {
                                    if (!listbuscat.Contains(busCategory.BusCategoryValue.ToString()))
                                    {
                                        if (String.Compare(busCategory.BusCategoryName, category, true) == 0)
                                        {
                                            if (category == string.Empty && !previousNames.Contains(dtmProxy.DeviceTypeId))
                                            {
                                                var newListViewItem = this.CreateListViewItem(projectNode, filter, busCategory);
                                                listView.Items.Add(newListViewItem);
                                                previousNames.Add(dtmProxy.DeviceTypeId);
                                            }

                                            if (category != string.Empty)
                                            {
                                                var newListViewItem = this.CreateListViewItem(projectNode, filter, busCategory);
                                                listView.Items.Add(newListViewItem);
                                            }
                                        }

                                        listbuscat.Add(busCategory.BusCategoryValue.ToString());
                                    }
                                }
                            }
                            else if (filter == FilterTypes.TYPE)
                            {
                                // The same three localized type checks as in the group bar branch.
                                // Each check compares against a fresh resource lookup for that
                                // type name.
                                if ((dtmProxy.DtmType == DtmType.ComDtm) && (category == this.resourceManager.GetString("ComDtm")))
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }

                                if ((dtmProxy.DtmType == DtmType.Gateway) && (category == this.resourceManager.GetString("GatewayDtm")))
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }

                                if ((dtmProxy.DtmType == DtmType.Device) && (category == this.resourceManager.GetString("DeviceDtm")))
                                {
                                    var newListViewItem = this.CreateListViewItem(projectNode, filter);
                                    listView.Items.Add(newListViewItem);
                                }
                            }
                        }
                    }

                    nr++;
                    // Only the views are built here. UpdateCatalog or
                    // comboBoxFilter_SelectedIndexChanged then selects index 0 to show the first
                    // one.
                    listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

                    listView.EndUpdate();
                }
            }
        }

        /// <summary>
        /// The double ampersand.
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <returns>
        /// The ampersand.
        /// </returns>
        private string DoubleAmpersand(string text)
        {
            // Doubles every ampersand, the Windows Forms escape for a literal & in control text.
            // For example "A&B" becomes "A&&B"; text without & is returned unchanged.
            string result;
            if (text.Contains("&"))
            {
                result = text.Replace("&", "&&");
            }
            else
            {
                result = text;
            }

            return result;
        }

        /// <summary>
        /// Creates a new list view item based on the indicated dtm node.
        /// </summary>
        /// <param name="dtmNode">
        /// The dtm node.
        /// </param>
        /// <param name="filterType">
        /// Type of the filter.
        /// </param>
        /// <returns>
        /// New list view item.
        /// </returns>
        private ListViewItem CreateListViewItem(IProjectNode dtmNode, FilterTypes filterType)
        {
            // Builds one row: the name is the main text, the sub-items follow in the column order
            // CreateListView uses for the same filter, and Tag holds the node itself.
            ListViewItem item;

            item = new ListViewItem { Text = dtmNode.Name };

            // Each icon is appended to the shared smallIconList, and the row points at that last
            // index. With three images already present, a new icon lands at index 3. Rows without
            // an icon use index 0, the unknown icon set up by the designer.
            if (dtmNode.Icon != null)
            {
                this.smallIconList.Images.Add(dtmNode.Icon);
                item.ImageIndex = this.smallIconList.Images.Count - 1;
            }
            else
            {
                item.ImageIndex = 0;
            }

            var vendor = new ListViewItem.ListViewSubItem(item, dtmNode.Vendor);

            // All bus category names are joined with a comma and a space. Categories A and B give
            // "A, B", and a node with no categories gives an empty string.
            var busCatNames = string.Empty;
            var first = true;

            foreach (IBusCategory busCategory in dtmNode.BusCategories)
            {
                if (first)
                {
                    busCatNames += busCategory.BusCategoryName;
                    first = false;
                }
                else
                {
                    busCatNames += ", ";
                    busCatNames += busCategory.BusCategoryName;
                }
            }

            var protocol = new ListViewItem.ListViewSubItem(item, busCatNames);
            // The type text comes from GetDtmTypeString, so it uses the same localized strings as
            // the TYPE category names.
            var type = new ListViewItem.ListViewSubItem(item, this.GetDtmTypeString(dtmNode));
            var version = new ListViewItem.ListViewSubItem(item, dtmNode.Version);
            var date = new ListViewItem.ListViewSubItem(item, dtmNode.Date);

            // The column named by the filter is left out, since the category already states it:
            // vendor for VENDOR, protocol for PROTOCOL, type for TYPE. Any other filter, including
            // GROUP, gets all five sub-items.
            switch (filterType)
            {
                case FilterTypes.VENDOR:
                    item.SubItems.Add(protocol);
                    item.SubItems.Add(type);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
                case FilterTypes.PROTOCOL:
                    item.SubItems.Add(vendor);
                    item.SubItems.Add(type);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
                case FilterTypes.TYPE:
                    item.SubItems.Add(vendor);
                    item.SubItems.Add(protocol);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
                default:
                    item.SubItems.Add(vendor);
                    item.SubItems.Add(protocol);
                    item.SubItems.Add(type);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
            }

            // Tag holds the node as IDtmProxy, or null if the node is not one. GetSelectedNode and
            // the drag handler read it back as IProjectNode.
            item.Tag = dtmNode as IDtmProxy;

            return item;
        }

        /// <summary>
        /// Creates a new list view item based on the indicated dtm node. A bus category
        /// must be given additionally.
        /// </summary>
        /// <param name="dtmNode">
        /// The dtm node.
        /// </param>
        /// <param name="filterType">
        /// Type of the filter.
        /// </param>
        /// <param name="busCategory">
        /// The bus category.
        /// </param>
        /// <returns>
        /// A new list view item.
        /// </returns>
        private ListViewItem CreateListViewItem(IProjectNode dtmNode, FilterTypes filterType, IBusCategory busCategory)
        {
            // Differs from the two-argument overload only in one way: the protocol text comes from
            // the single given bus category instead of joining all of the node's category names.
            ListViewItem item;

            item = new ListViewItem { Text = dtmNode.Name };

            if (dtmNode.Icon != null)
            {
                this.smallIconList.Images.Add(dtmNode.Icon);
                item.ImageIndex = this.smallIconList.Images.Count - 1;
            }
            else
            {
                item.ImageIndex = 0;
            }

            var vendor = new ListViewItem.ListViewSubItem(item, dtmNode.Vendor);
            var protocol = new ListViewItem.ListViewSubItem(item, busCategory.BusCategoryName);
            var type = new ListViewItem.ListViewSubItem(item, this.GetDtmTypeString(dtmNode));
            var version = new ListViewItem.ListViewSubItem(item, dtmNode.Version);
            var date = new ListViewItem.ListViewSubItem(item, dtmNode.Date);

            switch (filterType)
            {
                case FilterTypes.VENDOR:
                    item.SubItems.Add(protocol);
                    item.SubItems.Add(type);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
                case FilterTypes.PROTOCOL:
                    item.SubItems.Add(vendor);
                    item.SubItems.Add(type);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
                case FilterTypes.TYPE:
                    item.SubItems.Add(vendor);
                    item.SubItems.Add(protocol);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
                default:
                    item.SubItems.Add(vendor);
                    item.SubItems.Add(protocol);
                    item.SubItems.Add(type);
                    item.SubItems.Add(version);
                    item.SubItems.Add(date);
                    break;
            }

            item.Tag = dtmNode as IDtmProxy;

            return item;
        }

        /// <summary>
        /// Creates a list view.
        /// </summary>
        /// <param name="filterType">
        /// Type of the filter.
        /// </param>
        /// <returns>
        /// The list view.
        /// </returns>
        private ListView CreateListView(FilterTypes filterType)
        {
            // Each view is a details view with single, full-row selection that keeps its highlight
            // when focus leaves. All views share smallIconList, so the ImageIndex values set by
            // CreateListViewItem resolve.
            var listView = new ListView();
            listView.Name = "listView";
            listView.HideSelection = false;
            listView.FullRowSelect = true;
            listView.MultiSelect = false;
            listView.SmallImageList = this.smallIconList;
            listView.View = View.Details;
            // Hooking the handlers also registers the view in currentInitializedListViews under
            // the next free key.
            this.AttachListViewEvents(listView);
            // Sorting stays None, so row order changes only through the ListViewItemSorter set in
            // listView_ColumnClick.
            listView.Sorting = SortOrder.None;

            // Header texts are looked up in the resources by these names.
            var header_1 = this.CreateHeader("Device");
            var header_2 = this.CreateHeader("Vendor");
            var header_3 = this.CreateHeader("Protocol");
            var header_4 = this.CreateHeader("DtmType");
            var header_5 = this.CreateHeader("Version");
            var header_6 = this.CreateHeader("Date");

            // Columns must match the sub-item order in CreateListViewItem. The column named by the
            // filter is dropped, and any other filter shows all six.
            switch (filterType)
            {
                case FilterTypes.VENDOR:
                    listView.Columns.Add(header_1);
                    listView.Columns.Add(header_3);
                    listView.Columns.Add(header_4);
                    listView.Columns.Add(header_5);
                    listView.Columns.Add(header_6);
                    break;
                case FilterTypes.PROTOCOL:
                    listView.Columns.Add(header_1);
                    listView.Columns.Add(header_2);
                    listView.Columns.Add(header_4);
                    listView.Columns.Add(header_5);
                    listView.Columns.Add(header_6);
                    break;
                case FilterTypes.TYPE:
                    listView.Columns.Add(header_1);
                    listView.Columns.Add(header_2);
                    listView.Columns.Add(header_3);
                    listView.Columns.Add(header_5);
                    listView.Columns.Add(header_6);
                    break;
                default:
                    listView.Columns.Add(header_1);
                    listView.Columns.Add(header_2);
                    listView.Columns.Add(header_3);
                    listView.Columns.Add(header_4);
                    listView.Columns.Add(header_5);
                    listView.Columns.Add(header_6);
                    break;
            }

            // Standard activation means items are activated by double click, which is also handled
            // here through MouseDoubleClick.
            listView.Activation = ItemActivation.Standard;

            return listView;
        }

        /// <summary>
        /// Clears the lists.
        /// </summary>
        private void ClearLists()
        {
            // Called just before BuildFilterList, so each catalog update starts from empty
            // category lists.
            this.vendorList.Clear();
            this.typeList.Clear();
            this.groupList.Clear();
            this.protocolList.Clear();
        }

        /// <summary>
        /// Creates a header based on the indicated name.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The header.
        /// </returns>
        private ColumnHeader CreateHeader(string name)
        {
            // A width of -1 is the Windows Forms setting that sizes a column to its widest item.
            return new ColumnHeader { Text = this.resourceManager.GetString(name), Width = -1 };
        }

        /// <summary>
        /// Builds the list of possible filter values.
        /// </summary>
        private void BuildFilterList()
        {
            // The type categories are the three localized DTM type names in this fixed order.
            // FillCatalogControl and GetDtmTypeString use the same resource keys, so the strings
            // match.
            this.typeList.Add(this.resourceManager.GetString("ComDtm"));
            this.typeList.Add(this.resourceManager.GetString("GatewayDtm"));
            this.typeList.Add(this.resourceManager.GetString("DeviceDtm"));

            foreach (IDtmProxy dtmProxy in this.syritiaFdtContainer.DtmCatalog.DtmTypes)
            {
                var dtmNode = (IProjectNode)dtmProxy;

                // Only user catalog entries contribute vendors and protocols, which are the same
                // entries FillCatalogControl lists.
                if (dtmProxy.IsUserCatalogObject)
                {
                    // Duplicates are checked ignoring case, so the first spelling seen is the one
                    // kept.
                    if (!ListEntryAlreadyExists(this.vendorList, dtmNode.Vendor))
                    {
                        this.vendorList.Add(dtmNode.Vendor);
                    }

                    foreach (IBusCategory busCategory in dtmNode.BusCategories)
                    {
                        if (!ListEntryAlreadyExists(this.protocolList, busCategory.BusCategoryName))
                        {
                            this.protocolList.Add(busCategory.BusCategoryName);
                        }
                    }
                }
            }

            // Vendor and protocol categories are sorted with the default string comparer, while
            // the type list keeps its fixed order.
            this.vendorList.Sort();
            this.protocolList.Sort();
        }

        /// <summary>
        /// Checks if the list already contains the indicated list entry.
        /// </summary>
        /// <param name="list">
        /// The list.
        /// </param>
        /// <param name="listEntry">
        /// The list entry.
        /// </param>
        /// <returns>
        /// True if the list already contains the entry.
        /// </returns>
        private static bool ListEntryAlreadyExists(IList<string> list, string listEntry)
        {
            string listEntryLower;
            var ret = false;

            // Compares lower-cased copies, so "abc" and "ABC" count as the same entry. The scan
            // stops at the first hit, and an empty list returns false.
            listEntryLower = listEntry.ToLower();

            foreach (var s in list)
            {
                if (s.ToLower() == listEntryLower)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a string to indicate the type of the dtm node.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <returns>
        /// The dtm type string.
        /// </returns>
        private string GetDtmTypeString(IProjectNode node)
        {
            // Returns an empty string for a null node, for a node that is not IDtmProxy, and for
            // any DtmType other than the three named ones.
            var result = string.Empty;

            if (node != null)
            {
                if (node is IDtmProxy)
                {
                    switch (((IDtmProxy)node).DtmType)
                    {
                        case DtmType.ComDtm: result = this.resourceManager.GetString("ComDtm");
                            break;
                        case DtmType.Gateway: result = this.resourceManager.GetString("GatewayDtm");
                            break;
                        case DtmType.Device: result = this.resourceManager.GetString("DeviceDtm");
                            break;
                        default: result = string.Empty;
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        /// <returns>
        /// The selected node.
        /// </returns>
        private IProjectNode GetSelectedNode()
        {
            // The node comes from the focused row of the visible list view, not from the selection
            // collection. Null is returned when there is no such row.
            if (this.showGroupBars)
            {
                // In group bar mode the visible view is the Client of the selected page.
                if ((this.groupBar1 != null) && (this.groupBar1.GroupBarItems[this.groupBar1.SelectedItem] != null) &&
                    (this.groupBar1.GroupBarItems[this.groupBar1.SelectedItem].Client) != null)
                {
                    var listView = this.groupBar1.GroupBarItems[this.groupBar1.SelectedItem].Client as ListView;

                    if ((listView != null) && (listView.FocusedItem != null))
                    {
                        return listView.FocusedItem.Tag as IProjectNode;
                    }
                }
            }
            else
            {
                // In list mode the view is looked up by the combo box index, which matches the
                // dictionary key assigned in FillCatalogControl.
                if ((this.currentInitializedListViews != null) &&
                    (this.currentInitializedListViews[this.comboBoxList.SelectedIndex] != null))
                {
                    var listView = this.currentInitializedListViews[this.comboBoxList.SelectedIndex];

                    if ((listView != null) && (listView.FocusedItem != null))
                    {
                        return listView.FocusedItem.Tag as IProjectNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The update catalog.
        /// </summary>
        private void UpdateCatalog()
        {
            // Container events may arrive on another thread. Invoke runs the whole update on the
            // UI thread and waits for it, and the early return keeps the rest of this call from
            // running a second time.
            if (this.InvokeRequired)
            {
                var call = new UpdateCatalogCallBack(this.UpdateCatalog);

                this.Invoke(call);
                return;
            }
            else
            {
                this.SuspendLayout();
                // Category lists are rebuilt before any view is filled, because FillCatalogControl
                // reads them.
                this.ClearLists();
                this.BuildFilterList();

                // Setting a different index raises comboBoxFilter_SelectedIndexChanged, which
                // fills the views for the filter at index 0. If the index is already 0, no event
                // fires, so the views are filled here for VENDOR directly. A fresh combo box has
                // index -1, so the first update goes through the event.
                if (this.comboBoxFilter.SelectedIndex != 0)
                {
                    this.comboBoxFilter.SelectedIndex = 0;
                }
                else
                {
                    this.FillCatalogControl(FilterTypes.VENDOR);
                }

                // Both modes end with the first category selected.
                if (this.showGroupBars)
                {
                    this.groupBar1.SelectedItem = 0;
                }
                else
                {
                    if (this.comboBoxList.Items.Count > 0)
                    {
                        // Selecting index 0 raises comboBoxList_SelectedIndexChanged, which docks
                        // and shows the first view. The list was cleared during the fill, so the
                        // index really changes. An empty category list leaves nothing selected.
                        this.comboBoxList.SelectedIndex = 0;
                    }
                }

                this.ResumeLayout(true);
            }

            // Reached only on the UI thread. From now on ProjectCreating and ProjectLoading no
            // longer reload, while CatalogChanged still does.
            this.catalogLoaded = true;

            this.comboBoxFilter.Enabled = true;
            this.comboBoxList.Enabled = true;
        }

        /// <summary>
        /// The attach list view events.
        /// </summary>
        /// <param name="listView">
        /// The list view.
        /// </param>
        private void AttachListViewEvents(ListView listView)
        {
            // A view already in the dictionary is skipped, so its handlers are never added twice.
            // A new view gets the next key, equal to the current count: 0, 1, 2 and so on.
            if (!this.currentInitializedListViews.ContainsValue(listView))
            {
                listView.SelectedIndexChanged += this.listView_SelectedIndexChanged;
                listView.ColumnClick += this.listView_ColumnClick;
                listView.ItemDrag += this.listView_ItemDrag;
                listView.MouseDoubleClick += this.listView_MouseDoubleClick;
                listView.KeyDown += this.listView_KeyDown;
                this.currentInitializedListViews.Add(this.currentInitializedListViews.Count, listView);
            }
        }

        /// <summary>
        /// The detach all list view events.
        /// </summary>
        private void DetachAllListViewEvents()
        {
            // Only removes the five handlers. The views stay in the dictionary, and only list mode
            // clears it afterwards.
            foreach (var listView in this.currentInitializedListViews.Values)
            {
                listView.SelectedIndexChanged -= this.listView_SelectedIndexChanged;
                listView.ColumnClick -= this.listView_ColumnClick;
                listView.ItemDrag -= this.listView_ItemDrag;
                listView.MouseDoubleClick -= this.listView_MouseDoubleClick;
                listView.KeyDown -= this.listView_KeyDown;
            }
        }

        /// <summary>
        /// The syritia fdt container_ catalog changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="Syritia.Fdt.Container.CatalogChangedEventArgs"/> instance containing the event data.
        /// </param>
        private void syritiaFdtContainer_CatalogChanged(object sender, CatalogChangedEventArgs e)
        {
            // A catalog change reloads when a project exists or the catalog was loaded before.
            // Before either, the change is ignored.
            if ((this.syritiaFdtContainer.Project != null) || this.catalogLoaded)
            {
                this.UpdateCatalog();
            }
        }

        /// <summary>
        /// The syritia fdt container_ project creating.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="Syritia.Fdt.Container.ProjectCreatingEventArgs"/> instance containing the event data.
        /// </param>
        private void syritiaFdtContainer_ProjectCreating(object sender, ProjectCreatingEventArgs e)
        {
            // Project creation triggers the first load only. Once catalogLoaded is set, it does
            // nothing.
            if (!this.catalogLoaded)
            {
                this.UpdateCatalog();
            }
        }

        /// <summary>
        /// The syritia fdt container_ project loading.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="Syritia.Fdt.Container.ProjectLoadingEventArgs"/> instance containing the event data.
        /// </param>
        private void syritiaFdtContainer_ProjectLoading(object sender, ProjectLoadingEventArgs e)
        {
            // Same rule as for project creation: only the first load is triggered here.
            if (!this.catalogLoaded)
            {
                this.UpdateCatalog();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxFilter control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void comboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When raised from another thread, the handler re-invokes itself on the UI thread with
            // the same sender and arguments.
            if (this.InvokeRequired)
            {
                var call = new SelectedIndexChangedCallback(this.comboBoxFilter_SelectedIndexChanged);
                this.Invoke(call, new[] { sender, e });
            }
            else
            {
                // The filter is the combo box index cast to FilterTypes, so the order of the
                // designer items must follow the enum values.
                var filter = (FilterTypes)this.comboBoxFilter.SelectedIndex;

                // After the rebuild, the first category and its first row are selected, so the
                // user sees a populated view at once.
                this.FillCatalogControl(filter);

                if (this.showGroupBars)
                {
                    if (this.groupBar1.GroupBarItems.Count != 0)
                    {
                        // In group bar mode the first page is selected and its Client view is read
                        // directly from page 0.
                        this.groupBar1.SelectedItem = 0;
                        var listView = this.groupBar1.GroupBarItems[0].Client as ListView;

                        if ((listView != null) && (listView.Items.Count > 0))
                        {
                            listView.Items[0].Selected = true;
                        }
                    }
                }
                else
                {
                    if (this.comboBoxList.Items.Count != 0)
                    {
                        this.comboBoxList.SelectedIndex = 0;
                        // Key 0 is the first view, because list mode clears the dictionary before
                        // refilling it.
                        var listView = this.currentInitializedListViews[0];

                        if ((listView != null) && (listView.Items.Count > 0))
                        {
                            listView.Items[0].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxList control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void comboBoxList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the view for the picked category. It is docked to fill and moved to child
            // index 0, the front of the z-order, so its Fill dock takes the space left by the
            // docked panels.
            this.SuspendLayout();

            var listView = this.currentInitializedListViews[this.comboBoxList.SelectedIndex];

            listView.Dock = DockStyle.Fill;
            listView.Visible = true;

            this.Controls.Add(listView);
            this.Controls.SetChildIndex(listView, 0);

            this.ResumeLayout();

            // Sort state is reset to None for each column of this view, one entry per header.
            this.listViewColumnSortOrder.Clear();

            if ((listView.Items.Count > 0) && (listView.Items[0] != null))
            {
                listView.Items[0].Selected = true;
            }

            foreach (ColumnHeader header in listView.Columns)
            {
                this.listViewColumnSortOrder.Add(SortOrder.None);
            }

            // The current row order is copied into unsortedListViewItems, so listView_ColumnClick
            // can restore it when sorting returns to None.
            this.unsortedListViewItems = new ListViewItem[listView.Items.Count];
            listView.Items.CopyTo(this.unsortedListViewItems, 0);
        }

        /// <summary>
        /// Handles the GroupBarItemSelected event of the groupBar1 control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void groupBar1_GroupBarItemSelected(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                var call = new GroupBarItemSelectedCallback(this.groupBar1_GroupBarItemSelected);

                this.Invoke(call, new[] { sender, e });
            }
            else
            {
                // Performs the same sort-state reset and row snapshot as
                // comboBoxList_SelectedIndexChanged, for the view hosted by the selected page.
                this.listViewColumnSortOrder.Clear();

                var listView = this.groupBar1.GroupBarItems[this.groupBar1.SelectedItem].Client as ListView;

                if ((listView.Items.Count > 0) && (listView.Items[0] != null))
                {
                    listView.Items[0].Selected = true;
                }

                foreach (ColumnHeader header in listView.Columns)
                {
                    this.listViewColumnSortOrder.Add(SortOrder.None);
                }

                this.unsortedListViewItems = new ListViewItem[listView.Items.Count];
                listView.Items.CopyTo(this.unsortedListViewItems, 0);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the List View control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                var call = new SelectedIndexChangedCallback(this.listView_SelectedIndexChanged);

                this.Invoke(call, new[] { sender, e });
            }
            else
            {
                // Only a focused row that carries a project node raises
                // SelectedCatalogItemChanged.
                var node = this.GetSelectedNode();

                if (node != null)
                {
                    this.OnSelectedCatalogItemChanged(new SelectionChangedEventArgs(node, true));
                }
            }
        }

        /// <summary>
        /// Handles the ColumnClick event of the List View control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.Windows.Forms.ColumnClickEventArgs"/> instance containing the event data.
        /// </param>
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (this.InvokeRequired)
            {
                var call = new ColumnClickCallback(this.listView_ColumnClick);

                this.Invoke(call, new[] { sender, e });
            }
            else
            {
                // The sort state of the clicked column decides the next step: None goes to
                // Ascending, Ascending to Descending, and Descending back to None.
                var listView = sender as ListView;

                // Determine whether the column is the same as the last column clicked.
                var sortOrder = this.listViewColumnSortOrder[e.Column];

                // Set the sort order to none.
                for (var i = 0; i < this.listViewColumnSortOrder.Count; i++)
                {
                    // All columns are reset first, so clicking a different column always starts at
                    // Ascending. For example, after two clicks on column 2 (now Descending), a
                    // click on column 1 gives column 1 Ascending and column 2 None.
                    this.listViewColumnSortOrder[i] = SortOrder.None;
                }

                switch (sortOrder)
                {
                    case SortOrder.None: sortOrder = SortOrder.Ascending;
                        break;
                    case SortOrder.Ascending: sortOrder = SortOrder.Descending;
                        break;
                    case SortOrder.Descending: sortOrder = SortOrder.None;
                        break;
                    default: sortOrder = SortOrder.Ascending;
                        break;
                }

                this.listViewColumnSortOrder[e.Column] = sortOrder;

                if (sortOrder != SortOrder.None)
                {
                    // Ascending and descending order come from a ListViewItemComparer on the
                    // clicked column index.
                    listView.ListViewItemSorter = new ListViewItemComparer(e.Column, sortOrder);

                    listView.Sort();
                }
                else
                {
                    // For None the rows are replaced by the snapshot taken when the view was
                    // selected, which restores their original order. The comparer is set with None
                    // before the rows are added back.
                    listView.Items.Clear();
                    listView.ListViewItemSorter = new ListViewItemComparer(e.Column, sortOrder);

                    listView.Items.AddRange(this.unsortedListViewItems);
                }
            }
        }

        /// <summary>
        /// Handles the item drag event of the List View control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.Windows.Forms.ItemDragEventArgs"/> instance containing the event data.
        /// </param>
        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (this.InvokeRequired)
            {
                var call = new ItemDragCallback(this.listView_ItemDrag);

                this.Invoke(call, new[] { sender, e });
            }
            else
            {
                // Dragging a row starts a copy drag. It carries FdtTreeDragDropItemArgs holding
                // this control and the row's node, read from Tag.
                var listViewItem = e.Item as ListViewItem;

                if (listViewItem != null)
                {
                    var networkNode = listViewItem.Tag as IProjectNode;
                    var args = new FdtTreeDragDropItemArgs(this, networkNode, null);
                    this.DoDragDrop(args, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the listView control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.
        /// </param>
        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts like a double click: the focused row's node goes to OnItemActivated,
            // which checks the Project.Edit right.
            if (e.KeyCode == Keys.Enter)
            {
                var node = this.GetSelectedNode();

                if (node != null)
                {
                    this.OnItemActivated(new SelectionChangedEventArgs(node, true));
                }
            }
        }

        /// <summary>
        /// Handles the listview mouse double click event.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.
        /// </param>
        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Activation uses the focused row found by GetSelectedNode, not the row under the
            // mouse pointer.
            var networkNode = this.GetSelectedNode();

            if (networkNode != null)
            {
                this.OnItemActivated(new SelectionChangedEventArgs(networkNode, true));
            }
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components owns smallIconList, so disposing it also releases the icons that
            // CreateListViewItem added.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);

            // The container and group bar handlers are unhooked, so the container no longer holds
            // delegates that point at this control.
            this.DetachFdtContainerEvents();
            this.DetachGroupBarEvents();
        }

        /// <summary>
        /// Initializes the designer components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(DtmCatalogCtrl));
            this.panelTop = new Panel();
            this.comboBoxFilter = new ComboBox();
            this.labelFilter = new Label();
            this.panelTop2 = new Panel();
            this.comboBoxList = new ComboBox();
            this.labelList = new Label();
            this.splitter1 = new Splitter();
            this.groupBar1 = new GroupBar();
            this.smallIconList = new ImageList(this.components);
            this.panelTop.SuspendLayout();
            this.panelTop2.SuspendLayout();
            ((ISupportInitialize)this.groupBar1).BeginInit();
            this.SuspendLayout();

            // panelTop
            this.panelTop.Controls.Add(this.comboBoxFilter);
            this.panelTop.Controls.Add(this.labelFilter);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";

            // comboBoxFilter
            resources.ApplyResources(this.comboBoxFilter, "comboBoxFilter");
            this.comboBoxFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxFilter.Items.AddRange(new object[]
            {
                resources.GetString("comboBoxFilter.Items"),
                resources.GetString("comboBoxFilter.Items1"),
                resources.GetString("comboBoxFilter.Items2")
            });
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.SelectedIndexChanged += this.comboBoxFilter_SelectedIndexChanged;

            // labelFilter
            resources.ApplyResources(this.labelFilter, "labelFilter");
            this.labelFilter.Name = "labelFilter";

            // panelTop2
            this.panelTop2.Controls.Add(this.comboBoxList);
            this.panelTop2.Controls.Add(this.labelList);
            resources.ApplyResources(this.panelTop2, "panelTop2");
            this.panelTop2.Name = "panelTop2";

            // comboBoxList
            resources.ApplyResources(this.comboBoxList, "comboBoxList");
            this.comboBoxList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxList.Name = "comboBoxList";
            this.comboBoxList.SelectedIndexChanged += this.comboBoxList_SelectedIndexChanged;

            // labelList
            resources.ApplyResources(this.labelList, "labelList");
            this.labelList.Name = "labelList";

            // splitter1
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;

            // groupBar1
            this.groupBar1.AllowDrop = true;
            this.groupBar1.AnimatedSelection = false;
            resources.ApplyResources(this.groupBar1, "groupBar1");
            this.groupBar1.Name = "groupBar1";
            this.groupBar1.PopupClientSize = new Size(0, 0);
            this.groupBar1.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2003;

            // smallIconList
            this.smallIconList.ImageStream = (ImageListStreamer)resources.GetObject("smallIconList.ImageStream");
            this.smallIconList.TransparentColor = Color.Transparent;
            this.smallIconList.Images.SetKeyName(0, "unknown.ico");

            // DtmCatalogCtrl
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBar1);
            this.Controls.Add(this.panelTop2);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.splitter1);
            this.Name = "DtmCatalogCtrl";
            this.panelTop.ResumeLayout(false);
            this.panelTop2.ResumeLayout(false);
            this.panelTop2.PerformLayout();
            ((ISupportInitialize)this.groupBar1).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
