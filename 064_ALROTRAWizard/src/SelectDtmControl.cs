/*
 * A base page lays out a headline label and a read-only three-column grid, sets their texts from
 * the common resource service, and shows a list of DTMs one per row. Each row keeps its DTM in its
 * Tag, so the chosen row gives back the DTM itself. The two derived pages pass only a resource
 * name, which picks their headline and issue keys, and expose the grid and a fill method. The
 * constructor and Issue call GetString on the site's ICommonResourceService2 without a null check,
 * so the site must offer that service.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;

namespace ALROTRA.Wizard
{
	/// <summary>
	/// A wizard page that lists DTMs of the catalog, one a row, for the user to choose one.
	/// </summary>
	public class SelectDtmControl : UserControl, ISelectControl
	{
		private readonly string m_resourceName;
		private System.Windows.Forms.Label headlineLabel;
		protected System.Windows.Forms.DataGridView dtmDataGridView;

		/// <summary>
		/// Constructor of the class.
		/// </summary>
		/// <param name="site">The component's site.</param>
		/// <param name="resourceName">The page's name in the resource keys (Name.Headline, Name.Issue).</param>
		protected SelectDtmControl(ISite site, string resourceName)
		{
			this.Site = site;
			m_resourceName = resourceName;

			// This must run before the lines below, because it creates the label and the grid with
			// its three columns (ColumnCount = 3), which they index 0 to 2.
			InitializeComponent();

			ICommonResourceService2 commonResourceService = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
			headlineLabel.Text = commonResourceService.GetString(m_resourceName + ".Headline@ALROTRA.WizardResourcesStrings");
			dtmDataGridView.Columns[0].HeaderText = commonResourceService.GetString("DtmList.Name@ALROTRA.WizardResourcesStrings");
			dtmDataGridView.Columns[1].HeaderText = commonResourceService.GetString("DtmList.Vendor@ALROTRA.WizardResourcesStrings");
			dtmDataGridView.Columns[2].HeaderText = commonResourceService.GetString("DtmList.Version@ALROTRA.WizardResourcesStrings");
		}

		/// <summary>
		/// Shows the given DTMs, one a row.
		/// </summary>
		protected void FillDtmList(IList<IDtmProxy> dtms)
		{
			// Clearing first replaces the rows of an earlier call instead of adding to them.
			dtmDataGridView.Rows.Clear();
			foreach (IDtmProxy dtm in dtms)
			{
				int row = dtmDataGridView.Rows.Add(dtm.Name, dtm.Vendor, dtm.Version);
				// The cells hold only texts; the Tag keeps the DTM so getSelectedDTM can return
				// it.
				dtmDataGridView.Rows[row].Tag = dtm;
			}
		}

		/// <summary>
		/// The chosen DTM (a catalog entry), or null when no row is chosen.
		/// </summary>
		internal IDtmProxy getSelectedDTM()
		{
			// With MultiSelect false and full-row selection, at most one row is selected, so index
			// 0 is the chosen one.
			if (dtmDataGridView.SelectedRows.Count == 0)
			{
				return null;
			}
			return dtmDataGridView.SelectedRows[0].Tag as IDtmProxy;
		}

		#region ISelectControl Members

		public string Issue
		{
			get
			{
				ICommonResourceService2 commonResourceService = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
				return commonResourceService.GetString(m_resourceName + ".Issue@ALROTRA.WizardResourcesStrings");
			}
		}

		#endregion

		private void InitializeComponent()
		{
			this.headlineLabel = new System.Windows.Forms.Label();
			this.dtmDataGridView = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize)(this.dtmDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// headlineLabel
			// 
			this.headlineLabel.AutoSize = true;
			this.headlineLabel.Location = new System.Drawing.Point(10, 36);
			this.headlineLabel.Name = "headlineLabel";
			this.headlineLabel.TabIndex = 0;
			// 
			// dtmDataGridView
			// 
			this.dtmDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dtmDataGridView.AllowUserToAddRows = false;
			this.dtmDataGridView.AllowUserToDeleteRows = false;
			this.dtmDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dtmDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dtmDataGridView.ColumnCount = 3;
			this.dtmDataGridView.Location = new System.Drawing.Point(24, 70);
			this.dtmDataGridView.MultiSelect = false;
			this.dtmDataGridView.Name = "dtmDataGridView";
			this.dtmDataGridView.ReadOnly = true;
			this.dtmDataGridView.RowHeadersVisible = false;
			this.dtmDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dtmDataGridView.Size = new System.Drawing.Size(505, 330);
			this.dtmDataGridView.TabIndex = 1;
			// 
			// SelectDtmControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dtmDataGridView);
			this.Controls.Add(this.headlineLabel);
			this.Name = "SelectDtmControl";
			this.Size = new System.Drawing.Size(550, 418);
			((System.ComponentModel.ISupportInitialize)(this.dtmDataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// The page to choose the device DTM.
	/// </summary>
	public class SelectDeviceDTMControl : SelectDtmControl
	{
		public SelectDeviceDTMControl(ISite site) : base(site, "SelectDeviceDTM")
		{
		}

		public DataGridView DeviceDtmDataGridView
		{
			get { return dtmDataGridView; }
		}

		internal void InitializeAndFillDeviceDTMList(IList<IDtmProxy> dtms)
		{
			FillDtmList(dtms);
		}
	}

	/// <summary>
	/// The page to choose the communication DTM through which the device is reached.
	/// </summary>
	public class SelectCommDTMControl : SelectDtmControl
	{
		public SelectCommDTMControl(ISite site) : base(site, "SelectCommDTM")
		{
		}

		public DataGridView CommDtmDataGridView
		{
			get { return dtmDataGridView; }
		}

		internal void InitializeAndFillCommDTMList(IList<IDtmProxy> dtms)
		{
			FillDtmList(dtms);
		}
	}
}
