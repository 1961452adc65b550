using System.Windows.Forms;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// The path administration dialog: the files that hold the passwords and the user roles. A file on a
  /// network share has a local copy, which is used while the share cannot be reached.
  /// </summary>
  public partial class PathAdministrationForm : Form
  {
    /// <summary>
    /// Gets or sets the password file.
    /// </summary>
    public string PasswordFile
    {
      get { return textBoxPasswordFile.Text.Trim(); }
      set { textBoxPasswordFile.Text = value; }
    }

    /// <summary>
    /// Gets or sets the local copy of the password file.
    /// </summary>
    public string LocalPasswordFile
    {
      get { return textBoxLocalPasswordFile.Text.Trim(); }
      set { textBoxLocalPasswordFile.Text = value; }
    }

    /// <summary>
    /// Gets or sets the user role file.
    /// </summary>
    public string UserFile
    {
      get { return textBoxUserFile.Text.Trim(); }
      set { textBoxUserFile.Text = value; }
    }

    /// <summary>
    /// Gets or sets the local copy of the user role file.
    /// </summary>
    public string LocalUserFile
    {
      get { return textBoxLocalUserFile.Text.Trim(); }
      set { textBoxLocalUserFile.Text = value; }
    }

    /// <summary>
    /// Sets a value indicating whether the password files can be changed.
    /// </summary>
    public bool PasswordFilesEnabled
    {
      set { groupBoxPasswords.Enabled = value; }
    }

    /// <summary>
    /// Sets a value indicating whether the user role files can be changed.
    /// </summary>
    public bool RoleFilesEnabled
    {
      set { groupBoxRoles.Enabled = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PathAdministrationForm"/> class.
    /// </summary>
    public PathAdministrationForm()
    {
      InitializeComponent();
    }
  }
}
