using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using Syritia.UserManagement;


namespace Syritia.UserManagementUI
{
  /// <summary>
  /// This control manages the user administration. It allows to add or remove
  /// users. The user can be assigned to multiple roles.
  /// </summary>
  public partial class UserAdministrationControl : UserControl
  {
    #region Properties

    /// <summary>
    /// Gets or sets a value to determine if a warning dialog is shown
    /// if a user should be removed.
    /// </summary>
    [DefaultValue( true )]
    [Description( "Flag, if a warning dialog is shown if a user should be removed." )]
    public bool ShowWarningOnRemoval
    {
      get { return warnOnRemove; }
      set { warnOnRemove = value; }
    }
    /// <summary>
    /// Starts true to match the DefaultValue attribute above.
    /// </summary>
    private bool warnOnRemove = true;

    /// <summary>
    /// Gets or sets the user collection of this administration.
    /// </summary>
    [Browsable( false )]
    public ICollection<IIdentity> Users
    {
      get { return users; }
      set
      {
        // Stored without copying. Initialize rebuilds the list view, and null simply leaves it
        // empty.
        users = value;
        Initialize();
      }
    }

    /// <summary>
    /// Gets or sets the current user.
    /// </summary>
    [Browsable( false )]
    public IIdentity CurrentUser
    {
      get { return current; }
      set { current = value; }
    }

    /// <summary>
    /// Gets a value indicating wheather design-time mode is active or not.
    /// </summary>
    [Browsable( false )]
    public static bool DesignMode
    {
      // Static, and hides the inherited instance DesignMode. It is true whenever there is no entry
      // assembly.
      get { return Assembly.GetEntryAssembly() == null; }
    }

    /// <summary>
    /// Gets or sets the instance of administration service.
    /// </summary>
    [Browsable( false )]
    public IUserAdministration AdministrationService
    {
      get { return administration; }
      set { administration = value; }
    }

    #endregion

    #region Attributes

    private ICollection<IIdentity> users;
    private IIdentity current;
    private IUserAdministration administration;
    private UserPropertiesForm upf;

    #endregion

    /// <summary>
    /// Creates a dynamic containing control.
    /// </summary>
    public UserAdministrationControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Creates a dynamic containing control and
    /// sets an instance of the user administration interface
    /// as bases. This clearly can be done after creation as well.
    /// </summary>
    /// <param name="administration">Specifies the administration interface to set.</param>
    public UserAdministrationControl( IUserAdministration administration )
    {
      // Checked before InitializeComponent, so no controls are built for a null service.
      if ( administration == null )
      {
        throw new ArgumentNullException( "administration" );
      }
      InitializeComponent();
      this.administration = administration;
      // Set through the property so the list view is filled.
      this.Users = administration.Users;
    }

    /// <summary>
    /// Initializes the user administration process.
    /// </summary>
    protected void Initialize()
    {
      listViewUsers.Items.Clear();
      if ( users == null || users.Count == 0 )
      {
        return;
      }
      foreach ( IIdentity item in users )
      {
        AddUserItem( item );
      }
    }

    private void AddUserItem( IIdentity ident )
    {
      ListViewItem item = new ListViewItem( ident.Name );
      // Index 0 is the only image in imageList.
      item.ImageIndex = 0;
      // The identity is kept in Tag. Edit, Remove and SetButtonStates read it back from there.
      item.Tag = ident;
      listViewUsers.Items.Add( item );
    }

    private void buttonNew_Click( object sender, EventArgs e )
    {
      Create();
    }

    private void buttonEdit_Click( object sender, EventArgs e )
    {
      Edit();
    }

    private void buttonRemove_Click( object sender, EventArgs e )
    {
      Remove();
    }

    private void listViewUsers_SelectedIndexChanged( object sender, EventArgs e )
    {
      SetButtonStates();
    }

    private void listViewUsers_DoubleClick( object sender, EventArgs e )
    {
      Edit();
    }

    private void listViewUsers_KeyUp( object sender, KeyEventArgs e )
    {
      if ( e.KeyCode == Keys.Delete )
      {
        if ( buttonRemove.Enabled )
        {
          Remove();
        }
      }
      else if ( e.KeyCode == Keys.Return )
      {
        Edit();
      }
    }

    private void Create()
    {
      // The dialog is created once and reused for Create and Edit, so the values below are set
      // before each showing.
      if ( upf == null )
      {
        upf = new UserPropertiesForm();
      }
      // A new user cannot be the sole user administrator.
      upf.ForceAdmin = false;
      upf.AllRoles = administration.Roles;
      upf.CreationMode = true;
      upf.UserName = "";
      // showing the dialog
      if ( upf.ShowDialog( this ) == DialogResult.OK )
      {
        // create the instance
        if ( administration.GetUser( upf.UserName ) != null )
        {
          // user already exists
          MessageBox.Show( String.Format( CultureInfo.CurrentUICulture, Resource.WA_UserExists, upf.UserName ), Resource.MSG_TitleCreate, MessageBoxButtons.OK, MessageBoxIcon.Warning );
          return;
        }
        // A failure in either call shows the error and leaves the list view unchanged.
        IIdentity ident;
        try
        {
          ident = administration.CreateUser( upf.UserName );
          administration.SetUserRoles( ident, upf.UserRoles );
        }
        catch ( Exception ex )
        {
          MessageBox.Show( String.Format( CultureInfo.CurrentUICulture, Resource.ER_CreateUser, upf.UserName ), Resource.MSG_TitleCreate, MessageBoxButtons.OK, MessageBoxIcon.Error );
          Trace.WriteLine( "Exception while creating user: " + ex.Message );
          return;
        }
        AddUserItem( ident );
      }
    }

    private void Edit()
    {
      // Double click and Return reach this method whatever the button state, so exactly one
      // selection is required here too.
      if ( listViewUsers.SelectedItems.Count != 1 )
      {
        return;
      }
      IIdentity ident = listViewUsers.SelectedItems[0].Tag as IIdentity;
      if ( upf == null )
      {
        upf = new UserPropertiesForm();
      }
      // True only when ident is the sole holder of the user-administrator role.
      upf.ForceAdmin = IsUniqueUserAdministrator( ident );
      upf.AllRoles = administration.Roles;
      upf.UserName = ident.Name;
      upf.UserRoles = administration.GetUserRoles( ident );
      upf.CreationMode = false;
      // showing the dialog
      if ( upf.ShowDialog( this ) == DialogResult.OK )
      {
        // Roles are written only on OK. Cancel leaves them as they were.
        administration.SetUserRoles( ident, upf.UserRoles );
      }
    }

    /// <summary>
    /// Returns true only if ident has the user-administrator role and no other user in
    /// administration.Users has it. It matches on SystemName and makes one GetUserRoles call per
    /// user.
    /// </summary>
    private bool IsUniqueUserAdministrator( IIdentity ident )
    {
      // get the user roles
      // test if the user has the user administrator role
      bool hasAdminRole = false;
      foreach ( var role in administration.GetUserRoles( ident ) )
      {
        if ( role.SystemName == "Syritia.UserAdministrator" )
        {
          hasAdminRole = true;
          break;
        }
      }
      if ( hasAdminRole == false )
      {
        // if not then trivially.
        return false;
      }
      foreach ( var user in administration.Users )
      {
        if ( ident.Equals( user ) == false )
        {
          // compare with all other users, if they have the admin role
          foreach ( var role in administration.GetUserRoles( user ) )
          {
            if ( role.SystemName == "Syritia.UserAdministrator" )
            {
              // the user is not the unique administrator. There is another admin.
              return false;
            }
          }
        }
      }
      // there is no other administrator. So return true.
      return true;
    }

    private void Remove()
    {
      // Copied because removing items from the list view changes SelectedItems during the loop
      // below.
      System.Collections.ArrayList items = new System.Collections.ArrayList( listViewUsers.SelectedItems );
      if ( items.Count == 0 )
      {
        return;
      }
      // The confirmation can be switched off through ShowWarningOnRemoval.
      if ( warnOnRemove )
      {
        if ( MessageBox.Show(
          items.Count == 1 ?
            String.Format( CultureInfo.InvariantCulture, Resource.WA_Remove, listViewUsers.SelectedItems[0].Text ) : Resource.WA_Removes,
            Resource.MSG_Ttile_Remove, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
        {
          // cancel
          return;
        }
      }
      foreach ( ListViewItem item in items )
      {
        IIdentity ident = item.Tag as IIdentity;
        administration.RemoveUser( ident );
        listViewUsers.Items.Remove( item );
      }
    }

    /// <summary>
    /// Edit needs exactly one selected user, and Remove needs at least one.
    /// </summary>
    private void SetButtonStates()
    {
      bool singleSelection = ( listViewUsers.SelectedItems.Count == 1 );
      bool anySelection = ( listViewUsers.SelectedItems.Count > 0 );
      // Compares each selected item's identity with CurrentUser. Remove is disabled while
      // any of them is the signed-in user.
      bool currentUserSelected = false;
      foreach ( ListViewItem item in listViewUsers.SelectedItems )
      {
        if ( item.Tag.Equals( current ) )
        {
          currentUserSelected = true;
        }
      }
      buttonEdit.Enabled = singleSelection;
      buttonRemove.Enabled = anySelection && !currentUserSelected;
    }
  }
}
