using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// Shows a user's name and roles. A new user's name is entered here; an existing user keeps the name.
  /// With <see cref="ForceAdmin"/> the user administrator role stays checked, so that one user can always
  /// administrate the users.
  /// </summary>
  public partial class UserPropertiesForm : Form
  {
    /// <summary>
    /// The role that the first and the last administrating user must keep.
    /// </summary>
    private const string UserAdministratorRole = "Syritia.UserAdministrator";

    private bool forceAdmin;

    /// <summary>
    /// Gets or sets the user name.
    /// </summary>
    public string UserName
    {
      get { return textBoxName.Text.Trim(); }
      set { textBoxName.Text = value; }
    }

    /// <summary>
    /// Gets or sets all roles that the list offers. Setting it unchecks every role.
    /// </summary>
    public ICollection<IRole> AllRoles
    {
      get
      {
        List<IRole> roles = new List<IRole>();
        foreach (IRole role in checkedListBoxRoles.Items)
          roles.Add(role);
        return roles;
      }
      set
      {
        checkedListBoxRoles.Items.Clear();
        if (value != null)
        {
          foreach (IRole role in value)
            checkedListBoxRoles.Items.Add(role);
        }
        CheckAdminRole();
      }
    }

    /// <summary>
    /// Gets or sets the checked roles.
    /// </summary>
    public ICollection<IRole> UserRoles
    {
      get
      {
        List<IRole> roles = new List<IRole>();
        foreach (IRole role in checkedListBoxRoles.CheckedItems)
          roles.Add(role);
        return roles;
      }
      set
      {
        for (int i = 0; i < checkedListBoxRoles.Items.Count; i++)
          checkedListBoxRoles.SetItemChecked(i, value != null && Contains(value, (IRole)checkedListBoxRoles.Items[i]));
        CheckAdminRole();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the user administrator role is checked and cannot be unchecked.
    /// </summary>
    public bool ForceAdmin
    {
      get { return forceAdmin; }
      set
      {
        forceAdmin = value;
        CheckAdminRole();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether a new user is created; only then can the name be entered.
    /// </summary>
    public bool CreationMode
    {
      get { return !textBoxName.ReadOnly; }
      set
      {
        textBoxName.ReadOnly = !value;
        Text = value ? Resource.MSG_Title_NewUser : Resource.MSG_Title_UserProperties;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the check box for the link to the Windows user is shown.
    /// </summary>
    public bool WindowsLoginVisible
    {
      get { return checkBoxWindowsUser.Visible; }
      set { checkBoxWindowsUser.Visible = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the user is to be linked to the Windows user.
    /// </summary>
    public bool LinkToWindowsUserChecked
    {
      get { return checkBoxWindowsUser.Visible && checkBoxWindowsUser.Checked; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UserPropertiesForm"/> class, for a new user.
    /// </summary>
    public UserPropertiesForm()
    {
      InitializeComponent();
      CreationMode = true;
    }

    /// <summary>
    /// Checks the roles that the configuration names for the first user, separated by spaces or line breaks.
    /// </summary>
    /// <param name="roles">The system names of the roles.</param>
    public void SetInitialRoles(string roles)
    {
      if (string.IsNullOrEmpty(roles))
        return;
      List<string> names = new List<string>(roles.Split(new string[] { " ", "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
      for (int i = 0; i < checkedListBoxRoles.Items.Count; i++)
      {
        if (names.Contains(((IRole)checkedListBoxRoles.Items[i]).SystemName))
          checkedListBoxRoles.SetItemChecked(i, true);
      }
    }

    private static bool Contains(ICollection<IRole> roles, IRole role)
    {
      foreach (IRole item in roles)
      {
        if (item.SystemName == role.SystemName)
          return true;
      }
      return false;
    }

    private void CheckAdminRole()
    {
      if (!forceAdmin)
        return;
      for (int i = 0; i < checkedListBoxRoles.Items.Count; i++)
      {
        if (((IRole)checkedListBoxRoles.Items[i]).SystemName == UserAdministratorRole)
          checkedListBoxRoles.SetItemChecked(i, true);
      }
    }

    private void checkedListBoxRoles_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      if (forceAdmin && e.NewValue == CheckState.Unchecked && ((IRole)checkedListBoxRoles.Items[e.Index]).SystemName == UserAdministratorRole)
        e.NewValue = CheckState.Checked;
    }

    /// <summary>
    /// The name is the key of the user in the user files, where '|' separates the fields.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      if (UserName.Length == 0 || UserName.IndexOf('|') >= 0)
      {
        MessageBox.Show(Resource.WA_UserNameInvalid, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      DialogResult = DialogResult.OK;
    }
  }
}
