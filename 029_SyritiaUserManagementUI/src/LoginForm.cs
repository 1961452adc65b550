using System;
using System.Windows.Forms;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// The login dialog: a user name and a password, and optionally the link of the user to the Windows user.
  /// The lock dialog is the same form with a fixed user name and no cancel button.
  /// </summary>
  public partial class LoginForm : Form
  {
    /// <summary>
    /// Gets or sets the user name.
    /// </summary>
    public string UserName
    {
      get { return textBoxUserName.Text.Trim(); }
      set { textBoxUserName.Text = value; }
    }

    /// <summary>
    /// Gets or sets the password.
    /// </summary>
    public string Password
    {
      get { return textBoxPassword.Text; }
      set { textBoxPassword.Text = value; }
    }

    /// <summary>
    /// Gets or sets the text above the fields.
    /// </summary>
    public string Message
    {
      get { return labelMessage.Text; }
      set { labelMessage.Text = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the user name is fixed.
    /// </summary>
    public bool UserNameReadOnly
    {
      get { return textBoxUserName.ReadOnly; }
      set { textBoxUserName.ReadOnly = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog can be cancelled.
    /// </summary>
    public bool CancelVisible
    {
      get { return buttonCancel.Visible; }
      set { buttonCancel.Visible = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the check box for the link to the Windows user is shown.
    /// </summary>
    public bool LinkToWindowsUserVisible
    {
      get { return checkBoxWindowsUser.Visible; }
      set { checkBoxWindowsUser.Visible = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the user asked to be linked to the Windows user.
    /// </summary>
    public bool LinkToWindowsUserChecked
    {
      get { return checkBoxWindowsUser.Checked; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoginForm"/> class.
    /// </summary>
    public LoginForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The password field gets the focus when the user name is already filled in.
    /// </summary>
    private void LoginForm_Shown(object sender, EventArgs e)
    {
      if (textBoxUserName.Text.Length > 0)
        textBoxPassword.Focus();
      else
        textBoxUserName.Focus();
    }
  }
}
