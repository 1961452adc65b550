using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// The change password control.
  /// </summary>
  public partial class ChangePasswordControl : UserControl
  {
    /// <summary>
    /// Starts true because both boxes start empty and so equal; the event fires only when this
    /// flips.
    /// </summary>
    private bool equality = true;
    private int minQual = 3;
    private int goodQual = 6;
    /// <summary>
    /// Starts at 0, the score of an empty password, so QualityChanged fires only once the score
    /// moves away from that.
    /// </summary>
    private int oldQual;
    /// <summary>
    /// Fires when password quality is changed.
    /// </summary>
    public event EventHandler<EventArgs> QualityChanged;

    /// <summary>
    /// Fires when the strings in <c>textBoxNew</c> and <c>textBoxVerify</c> are equal or not.
    /// </summary>
    public event EventHandler<EventArgs> PasswordVerificationChanges;

    /// <summary>
    /// Gets a value indicating whether both Passwords are the same
    /// </summary>
    public bool IsPasswordVerified { get { return textBoxNew.Text.Equals (textBoxVerify.Text); } }

    /// <summary>
    /// The old password.
    /// </summary>
    public string OldPassword { get { return textBoxOld.Text; } set { textBoxOld.Text = value; } }

    /// <summary>
    /// The new password that the user entered.
    /// </summary>
    public string NewPassword { get { return textBoxNew.Text; } set { textBoxNew.Text = value; } }

    /// <summary>
    /// The verification string in which the second input of
    /// <c>NewPassword</c> is memorized.
    /// </summary>
    /// <value>The verify password.</value>
    public string VerifyPassword { get { return textBoxVerify.Text; } set { textBoxVerify.Text = value; } }
    /// <summary>
    /// The minimum quality of a password. If it is below this quality the indicator
    /// will be red and the OK button will be disabled.
    /// </summary>
    [DefaultValue (3), Description ("The minimum quality for a password (everything below displays a red button.")]
    public int MinimumPasswordQuality
    {
      get
      {
        return minQual;
      }
      set
      {
        minQual = value;
        // Raising the minimum above the good level pulls the good level up with it, so good is
        // never below minimum after either setter.
        if (goodQual<minQual)
          goodQual = minQual;
        // A minimum of zero or less hides the whole quality group and shrinks the control to 136
        // pixels; any positive minimum shows it at 216.
        if (minQual <= 0)
        {
          // Verbergen der MinBefähigungsstufe
          groupBox1.Visible = false;
          labelQual.Visible = false;
          labelQualtext.Visible = false;
          this.Height = 136;
        }
        else
        {
          // Anzeigen der MinBefähigungsstufe
          groupBox1.Visible = true;
          labelQual.Visible = true;
          labelQual.Text = value.ToString (System.Globalization.CultureInfo.CurrentCulture);
          labelQualtext.Visible = true;
          this.Height = 216;
        }
      }
    }
    /// <summary>
    /// The good quality level.
    /// </summary>
    [DefaultValue (6), Description ("The minimum quality for a password (everything equal or above displays a green button.")]
    public int GoodPasswordQuality
    {
      get
      {
        return goodQual;
      }
      set
      {
        goodQual = value;
        // Lowering the good level below the minimum goes through the minimum's setter, so the
        // group's visibility and height follow the new value.
        if (goodQual<minQual)
          this.MinimumPasswordQuality = goodQual;
      }
    }
    /// <summary>
    /// The evaluated quality of the password as it is in <c>NewPassword</c>.
    /// </summary>
    [Browsable (false)]
    public int PasswordQuality { get { return trackBarQuality.Value; } }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangePasswordControl"/> class. 
    /// Creates a new ChangePasswordControlForm
    /// </summary>
    public ChangePasswordControl()
      : base ()
    {
      InitializeComponent ();
    }

    /// <summary>
    /// Event handler for the change of the new password.
    /// Adapts the new password indicator.
    /// </summary>
    private void textBoxNew_TextChanged (object sender, EventArgs e)
    {
      int qual = Syritia.UserManagementUI.PasswordQuality.CalculateQuality (textBoxNew.Text);
      // CalculateQuality returns 0 to 20 and the track bar's Maximum is 20, so this assignment
      // stays inside the bar's range. The score must be stored here first because both events'
      // handlers read PasswordQuality back from the bar.
      trackBarQuality.Value = qual;
      CheckEquality ();
      if (oldQual != qual)
      {
        OnQualityChanged (new EventArgs ());
        oldQual = qual;
      }
    }

    private void ChangePasswordControl_Load (object sender, EventArgs e)
    {
      // Starts on the red image (index 0), which matches the empty password's score of 0.
      pictureBox.Image = imageList.Images[0];
    }

    private void textBoxVerify_TextChanged (object sender, EventArgs e)
    {
      CheckEquality ();
    }

    void CheckEquality ()
    {
      bool eq = IsPasswordVerified;
      // Raises PasswordVerificationChanges only on a change between matching and not matching, not
      // on every keystroke.
      if (eq != equality)
      {
        equality = eq;
        OnPasswordVerificationChanges (new EventArgs ());
      }
    }
    /// <summary>
    /// Executes event handling on QualityChanged
    /// </summary>
    /// <param name="eventArgs"></param>
    protected virtual void OnQualityChanged (EventArgs eventArgs)
    {
      // Image 0 is red (below minimum), 1 yellow (at least minimum), 2 green (at least the good
      // level). With minimum 3 and good 6, a score of 4 shows yellow and 6 shows green.
      int imageIndex = 0;
      if (PasswordQuality < minQual)
      {
        labelQual.Visible = true;
        labelQualtext.Visible = true;
      }
      else if (PasswordQuality >= minQual)
      {
        imageIndex = 1;
        labelQual.Visible = false;
        labelQualtext.Visible = false;
      }
      if (PasswordQuality >= goodQual)
        imageIndex = 2;

      // The indicator is updated before subscribers are notified.
      pictureBox.Image = imageList.Images[imageIndex];

      if (QualityChanged != null)
        QualityChanged (this, eventArgs);
    }
    /// <summary>
    /// Executes event handling for PasswordVerificationChanges
    /// </summary>
    /// <param name="eventArgs"></param>
    protected virtual void OnPasswordVerificationChanges (EventArgs eventArgs)
    {
      if (PasswordVerificationChanges != null)
        PasswordVerificationChanges (this, eventArgs);
    }
  }
}
