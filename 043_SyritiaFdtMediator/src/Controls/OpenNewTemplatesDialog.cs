/*
 * Dialog that lists a blank entry plus each .fdttpl file in the mediator's default template
 * directory and lets the user pick one. The constructor loads icons from the FDTResources assembly
 * and installs a ListViewColumnSorter. It then fills the list through InitializeProjectTemplates,
 * which also takes every caption from the caller's ResourceManager. Double-clicking an item or
 * pressing the open button stores the folder path joined with the item's Tag in
 * SelectedTemplateFileName and closes the dialog. Cancel clears that name, so an empty string
 * after closing means no choice. Header clicks toggle the sort, and the group view switches
 * between details, small and large icon views.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Reflection;

namespace Syritia.Fdt.Mediator.Controls
{
    /// <summary>
    /// Open New Templates Dialog
    /// </summary>
	public class OpenNewTemplatesDialog : System.Windows.Forms.Form
	{
        #region Variables
        /// <summary>
        /// Compared with FileInfo.Extension by plain string equality, so the match is
        /// case-sensitive and "a.FDTTPL" is not listed.
        /// </summary>
        private const string templateExtension = ".fdttpl";
        /// <summary>
        /// Empty until an item is chosen; Cancel resets it to empty.
        /// </summary>
        private string selectedFileName;
        /// <summary>
        /// Set from fdtMediator.DefaultTemplateDirectory in InitializeProjectTemplates and put in
        /// front of the chosen item's Tag.
        /// </summary>
        private string templateFolderPath;
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Supplied by the caller and must hold the NewTemplate keys; a missing key makes GetString
        /// return null, which leaves that caption empty.
        /// </summary>
        private ResourceManager resourceManager; 
        #endregion

        #region Properties
        /// <summary>
        /// Selected Templates File Name
        /// </summary>
        public string SelectedTemplateFileName
        {
            get { return selectedFileName; }
        } 
        #endregion

        #region Constructor and destructor
        /// <summary>
        /// Open New Templates Dialog construtor.
        /// </summary>
        /// <param name="resources">Resource Manager</param>
        /// <param name="fdtMediator">Fdt Mediator</param>
        public OpenNewTemplatesDialog(ResourceManager resources, Syritia.Fdt.Mediator.FdtMediator fdtMediator)
        {
            InitializeComponent();

            // Every template item uses image 0 of both template lists, and the three group-bar
            // images are added in the order of the group items' image indexes 0, 1 and 2 (details,
            // small, large).
            ResourceManager icons = new ResourceManager("FDTResources.IconsAndImages", System.Reflection.Assembly.Load("FDTResources"));
            this.iTemplatesLarge.Images.Add(icons.GetObject("File.New.Template") as Image);
            this.iTemplatesSmall.Images.Add(icons.GetObject("File.New.Template") as Image);

            this.iGroupBarLarge.Images.Add(icons.GetObject("File.New.Details") as Image);
            this.iGroupBarLarge.Images.Add(icons.GetObject("File.New.Small") as Image);
            this.iGroupBarLarge.Images.Add(icons.GetObject("File.New.Template") as Image);

            this.resourceManager = resources;

            // The sorter starts on column 0 with order None, so its Compare returns 0 for every
            // pair until a header is clicked.
            this.lvwColumnSorter = new ListViewColumnSorter();
            this.listView1.ListViewItemSorter = this.lvwColumnSorter;
            this.listView1.ColumnClick += new ColumnClickEventHandler(this.listView1_ColumnClicked);
            this.listView1.ItemActivate += new EventHandler(this.listView1_ItemActivated);
            this.selectedFileName = string.Empty;

            // Must run after resourceManager is assigned above, since it reads every caption from
            // it.
            this.InitializeProjectTemplates(fdtMediator);
        } 

        /// <summary>
        /// Activates the item that has been double clicked.
        /// </summary>
        /// <param name="sender">Object that has fired the event</param>
        /// <param name="e">Event Args</param>
        private void listView1_ItemActivated(object sender, EventArgs e)
        {
            // With MultiSelect off, SelectedItems holds at most one item.
            if (this.listView1.SelectedItems.Count > 0)
            {
                // For example, folder Templates and Tag "Pump.fdttpl" give Templates\Pump.fdttpl;
                // the blank entry's Tag is a single space, giving the folder, a backslash and a
                // space.
                this.selectedFileName = this.templateFolderPath + "\\" + this.listView1.SelectedItems[0].Tag.ToString();
                this.Close();
            }
        } 

        /// <summary>
        /// Sorts the List View when column headers are clicked.
        /// </summary>
        /// <param name="sender">Object that has fired the event</param>
        /// <param name="e">Column Click Event Args</param>
        private void listView1_ColumnClicked(object sender, ColumnClickEventArgs e)
        {
            // Check if clicked column is the current sort column
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Change the sort order
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    // Order None also lands here, so the first click on column 0, the starting
                    // column, sorts ascending.
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Sort by this column
                this.lvwColumnSorter.SortColumn = e.Column;
                // Any other column always starts ascending, whatever the previous order was.
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Sort the listview
            this.listView1.Sort();
        } 

        /// <summary>
        /// Selects the View for the ListView
        /// </summary>
        /// <param name="sender">Object that has fired the event</param>
        /// <param name="e">Event Args</param>
        private void groupView1_GroupViewItemSelected(object sender, EventArgs e)
        {
            // Matches the Tag strings given to the three group items in InitializeComponent; any
            // other tag leaves the view unchanged.
            Syncfusion.Windows.Forms.Tools.GroupView newGroupView = sender as Syncfusion.Windows.Forms.Tools.GroupView;
            if (newGroupView.GroupViewItems[newGroupView.SelectedItem].Tag.ToString() == "view.large")
            {
                this.listView1.View = View.LargeIcon;
            }
            else if (newGroupView.GroupViewItems[newGroupView.SelectedItem].Tag.ToString() == "view.details")
            {
                this.listView1.View = View.Details;
            }
            else if (newGroupView.GroupViewItems[newGroupView.SelectedItem].Tag.ToString() == "view.small")
            {
                this.listView1.View = View.SmallIcon;
            }
        }

        /// <summary>
        /// Cancel the OpenNewTemplate's dialog by clearing the selected file name
        /// </summary>
        /// <param name="sender">Object that has fired the event</param>
        /// <param name="e">Event Args</param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // btCancel also carries DialogResult.Cancel, so a modal dialog closes with that
            // result; the empty name is what tells the caller nothing was chosen.
            this.selectedFileName = string.Empty;
            this.Close();
        }

        /// <summary>
        /// Accept OpenNewTemplate's dialog by storing the selected file name
        /// </summary>
        /// <param name="sender">Object that has fired the event</param>
        /// <param name="e">Event Args</param>
        private void btOpenNew_Click(object sender, EventArgs e)
        {
            // Does nothing when no item is selected, so the dialog stays open; otherwise it builds
            // the path the same way as listView1_ItemActivated, and this button sets no
            // DialogResult.
            if (this.listView1.SelectedItems.Count > 0)
            {
                this.selectedFileName = this.templateFolderPath + "\\" + this.listView1.SelectedItems[0].Tag.ToString();
                this.Close();
            }
        }

        /// <summary>
        /// Handles a change of the selected template.
        /// </summary>
        /// <param name="sender">Object that has fired the event</param>
        /// <param name="e">Event Args</param>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Add Items to the Template list.
        /// </summary>
        /// <param name="fdtMediator">Fdt Mediator</param>
        private void InitializeProjectTemplates(Syritia.Fdt.Mediator.FdtMediator fdtMediator)
        {
            // Relies on the designer having added exactly three group items (details, small,
            // large) and three columns (name, date, size), in this order.
            Syncfusion.Windows.Forms.Tools.GroupView.GroupViewItemCollection newItems = this.groupView1.GroupViewItems;
            newItems[0].Text = this.resourceManager.GetString("NewTemplate.Details");
            newItems[1].Text = this.resourceManager.GetString("NewTemplate.SmallIcons");
            newItems[2].Text = this.resourceManager.GetString("NewTemplate.LargeIcons");

            ListView.ColumnHeaderCollection columnHeadercollection = this.listView1.Columns;
            columnHeadercollection[0].Text = this.resourceManager.GetString("NewTemplate.Name");
            columnHeadercollection[1].Text = this.resourceManager.GetString("NewTemplate.Date");
            columnHeadercollection[2].Text = this.resourceManager.GetString("NewTemplate.Size");

            this.Text = resourceManager.GetString("NewTemplate");
            this.btOpenNew.Text = resourceManager.GetString("NewTemplate");
            this.btCancel.Text = resourceManager.GetString("NewTemplate.Cancel");

            // The blank entry is added first, with a space as both its Tag and its date and a size
            // of "0 bytes".
            ListViewItem item = new ListViewItem(resourceManager.GetString("NewTemplate.Blank"));
            item.ImageIndex = 0;
            item.Tag = " ";
            item.SubItems.Add(" ");
            item.SubItems.Add(this.formatsizekb(0));
            this.listView1.Items.Add(item);

            // get the template folder info
            this.templateFolderPath = fdtMediator.DefaultTemplateDirectory;
            // If the folder is missing, only the blank entry is listed; GetFiles is called with no
            // pattern or search option, so subfolders are not searched.
            if (Directory.Exists(this.templateFolderPath))
            {
                DirectoryInfo userTemplateDirectory = new DirectoryInfo(this.templateFolderPath);
                foreach (FileInfo fileInfo in userTemplateDirectory.GetFiles())
                {
                    if (fileInfo.Extension == OpenNewTemplatesDialog.templateExtension)
                    {
                        // Replace removes every occurrence of the extension text, so "Pump.fdttpl"
                        // is shown as "Pump"; Tag keeps the full name for building the path.
                        item = new ListViewItem(fileInfo.Name.Replace(fileInfo.Extension, ""));
                        item.ImageIndex = 0;
                        item.Tag = fileInfo.Name;
                        item.SubItems.Add(fileInfo.LastWriteTime.ToShortDateString());
                        item.SubItems.Add(this.formatsizekb(fileInfo.Length));
                        item.UseItemStyleForSubItems = true;
                        item.Checked = true;
                        this.listView1.Items.Add(item);
                    }
                }
            }

            // Always true because of the blank entry, so whichever item sits first in the list
            // starts selected.
            if (this.listView1.Items.Count > 0)
            {
                listView1.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// This Method formats the size in bytes to KB or MB as necessary.
        /// </summary>
        /// <param name="dSize">Size in bytes</param>
        /// <returns>Formated Value</returns>
        private string formatsizekb(double dSize)
        {
            // formats the size appropriately to KB or MB.
            if (dSize < 1024)
            {
                // N formats use the current culture's separators; traces: 512 gives "512 bytes",
                // 1536 gives "1.50 KB", 3145728 gives "3.00 MB".
                return string.Format("{0:N0} bytes", dSize);
            }
            else if (dSize >= 1024 && dSize < 1048576)
            {
                return string.Format("{0:N2} KB", dSize / 1024 );
            }
            else
            {
                return string.Format("{0:N2} MB", dSize / 1024 / 1024);
            }
        }
        #endregion

        #region Windows Form
        #region Controls Variables
        private System.ComponentModel.IContainer components;
        private Syncfusion.Windows.Forms.Tools.GroupView groupView1;
        private System.Windows.Forms.ImageList iGroupBarLarge;
        private System.Windows.Forms.ImageList iTemplatesSmall;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader FileName;
        private System.Windows.Forms.ColumnHeader FileDate;
        private System.Windows.Forms.ColumnHeader FileSize;
        private System.Windows.Forms.ImageList iTemplatesLarge;
        private System.Windows.Forms.Button btOpenNew;
        private System.Windows.Forms.Button btCancel; 
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			// components holds the three ImageList instances created with it in
			// InitializeComponent, so they are released here.
			if (disposing && components != null)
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
        ///
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenNewTemplatesDialog));
            this.groupView1 = new Syncfusion.Windows.Forms.Tools.GroupView();
            this.iGroupBarLarge = new System.Windows.Forms.ImageList(this.components);
            this.iTemplatesSmall = new System.Windows.Forms.ImageList(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.FileName = new System.Windows.Forms.ColumnHeader();
            this.FileDate = new System.Windows.Forms.ColumnHeader();
            this.FileSize = new System.Windows.Forms.ColumnHeader();
            this.iTemplatesLarge = new System.Windows.Forms.ImageList(this.components);
            this.btOpenNew = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // groupView1
            // 
            this.groupView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.groupView1.ButtonView = true;
            this.groupView1.GroupViewItems.AddRange(new Syncfusion.Windows.Forms.Tools.GroupViewItem[] {
            new Syncfusion.Windows.Forms.Tools.GroupViewItem("Details", 0, true, "view.details", "Details"),
            new Syncfusion.Windows.Forms.Tools.GroupViewItem("Small Icons", 1, true, "view.small", "Small Icons"),
            new Syncfusion.Windows.Forms.Tools.GroupViewItem("Large Icons", 2, true, "view.large", "Large Icons")});
            this.groupView1.LargeImageList = this.iGroupBarLarge;
            resources.ApplyResources(this.groupView1, "groupView1");
            this.groupView1.Name = "groupView1";
            this.groupView1.SelectedItem = 0;
            this.groupView1.SmallImageList = this.iGroupBarLarge;
            this.groupView1.ThemesEnabled = true;
            this.groupView1.GroupViewItemSelected += new System.EventHandler(this.groupView1_GroupViewItemSelected);
            // 
            // iGroupBarLarge
            // 
            this.iGroupBarLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.iGroupBarLarge, "iGroupBarLarge");
            this.iGroupBarLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // iTemplatesSmall
            // 
            this.iTemplatesSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.iTemplatesSmall, "iTemplatesSmall");
            this.iTemplatesSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FileName,
            this.FileDate,
            this.FileSize});
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.iTemplatesLarge;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.ShowGroups = false;
            this.listView1.SmallImageList = this.iTemplatesSmall;
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // FileName
            // 
            resources.ApplyResources(this.FileName, "FileName");
            // 
            // FileDate
            // 
            resources.ApplyResources(this.FileDate, "FileDate");
            // 
            // FileSize
            // 
            resources.ApplyResources(this.FileSize, "FileSize");
            // 
            // iTemplatesLarge
            // 
            this.iTemplatesLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.iTemplatesLarge, "iTemplatesLarge");
            this.iTemplatesLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btOpenNew
            // 
            resources.ApplyResources(this.btOpenNew, "btOpenNew");
            this.btOpenNew.Name = "btOpenNew";
            this.btOpenNew.UseVisualStyleBackColor = true;
            this.btOpenNew.Click += new System.EventHandler(this.btOpenNew_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // OpenNewTemplatesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOpenNew);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.groupView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenNewTemplatesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
