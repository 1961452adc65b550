namespace Syritia.Fdt.UI.Controls
{
    partial class DtmCatalogManagement2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ImageList smallIconList;
        private System.Windows.Forms.ListView listViewKnownDtms;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderVendor;
        private System.Windows.Forms.ColumnHeader columnHeaderProtocol;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderVersion;
        private System.Windows.Forms.ColumnHeader columnHeaderDate;
        private System.Windows.Forms.Label labelKnownDtms;
        private System.Windows.Forms.ListView listViewDtmCatalog;
        private System.Windows.Forms.ColumnHeader columnHeaderName2;
        private System.Windows.Forms.ColumnHeader columnHeaderVendor2;
        private System.Windows.Forms.ColumnHeader columnHeaderProtocol2;
        private System.Windows.Forms.ColumnHeader columnHeaderType2;
        private System.Windows.Forms.ColumnHeader columnHeaderVersion2;
        private System.Windows.Forms.ColumnHeader columnHeaderDate2;
        private System.Windows.Forms.Label labelDtmCatalog;
        private System.Windows.Forms.Panel panelRightBottom;
        private System.Windows.Forms.Button buttonAllFromCatalog;
        private System.Windows.Forms.Button buttonAllToCatlog;
        private System.Windows.Forms.Button buttonScanForDTMs;
        private System.Windows.Forms.Button buttonUpdateCatalog;
        private System.Windows.Forms.Button buttonToCatlog;
        private System.Windows.Forms.Button buttonFromCatalog;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DetachFdtContainerEvents();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtmCatalogManagement2));
            this.listViewKnownDtms = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVendor = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderProtocol = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
            this.labelKnownDtms = new System.Windows.Forms.Label();
            this.listViewDtmCatalog = new System.Windows.Forms.ListView();
            this.columnHeaderName2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVendor2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderProtocol2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDate2 = new System.Windows.Forms.ColumnHeader();
            this.labelDtmCatalog = new System.Windows.Forms.Label();
            this.smallIconList = new System.Windows.Forms.ImageList(this.components);
            this.panelRightBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonScanForDTMs = new System.Windows.Forms.Button();
            this.buttonUpdateCatalog = new System.Windows.Forms.Button();
            this.buttonAllFromCatalog = new System.Windows.Forms.Button();
            this.buttonAllToCatlog = new System.Windows.Forms.Button();
            this.buttonToCatlog = new System.Windows.Forms.Button();
            this.buttonFromCatalog = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelRightBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewKnownDtms
            // 
            this.listViewKnownDtms.AccessibleDescription = null;
            this.listViewKnownDtms.AccessibleName = null;
            resources.ApplyResources(this.listViewKnownDtms, "listViewKnownDtms");
            this.listViewKnownDtms.BackgroundImage = null;
            this.listViewKnownDtms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderVendor,
            this.columnHeaderProtocol,
            this.columnHeaderType,
            this.columnHeaderVersion,
            this.columnHeaderDate});
            this.listViewKnownDtms.Font = null;
            this.listViewKnownDtms.FullRowSelect = true;
            this.listViewKnownDtms.GridLines = true;
            this.listViewKnownDtms.HideSelection = false;
            this.listViewKnownDtms.Name = "listViewKnownDtms";
            this.listViewKnownDtms.UseCompatibleStateImageBehavior = false;
            this.listViewKnownDtms.View = System.Windows.Forms.View.Details;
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
            this.labelKnownDtms.AccessibleDescription = null;
            this.labelKnownDtms.AccessibleName = null;
            resources.ApplyResources(this.labelKnownDtms, "labelKnownDtms");
            this.labelKnownDtms.Font = null;
            this.labelKnownDtms.Name = "labelKnownDtms";
            // 
            // listViewDtmCatalog
            // 
            this.listViewDtmCatalog.AccessibleDescription = null;
            this.listViewDtmCatalog.AccessibleName = null;
            resources.ApplyResources(this.listViewDtmCatalog, "listViewDtmCatalog");
            this.listViewDtmCatalog.BackgroundImage = null;
            this.listViewDtmCatalog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName2,
            this.columnHeaderVendor2,
            this.columnHeaderProtocol2,
            this.columnHeaderType2,
            this.columnHeaderVersion2,
            this.columnHeaderDate2});
            this.listViewDtmCatalog.Font = null;
            this.listViewDtmCatalog.FullRowSelect = true;
            this.listViewDtmCatalog.GridLines = true;
            this.listViewDtmCatalog.HideSelection = false;
            this.listViewDtmCatalog.Name = "listViewDtmCatalog";
            this.listViewDtmCatalog.UseCompatibleStateImageBehavior = false;
            this.listViewDtmCatalog.View = System.Windows.Forms.View.Details;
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
            this.labelDtmCatalog.AccessibleDescription = null;
            this.labelDtmCatalog.AccessibleName = null;
            resources.ApplyResources(this.labelDtmCatalog, "labelDtmCatalog");
            this.labelDtmCatalog.Font = null;
            this.labelDtmCatalog.Name = "labelDtmCatalog";
            // 
            // smallIconList
            // 
            this.smallIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconList.ImageStream")));
            this.smallIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIconList.Images.SetKeyName(0, "unknown.ico");
            // 
            // panelRightBottom
            // 
            this.panelRightBottom.AccessibleDescription = null;
            this.panelRightBottom.AccessibleName = null;
            resources.ApplyResources(this.panelRightBottom, "panelRightBottom");
            this.panelRightBottom.BackgroundImage = null;
            this.panelRightBottom.Controls.Add(this.buttonCancel);
            this.panelRightBottom.Controls.Add(this.button1);
            this.panelRightBottom.Controls.Add(this.buttonScanForDTMs);
            this.panelRightBottom.Controls.Add(this.buttonUpdateCatalog);
            this.panelRightBottom.Font = null;
            this.panelRightBottom.Name = "panelRightBottom";
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonScanForDTMs
            // 
            this.buttonScanForDTMs.AccessibleDescription = null;
            this.buttonScanForDTMs.AccessibleName = null;
            resources.ApplyResources(this.buttonScanForDTMs, "buttonScanForDTMs");
            this.buttonScanForDTMs.BackgroundImage = null;
            this.buttonScanForDTMs.Font = null;
            this.buttonScanForDTMs.ImageList = this.smallIconList;
            this.buttonScanForDTMs.Name = "buttonScanForDTMs";
            this.buttonScanForDTMs.Click += new System.EventHandler(this.buttonScanForDTMs_Click);
            // 
            // buttonUpdateCatalog
            // 
            this.buttonUpdateCatalog.AccessibleDescription = null;
            this.buttonUpdateCatalog.AccessibleName = null;
            resources.ApplyResources(this.buttonUpdateCatalog, "buttonUpdateCatalog");
            this.buttonUpdateCatalog.BackgroundImage = null;
            this.buttonUpdateCatalog.Font = null;
            this.buttonUpdateCatalog.Name = "buttonUpdateCatalog";
            this.buttonUpdateCatalog.Click += new System.EventHandler(this.buttonUpdateCatalog_Click);
            // 
            // buttonAllFromCatalog
            // 
            this.buttonAllFromCatalog.AccessibleDescription = null;
            this.buttonAllFromCatalog.AccessibleName = null;
            resources.ApplyResources(this.buttonAllFromCatalog, "buttonAllFromCatalog");
            this.buttonAllFromCatalog.BackgroundImage = null;
            this.buttonAllFromCatalog.Font = null;
            this.buttonAllFromCatalog.Name = "buttonAllFromCatalog";
            this.buttonAllFromCatalog.UseVisualStyleBackColor = true;
            this.buttonAllFromCatalog.Click += new System.EventHandler(this.buttonAllFromCatalog_Click);
            // 
            // buttonAllToCatlog
            // 
            this.buttonAllToCatlog.AccessibleDescription = null;
            this.buttonAllToCatlog.AccessibleName = null;
            resources.ApplyResources(this.buttonAllToCatlog, "buttonAllToCatlog");
            this.buttonAllToCatlog.BackgroundImage = null;
            this.buttonAllToCatlog.Font = null;
            this.buttonAllToCatlog.Name = "buttonAllToCatlog";
            this.buttonAllToCatlog.UseVisualStyleBackColor = true;
            this.buttonAllToCatlog.Click += new System.EventHandler(this.buttonAllToCatlog_Click);
            // 
            // buttonToCatlog
            // 
            this.buttonToCatlog.AccessibleDescription = null;
            this.buttonToCatlog.AccessibleName = null;
            resources.ApplyResources(this.buttonToCatlog, "buttonToCatlog");
            this.buttonToCatlog.BackgroundImage = null;
            this.buttonToCatlog.Font = null;
            this.buttonToCatlog.Name = "buttonToCatlog";
            this.buttonToCatlog.Click += new System.EventHandler(this.buttonToCatlog_Click);
            // 
            // buttonFromCatalog
            // 
            this.buttonFromCatalog.AccessibleDescription = null;
            this.buttonFromCatalog.AccessibleName = null;
            resources.ApplyResources(this.buttonFromCatalog, "buttonFromCatalog");
            this.buttonFromCatalog.BackgroundImage = null;
            this.buttonFromCatalog.Font = null;
            this.buttonFromCatalog.Name = "buttonFromCatalog";
            this.buttonFromCatalog.Click += new System.EventHandler(this.buttonFromCatalog_Click);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.listViewKnownDtms);
            this.panel1.Controls.Add(this.labelKnownDtms);
            this.panel1.Controls.Add(this.buttonAllFromCatalog);
            this.panel1.Controls.Add(this.listViewDtmCatalog);
            this.panel1.Controls.Add(this.buttonAllToCatlog);
            this.panel1.Controls.Add(this.labelDtmCatalog);
            this.panel1.Controls.Add(this.buttonFromCatalog);
            this.panel1.Controls.Add(this.buttonToCatlog);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // DtmCatalogManagement2
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelRightBottom);
            this.Controls.Add(this.panel1);
            this.Font = null;
            this.Icon = null;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DtmCatalogManagement2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DtmCatalogManagement2_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DtmCatalogManagement2_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DtmCatalogManagement2_KeyDown);
            this.panelRightBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
