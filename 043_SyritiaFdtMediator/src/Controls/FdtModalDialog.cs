using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Controls
{
	/// <summary>
	/// Modal dialog that hosts a DTM's user interface (an ActiveX control or a user control) that
	/// the DTM asked to open as a dialog. When the user closes it, the DTM's control is closed
	/// through the container first; the container may refuse.
	/// </summary>
	public class FdtModalDialog : Form
	{
		private ISyritiaFdtContainer syritiaFdtContainer;
		private string invokeId;
		private bool closingUIControl;

		public FdtModalDialog()
		{
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Gets the invoke id of the hosted DTM user interface.
		/// </summary>
		public string InvokeId
		{
			get { return this.invokeId; }
		}

		/// <summary>
		/// For a DTM's ActiveX control: closing the dialog closes the control in the container.
		/// </summary>
		public void Initialize(ISyritiaFdtContainer syritiaFdtContainer, string invokeId)
		{
			this.syritiaFdtContainer = syritiaFdtContainer;
			this.invokeId = invokeId;
		}

		/// <summary>
		/// For a user control of the container: the dialog closes without asking the container.
		/// </summary>
		public void InitializeUserControl(string invokeId)
		{
			this.syritiaFdtContainer = null;
			this.invokeId = invokeId;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// While the container closes the control it may ask the mediator to close this
			// dialog again; that nested close goes through unchecked.
			if (this.syritiaFdtContainer != null && !this.closingUIControl)
			{
				this.closingUIControl = true;
				try
				{
					e.Cancel = !this.syritiaFdtContainer.CloseUIControl(this.invokeId, true);
				}
				finally
				{
					this.closingUIControl = false;
				}
			}
			base.OnFormClosing(e);
		}
	}
}
