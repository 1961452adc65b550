/*
 * Lets the user pick which DTMs from a web update list to download, with a checkbox per item, and
 * shows the download's progress below the list. Callers on other threads fill the list with
 * UpdateList, open the dialog with Open and drive the progress bar with OnStartProgress,
 * OnProgressChanged and OnEndProgress. These calls are marshalled onto the main form thread
 * through the container's MainFormInvoker; Open and the progress calls do not wait. Download
 * raises StartDownloadOperation once the selection is fixed. Cancel raises AbortOperation, empties
 * the selection and closes the dialog.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
	/// <summary>
	/// Summary description for WebDtmUpdateDialog.
	/// </summary>
	public class WebDtmUpdateDialog : System.Windows.Forms.Form
    {
        private delegate void OpenCallback();

		private delegate void EndDisplayCallback(); 

		private delegate void UpdateListInMainFormThreadCallback(System.Collections.Generic.IList<IDtmWebUpdateItem> items);

		private delegate void StartProgressInMainFormThreadCallback(string text);

		private delegate void UpdateProgressInMainFormThreadCallback(string text, short percent);

		private ISyritiaFdtContainer syritiaFdtContainer;
		/// <summary>
		/// The list last passed to UpdateList, kept as given.
		/// </summary>
		private System.Collections.Generic.IList<IDtmWebUpdateItem> updatableDTMs;
		/// <summary>
		/// Built from the checked rows on first use and then kept. Later checkbox changes are not
		/// reflected unless the setter resets it to null.
		/// </summary>
		private System.Collections.Generic.IList<IDtmWebUpdateItem> selectedDTMs;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btDownload;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.ListView NewDTMlist;
		private System.Windows.Forms.ColumnHeader Download;
		private System.Windows.Forms.ColumnHeader BuildVersion;
		private System.Windows.Forms.ColumnHeader Version;
		private System.Windows.Forms.ColumnHeader ModuleName;
		private System.Windows.Forms.ProgressBar pbAsyncProgress;
		private System.Windows.Forms.Label lbAsyncAction;

        /// <summary>
        /// The event is raised when the user wants to cancel.
        /// </summary>
        public event System.EventHandler AbortOperation;

        public event System.EventHandler StartDownloadOperation;

		public WebDtmUpdateDialog(Syritia.Fdt.Container.ISyritiaFdtContainer syritiaFdtContainer)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.syritiaFdtContainer = syritiaFdtContainer;
		}

        /// <summary>
        /// The read-only collection of updatable DTMs.
        /// </summary>
        public System.Collections.Generic.IList<Syritia.Fdt.Container.IDtmWebUpdateItem> UpdatableDTMs
		{
			get
			{
				return this.updatableDTMs;
			}
		}

        /// <summary>
        /// The collection of selected DTMs.
        /// </summary>
        public System.Collections.Generic.IList<Syritia.Fdt.Container.IDtmWebUpdateItem> SelectedDTMs
		{
			get
			{
				this.InternalInitSelectedList();
				return this.selectedDTMs;
			}
			set
			{
				this.selectedDTMs = value;
			}
		}

        /// <summary>
        /// The method is needed to start the progress  component
        /// </summary>
        /// <param name="action">The action string, which must be <c>null</c> or not the empty string.</param>
        public void OnStartProgress(string action)
        {
			// BeginInvoke does not wait, so the caller returns before the list and the Download
			// button are disabled.
			this.syritiaFdtContainer.MainFormInvoker.BeginInvoke(new StartProgressInMainFormThreadCallback(this.OnStartProgressInMainFormThread), new object[] { action }, null, null);
		}

        /// <summary>
        /// The method is needed to update the progress component
        /// </summary>
        /// <param name="action">The action currently executed.</param>
        /// <param name="percentage">The progress in percentage.</param>
        public void OnProgressChanged(string action, short percentage)
        {
			this.syritiaFdtContainer.MainFormInvoker.BeginInvoke(new UpdateProgressInMainFormThreadCallback(this.OnProgressChangedInMainFormThread), new object[] { action, percentage }, null, null);
		}

        /// <summary>
        /// The method is needed to stop the progress component
        /// </summary>
        public void OnEndProgress()
        {
			this.syritiaFdtContainer.MainFormInvoker.BeginInvoke(new EndDisplayCallback(this.OnEndProgressInMainFormThread), new object[0], null, null);
        }

        /// <summary>
        /// Opens the dialog in the main form thread.
        /// </summary>
		public void Open()
		{
			this.syritiaFdtContainer.MainFormInvoker.BeginInvoke(new OpenCallback(this.OpenInMainFormThread), new object[0], null, null);
		}

        /// <summary>
        /// Ends the display in the main form thread.
        /// </summary>
        public void EndDisplay()
        {
			// InvokeRequired is checked against this form's thread, but the call goes through the
			// container's invoker and waits until the form is hidden.
			if (this.InvokeRequired)
			{
				this.syritiaFdtContainer.MainFormInvoker.Invoke(new EndDisplayCallback
					(this.EndDisplayInMainFormThread), new object[0]); 
				return; 
			}

            this.EndDisplayInMainFormThread();
        }

        /// <summary>
        /// Displays the updatable DTMs.
        /// </summary>
        /// <param name="items">The updatable DTMs.</param>
        public void UpdateList(System.Collections.Generic.IList<Syritia.Fdt.Container.IDtmWebUpdateItem> items)
        {
			if (this.InvokeRequired)
			{
				this.syritiaFdtContainer.MainFormInvoker.Invoke(new UpdateListInMainFormThreadCallback(this.IntenalInitUpdateList), new object[] { items });
				return;
			}

			this.IntenalInitUpdateList(items);
        }

        private void OpenInMainFormThread()
        {
			// ShowDialog is called without an owner and blocks the main form thread until the
			// dialog closes; TopMost keeps the dialog above other windows.
			this.ShowDialog();
		}

        private void EndDisplayInMainFormThread()
        {
			// Hide keeps the form and its state; the form is not closed or disposed here.
			this.Hide();
        }

        private void OnStartProgressInMainFormThread(string action)
        {
			this.NewDTMlist.Enabled = false;
			this.btDownload.Enabled = false;
			this.lbAsyncAction.Visible = true;
			this.lbAsyncAction.Text = action;
			this.pbAsyncProgress.Visible = true;
			// Starting resets the bar to 0 and locks the list and the Download button until
			// OnEndProgress.
			this.pbAsyncProgress.Value = 0;
        }

        private void OnProgressChangedInMainFormThread(string action, short percentage)
        {
			this.lbAsyncAction.Visible = true;
			this.lbAsyncAction.Text = action;
			this.pbAsyncProgress.Visible = true;
			// The percentage must lie within the bar's Minimum and Maximum, or the ProgressBar
			// throws ArgumentOutOfRangeException.
			this.pbAsyncProgress.Value = percentage;
        }

        private void OnEndProgressInMainFormThread()
        {
			this.NewDTMlist.Enabled = true;
			this.btDownload.Enabled = true;
			this.lbAsyncAction.Visible = false;
			this.lbAsyncAction.Text = string.Empty;
			this.pbAsyncProgress.Visible = false;
			this.pbAsyncProgress.Value = 0;
        }

        private void IntenalInitUpdateList(System.Collections.Generic.IList<IDtmWebUpdateItem> items)
        {
            this.updatableDTMs = items;
            // Rows are appended without clearing, so a second call adds its items after those
            // already shown.
            foreach (IDtmWebUpdateItem item in updatableDTMs)
            {
                // The first column has no text of its own and shows the row's checkbox. The
                // subitems that follow are the module name, the old version and the new version.
                ListViewItem AddModuleInProject = new ListViewItem();
				AddModuleInProject.Name = item.ModuleName;
				AddModuleInProject.SubItems.Add(item.ModuleName);
				AddModuleInProject.SubItems.Add(item.OldVersion);
                AddModuleInProject.SubItems.Add(item.Version);
                AddModuleInProject.Tag = item;
                // Only an update rate of exactly "Never" leaves a row unchecked; every other
                // value, including null, checks it.
                if (item.UpdateRate == "Never")
                {
                    AddModuleInProject.Checked = false;
                } else
                {
                    AddModuleInProject.Checked = true;
                }
                NewDTMlist.Items.Add(AddModuleInProject);
            }
        }

		private void InternalInitSelectedList()
		{
			if (this.selectedDTMs != null)
			{
				return;
			}

			// The capacity of 1 is only a starting size; the list grows as rows are added.
			this.selectedDTMs = new System.Collections.Generic.List<IDtmWebUpdateItem>(1);

			foreach (ListViewItem item in NewDTMlist.Items)
			{
				if (item.Checked)
				{
					// Tag holds the item that IntenalInitUpdateList placed there.
					IDtmWebUpdateItem selectedUpdateItem = item.Tag as IDtmWebUpdateItem;
					this.selectedDTMs.Add(selectedUpdateItem);
				}
			}
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			// The Download button is disabled first, and the selection is fixed before subscribers
			// are told to start.
			btDownload.Enabled = false;

			this.InternalInitSelectedList();

            //Notify the downloader to start
            if (StartDownloadOperation != null)
            {
                // Subscribers receive the button as sender, while AbortOperation passes the dialog
                // itself.
                StartDownloadOperation(sender,e);
            }

		}

		private void button2_Click_1(object sender, System.EventArgs e)
		{
            if (this.AbortOperation !=null )
            {
                this.AbortOperation(this,e);
            }
            // After an abort the selection is an empty list, so SelectedDTMs returns nothing even
            // if rows are still checked.
            this.selectedDTMs = new System.Collections.Generic.List<IDtmWebUpdateItem>(1);
			this.Close();
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebDtmUpdateDialog));
			this.btDownload = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.NewDTMlist = new System.Windows.Forms.ListView();
			this.Download = new System.Windows.Forms.ColumnHeader();
			this.ModuleName = new System.Windows.Forms.ColumnHeader();
			this.Version = new System.Windows.Forms.ColumnHeader();
			this.BuildVersion = new System.Windows.Forms.ColumnHeader();
			this.pbAsyncProgress = new System.Windows.Forms.ProgressBar();
			this.lbAsyncAction = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btDownload
			// 
            resources.ApplyResources(this.btDownload, "btDownload");
			this.btDownload.Name = "btDownload";
			this.btDownload.UseVisualStyleBackColor = true;
			this.btDownload.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// btCancel
			// 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.button2_Click_1);
			// 
			// NewDTMlist
			// 
            this.NewDTMlist.CheckBoxes=true;
			this.NewDTMlist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.Download,
																						  this.ModuleName,
																						  this.Version,
                                                                                          this.BuildVersion});
            resources.ApplyResources(this.NewDTMlist, "NewDTMlist");
			this.NewDTMlist.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.NewDTMlist.Name = "NewDTMlist";
			this.NewDTMlist.UseCompatibleStateImageBehavior = false;
			this.NewDTMlist.View = System.Windows.Forms.View.Details;
			// 
			// Download
			// 
            resources.ApplyResources(this.Download, "Download");
			// 
			// ModuleName
			// 
            resources.ApplyResources(this.ModuleName, "ModuleName");
			// 
			// Version
			// 
            resources.ApplyResources(this.Version, "Version");
			// 
			// BuildVersion
			// 
			resources.ApplyResources(this.BuildVersion, "BuildVersion");
			// 
			// pbAsyncProgress
			// 
            resources.ApplyResources(this.pbAsyncProgress, "pbAsyncProgress");
			this.pbAsyncProgress.Name = "pbAsyncProgress";
			// 
			// lbAsyncAction
			// 
            resources.ApplyResources(this.lbAsyncAction, "lbAsyncAction");
			this.lbAsyncAction.Name = "lbAsyncAction";
			// 
			// WebDtmUpdateDialog
			// 
            this.AcceptButton = this.btDownload;
            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.lbAsyncAction);
			this.Controls.Add(this.pbAsyncProgress);
			this.Controls.Add(this.NewDTMlist);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btDownload);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "WebDtmUpdateDialog";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
