/*
 * A fixed-size dialog that asks for a user name and a password for one PLC, and shows that PLC in
 * its top label as configuration and resource joined by a dot. The constructor creates and places
 * every control itself. The OK and Cancel buttons close the dialog through their DialogResult
 * values. A caller sets Configuration and Resource before showing the dialog and reads User and
 * Password after the dialog returns OK.
 */
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace Syritia.MPOnline
{
	/// <summary>
	/// Asks for the user name and the password of a PLC (configuration and resource are shown).
	/// The password is handed out as a SecureString only.
	/// </summary>
	public class SecureLoginForm : Form
	{
		private readonly Label labelPlc = new Label();
		private readonly TextBox textBoxUser = new TextBox();
		private readonly TextBox textBoxPassword = new TextBox();
		/// <summary>
		/// These are kept apart from labelPlc so that each setter can rebuild the label from both
		/// parts. Both start as empty strings, so setting only Configuration to "A" shows "A." in
		/// the label.
		/// </summary>
		private string configuration = string.Empty;
		private string resource = string.Empty;

		public SecureLoginForm()
		{
			Label labelUser = new Label();
			Label labelPassword = new Label();
			Button buttonOk = new Button();
			Button buttonCancel = new Button();

			labelPlc.SetBounds(12, 12, 300, 20);
			labelUser.Text = "User:";
			labelUser.SetBounds(12, 44, 80, 20);
			textBoxUser.Name = "textBoxUser";
			textBoxUser.SetBounds(100, 40, 212, 20);
			labelPassword.Text = "Password:";
			labelPassword.SetBounds(12, 74, 80, 20);
			textBoxPassword.Name = "textBoxPassword";
			textBoxPassword.UseSystemPasswordChar = true;
			textBoxPassword.SetBounds(100, 70, 212, 20);
			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.SetBounds(156, 104, 75, 24);
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(237, 104, 75, 24);

			Text = "PLC login";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(324, 140);
			// Enter presses OK and Escape presses Cancel. Because each button has a DialogResult,
			// either one closes a modal ShowDialog without a click handler.
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			Controls.AddRange(new Control[] { labelPlc, labelUser, textBoxUser, labelPassword, textBoxPassword, buttonOk, buttonCancel });
		}

		public string Configuration
		{
			get { return configuration; }
			set { configuration = value; labelPlc.Text = configuration + "." + resource; }
		}

		public string Resource
		{
			get { return resource; }
			set { resource = value; labelPlc.Text = configuration + "." + resource; }
		}

		public string User
		{
			get { return textBoxUser.Text; }
			set { textBoxUser.Text = value; }
		}

		public SecureString Password
		{
			get
			{
				// Each read builds a new SecureString, copying the text box's text one character
				// at a time. Every call therefore returns a separate instance, which the caller
				// holds and can dispose.
				SecureString password = new SecureString();
				foreach (char c in textBoxPassword.Text)
					password.AppendChar(c);
				return password;
			}
		}
	}
}
