/*
 * Lists the DTMs that a project verification found missing. The form builds a four-column details
 * list, with an OK button that serves as both accept and cancel. Init must run after construction
 * and before the form is shown: it fills the title, the description and the column headers from
 * the resource manager, and adds one row per DTM proxy.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Controls
{
	/// <summary>
	/// The result of a project verification that found DTMs which are not installed: one row per
	/// DTM with its name, ProgId, vendor and version.
	/// </summary>
	public class MissingDtmResult : Form
	{
		private Label descriptionLabel;
		private ListView missingDtmListView;
		private Button closeButton;

		public MissingDtmResult()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Column indexes 0 to 3 follow the order in which InitializeComponent adds the columns.
		/// Items.Clear lets a second call replace the rows instead of adding to them.
		/// </summary>
		public void Init(ResourceManager resourceManager, IList<IDtmProxy> missingDtmProxies)
		{
			this.Text = resourceManager.GetString("File.Verify.MissingDtms.Title");
			this.descriptionLabel.Text = resourceManager.GetString("File.Verify.MissingDtms.Text");
			this.missingDtmListView.Columns[0].Text = resourceManager.GetString("File.Verify.MissingDtms.Name");
			this.missingDtmListView.Columns[1].Text = resourceManager.GetString("File.Verify.MissingDtms.ProgId");
			this.missingDtmListView.Columns[2].Text = resourceManager.GetString("File.Verify.MissingDtms.Vendor");
			this.missingDtmListView.Columns[3].Text = resourceManager.GetString("File.Verify.MissingDtms.Version");
			this.missingDtmListView.Items.Clear();
			foreach (IDtmProxy dtmProxy in missingDtmProxies)
			{
				this.missingDtmListView.Items.Add(new ListViewItem(new string[] { dtmProxy.Name, dtmProxy.ProgId, dtmProxy.Vendor, dtmProxy.Version }));
			}
		}

		private void InitializeComponent()
		{
			this.descriptionLabel = new Label();
			this.missingDtmListView = new ListView();
			this.closeButton = new Button();
			this.SuspendLayout();
			this.descriptionLabel.Location = new Point(12, 9);
			this.descriptionLabel.Size = new Size(520, 32);
			this.missingDtmListView.Location = new Point(12, 44);
			this.missingDtmListView.Size = new Size(520, 220);
			this.missingDtmListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.missingDtmListView.View = View.Details;
			this.missingDtmListView.FullRowSelect = true;
			this.missingDtmListView.Columns.Add(string.Empty, 140);
			this.missingDtmListView.Columns.Add(string.Empty, 160);
			this.missingDtmListView.Columns.Add(string.Empty, 110);
			this.missingDtmListView.Columns.Add(string.Empty, 90);
			this.closeButton.DialogResult = DialogResult.OK;
			this.closeButton.Text = "OK";
			this.closeButton.Location = new Point(457, 274);
			this.closeButton.Size = new Size(75, 23);
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new Size(544, 309);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.missingDtmListView);
			this.Controls.Add(this.closeButton);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "MissingDtmResult";
			this.ResumeLayout(false);
		}
	}
}
