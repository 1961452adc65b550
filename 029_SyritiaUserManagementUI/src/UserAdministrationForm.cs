using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.UserManagement;
using System.ComponentModel;
using System.Security.Principal;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// The user administration form. This form exposes three elements for
  /// user administration and user role assignment. A listview shows the
  /// assigned user names and buttons allow to manage users - editing, creation
  /// or removal.
  /// </summary>
  public partial class UserAdministrationForm : Form
  {
    #region Properties

    /// <summary>
    /// Gets or sets the user collection of this administration.
    /// </summary>
    [Browsable( false )]
    public ICollection<IIdentity> Users
    {
      get { return userAdministrationControl1.Users; }
      // Setting this rebuilds the control's user list.
      set { userAdministrationControl1.Users = value; }
    }

    /// <summary>
    /// Gets or sets the current user.
    /// </summary>
    [Browsable( false )]
    public IIdentity CurrentUser
    {
      get { return userAdministrationControl1.CurrentUser; }
      // Used by the control to keep Remove disabled for the signed-in user.
      set { userAdministrationControl1.CurrentUser = value; }
    }

    #endregion

    /// <summary>
    /// Creates a dynamic containing control.
    /// </summary>
    public UserAdministrationForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Creates a dynamic containing control and
    /// sets an instance of the user administration interface
    /// as bases. This clearly can be done after creation as well.
    /// </summary>
    /// <param name="administration">Specifies the administration interface to set.</param>
    public UserAdministrationForm( IUserAdministration administration )
    {
      InitializeComponent();
      // Only the service is set here. Users is not filled, so the list stays empty until Users is
      // assigned.
      userAdministrationControl1.AdministrationService = administration;
    }
  }
}
