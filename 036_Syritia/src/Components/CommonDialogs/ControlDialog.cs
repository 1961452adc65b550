using System.Windows.Forms;

namespace Syritia.Components.CommonDialogs
{
	/// <summary>
	/// A dialog that shows one control above an OK button.
	/// </summary>
	public class ControlDialog : Form
	{
		public ControlDialog(string caption, Control content)
		{
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			content.Dock = DockStyle.Fill;

			Text = caption;
			AcceptButton = ok;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(620, 520);
			Controls.Add(content);
			Controls.Add(ok);
		}
	}
}
