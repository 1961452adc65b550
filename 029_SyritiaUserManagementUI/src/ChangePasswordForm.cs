using System;
using System.Windows.Forms;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// Displays a dialog to let the user chose a new password and to verify it.
  /// </summary>
  public partial class ChangePasswordForm : Form
  {
    /// <summary>
    /// Used only when OK is pressed, to check the old password.
    /// </summary>
    IUserLogin authent;
    /// <summary>
    /// The old password.
    /// </summary>
    public string OldPassword { get { return this.changePasswordControl1.OldPassword; } set { this.changePasswordControl1.OldPassword = value; } }

    /// <summary>
    /// The new password that the user entered.
    /// </summary>
    public string NewPassword { get { return this.changePasswordControl1.NewPassword; } set { this.changePasswordControl1.NewPassword = value; } }
    /// <summary>
    /// The verification string that the user entered.
    /// <c>NewPassword</c> must be equal to this string to be verified, 
    /// to assure that the user didn't confuse himself.
    /// </summary>
    public string VerifyPassword { get { return this.changePasswordControl1.VerifyPassword; } set { this.changePasswordControl1.VerifyPassword = value; } }
    /// <summary>
    /// The minimum quality for a password (everything below the minimum
    /// quality is not acceptable and the form will not return).
    /// </summary>
    public int MinimumPasswordQuality { get { return this.changePasswordControl1.MinimumPasswordQuality; } set { this.changePasswordControl1.MinimumPasswordQuality = value; } }
    /// <summary>
    /// The good quality level. At <c>goodQuality</c> the color changes to green.
    /// </summary>
    public int GoodPasswordQuality { get { return this.changePasswordControl1.GoodPasswordQuality; } set { this.changePasswordControl1.GoodPasswordQuality = value; } }
    /// <summary>
    /// The evaluated quality of the password as it is in <c>NewPassword</c>.
    /// </summary>
    public int PasswordQuality { get { return this.changePasswordControl1.PasswordQuality; } }


    /// <summary>
    /// Initializes a new instance of the <see cref="ChangePasswordForm"/> class.
    /// 
    /// This method should not be used directly. Please instantiate this class with a
    /// reference to the Authentication class.
    /// </summary>
    /// <exception cref="SyritiaUserManagementUIException">The class was initialized without an authentication reference.</exception>
    public ChangePasswordForm ()
      : base ()
    {
      // Throws unless DesignMode is true, so at run time the form must be built with an
      // IUserLogin.
      if (!this.DesignMode)
        throw new SyritiaUserManagementUIException ("Initialized ChangePasswordForm without Authentication reference!");

      InitializeComponent ();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ChangePasswordForm"/> class.
    /// </summary>
    /// <param name="authentication">A reference to the authentication object used by the application.</param>
    public ChangePasswordForm (IUserLogin authentication)
      : base ()
    {
      InitializeComponent ();
      authent = authentication;
    }

    /// <summary>
    /// Both handlers recompute the whole button state rather than tracking which condition changed.
    /// </summary>
    private void changePasswordControl1_PasswordVerificationChanges (object sender, EventArgs e)
    {
      SetButtonStates ();
    }

    private void changePasswordControl1_QualityChanged (object sender, EventArgs e)
    {
      SetButtonStates ();
    }
    /// <summary>
    /// Processes the click event om the OK button.
    /// Checks whether the supplied password is likely to be correct.
    /// </summary>    
    private void buttonOK_Click (object sender, EventArgs e)
    {
      // The old password is checked only here. On failure a warning is shown, DialogResult stays
      // unset and the dialog stays open. The caller reads NewPassword after an OK result.
      if (this.authent.CheckUserPassword(this.OldPassword))
            DialogResult = DialogResult.OK;
      else
            MessageBox.Show(Resource.WA_PasswordVerification, Resource.MSG_Title_ChangePW, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Sets the state of the buttons.
    /// Call this, whenever the other password verfications change.
    /// </summary>
    protected virtual void SetButtonStates ()
    {

      // OK needs matching entries and a score at least the minimum. An empty entry scores 0, so
      // with a minimum of 3 it stays disabled, but with a minimum of 0 or less two empty new
      // entries enable it.
      this.buttonOK.Enabled = changePasswordControl1.IsPasswordVerified && (changePasswordControl1.PasswordQuality >= changePasswordControl1.MinimumPasswordQuality);
    }
  }
}
