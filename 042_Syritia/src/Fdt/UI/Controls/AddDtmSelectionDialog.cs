/*
 * Shows a modal dialog that lists the catalog DTMs a given project node may accept and returns the
 * one the user picks. The constructor fills a DTMListView from the container's catalog. Choosing
 * OK or activating a row stores that row's proxy, sets DialogResult to OK and closes the dialog.
 * On Load the window position, size and column sort are restored from the container's
 * configuration service. On closing they are written back under the same key, and only then is the
 * list view disposed.
 */
namespace Syritia.Fdt.UI.Controls {
    using System;
    using System.Windows.Forms;
    using Syritia.Components;
    using Xml = Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.ExceptionHandling;
    using System.Drawing;
    using Syritia.Components.ExceptionHandling;
    using Syritia.Fdt.UI.Properties;
    using Syritia.Internal.Fdt.UI;
    using Syritia.Components.UI.MessageBoxes;
    using Syritia.Fdt.Container.Helpers;

    public class AddDTMSelectionDialog : Form {
        private ISyritiaFdtContainer container;
        private IProjectNode parentNode;
        /// <summary>
        /// Stays null until CloseOnSuccess runs with a selected row; callers read it through
        /// SelectedDtm after the dialog returns OK.
        /// </summary>
        private IDtmProxy selectedDtm = null;
        private System.ComponentModel.IContainer components = null;
        private Panel pnDTMList;
        private Button btOk;
        private Button btCancel;
        private ImageList smallIconList;
        private DTMListView dtmListView;

        public IDtmProxy SelectedDtm {
            get { return selectedDtm; }
        }

        /// <summary>
        /// InitializeComponent must run first because InitializeDTMList fills dtmListView, which it
        /// creates. Both fields must be set before the fill, since it reads the container's catalog
        /// and asks parentNode about each entry.
        /// </summary>
        public AddDTMSelectionDialog(ISyritiaFdtContainer container, IProjectNode parentNode) {
            InitializeComponent();
            this.container = container;
            this.parentNode = parentNode;
            this.InitializeDTMList();
        }

        #region Button eventhandler
        private void btOk_Click(object sender, EventArgs e) {
            CloseOnSuccess();
        }
        #endregion

        #region DTM selection
        /// <summary>
        /// Does nothing when no row is selected, so the dialog stays open. MultiSelect is off, so
        /// index 0 is the only selected row. Its Tag holds the proxy set in DTMListView.AddDtm, and
        /// the as-cast gives null for a row whose Tag is not a proxy.
        /// </summary>
        private void CloseOnSuccess() {
            if (dtmListView.SelectedItems.Count != 0) {
                this.selectedDtm = dtmListView.SelectedItems[0].Tag as IDtmProxy;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// A catalog entry is listed only when it is a user catalog object and parentNode.CanAdd
        /// accepts it; the message CanAdd returns through errMsg is not shown. BeginAddDtms and
        /// EndAddDtms bracket the adds so the list is redrawn and its columns are sized once.
        /// </summary>
        private void InitializeDTMList() {
            // Fill list box.
            this.dtmListView.BeginAddDtms();
            if (container.DtmCatalog.DtmTypes.Count != 0) {
                foreach (IDtmProxy dtmProxy in container.DtmCatalog.DtmTypes) {
                    // Only user dtms are allowed to add.
                    if (dtmProxy.IsUserCatalogObject) {
                        string errMsg = string.Empty;
                        if (this.parentNode.CanAdd(dtmProxy, ref errMsg))
                            this.dtmListView.AddDtm(dtmProxy);
                    }
                }
            }
            this.dtmListView.EndAddDtms();
        }
        
        /// <summary>
        /// Keeps OK enabled exactly while a row is selected.
        /// </summary>
        private void dtmListView_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.dtmListView.SelectedItems.Count == 0) {
                this.btOk.Enabled = false;
                return;
            }
            this.btOk.Enabled = true;
        }

        private void dtmListView_ItemActivated(object sender, EventArgs e) {
            CloseOnSuccess();
        }
        #endregion

        #region Load and restore UI configuration
        /// <summary>
        /// Runs on Load, after the constructor has filled the list. Without a stored configuration
        /// only the size is set, to 780 by 420. With one, the saved top-left corner is tested
        /// against every screen's working area. If no screen contains it, as when a monitor was
        /// removed, the window falls back to 20,20 with the default size; otherwise the saved
        /// location and size are reused. The saved sort is reapplied in both cases, and any order
        /// text other than Descending sorts ascending.
        /// </summary>
        private void restoreWindowSettings() {
            ISyritiaConfigurationService service = (ISyritiaConfigurationService)this.container.Site.GetService(typeof(ISyritiaConfigurationService));
            AddDtmSelectionDlgConfiguration dlgConfiguration = (AddDtmSelectionDlgConfiguration)service.ReadConfiguration("AddDtmSelectionDlgSettings");
            if (dlgConfiguration != null) {
                // if another monitor removed or other resolution drop the configured location
                bool onScreen = false;
                foreach (Screen screen in Screen.AllScreens) {
                    if (screen.WorkingArea.Contains(dlgConfiguration.Location)) {
                        onScreen = true;
                        break;
                    }
                }
                if (!onScreen) {
                    this.Location = new Point(20, 20);
                    this.Size = new Size(780, 420);
                }
                else {
                    this.Location = dlgConfiguration.Location;
                    this.Size = dlgConfiguration.Size;
                }
                this.dtmListView.SortColumn(dlgConfiguration.SortedColumn, dlgConfiguration.SortOrder == "Descending" ? SortOrder.Descending : SortOrder.Ascending);
            }
            else {
                this.Size = new Size(780, 420);
            }
        }

        /// <summary>
        /// Saves location, size and the list's current sort under the same key that
        /// restoreWindowSettings reads; an order of None is stored as Ascending.
        /// </summary>
        private void storeWindowSettings() {
            AddDtmSelectionDlgConfiguration dlgCfg = new AddDtmSelectionDlgConfiguration();
            dlgCfg.Location = this.Location;
            dlgCfg.Size = this.Size;
            dlgCfg.SortedColumn = this.dtmListView.SortedColumn;
            dlgCfg.SortOrder = this.dtmListView.SortOrder == SortOrder.Descending ? "Descending" : "Ascending";

            ISyritiaConfigurationService service;
            service = (ISyritiaConfigurationService)this.container.Site.GetService(typeof(ISyritiaConfigurationService));
            SyritiaComponentConfiguration savedConfiguration = dlgCfg;
            service.WriteConfiguration("AddDtmSelectionDlgSettings", savedConfiguration);
        }

        /// <summary>
        /// Lets other code store the dialog's layout without closing it.
        /// </summary>
        internal void SaveUISettings() {
            this.storeWindowSettings();
        }
        #endregion

        #region Form events
        /// <summary>
        /// Settings are stored before the list view is disposed, because storeWindowSettings reads
        /// its sort state.
        /// </summary>
        private void AddDTMSelectionDialog_FormClosing(object sender, FormClosingEventArgs e) {
            this.storeWindowSettings();
            this.dtmListView.Dispose();
            GC.Collect();
        }

        private void AddDTMSelectionDialog_Load(object sender, EventArgs e) {
            this.restoreWindowSettings();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDTMSelectionDialog));
            this.pnDTMList = new Panel();
            this.dtmListView = new DTMListView();
            this.btOk = new Button();
            this.btCancel = new Button();
            this.smallIconList = new ImageList(this.components);
            this.pnDTMList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnDTMList
            // 
            resources.ApplyResources(this.pnDTMList, "pnDTMList");
            this.pnDTMList.Controls.Add(this.dtmListView);
            this.pnDTMList.Name = "pnDTMList";
            // 
            // dtmListView
            // 
            resources.ApplyResources(this.dtmListView, "dtmListView");
            this.dtmListView.MultiSelect = false;
            this.dtmListView.Name = "dtmListView";
            this.dtmListView.SortedColumn = 0;
            this.dtmListView.SortOrder = SortOrder.None;
            this.dtmListView.SelectedIndexChanged += new EventHandler(this.dtmListView_SelectedIndexChanged);
            this.dtmListView.ItemActivated += new EventHandler(this.dtmListView_ItemActivated);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // smallIconList
            // 
            this.smallIconList.ImageStream = (ImageListStreamer)resources.GetObject("smallIconList.ImageStream");
            this.smallIconList.TransparentColor = Color.Transparent;
            this.smallIconList.Images.SetKeyName(0, "unknown.ico");
            // 
            // AddDTMSelectionDialog
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.pnDTMList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDTMSelectionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.AddDTMSelectionDialog_FormClosing);
            this.Load += new EventHandler(this.AddDTMSelectionDialog_Load);
            this.pnDTMList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
