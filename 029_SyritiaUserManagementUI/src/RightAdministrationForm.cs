using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.UserManagement;
using System.ComponentModel;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// This form allows to administrate rights of roles. It shows right administration
  /// control, ok and cancel buttons. ok button set the result of the right assignment
  /// as the current right access of right administration. The cancel button callse the
  /// form to close without modifying the right access.
  /// </summary>
  public partial class RightAdministrationForm : Form
  {
    #region Properties

    /// <summary>
    /// Gets or sets a collection of all roles.
    /// </summary>
    [Browsable(false)]
    public ICollection<IRole> Roles
    {
      // Pass-through to the embedded control. The form holds no state of its own.
      get { return rightAdministrationControl.Roles; }
      set { rightAdministrationControl.Roles = value; }
    }

    /// <summary>
    /// Gets or sets a collection of all rights.
    /// </summary>
    [Browsable(false)]
    public ICollection<IRight> Rights
    {
      get { return rightAdministrationControl.Rights; }
      set { rightAdministrationControl.Rights = value; }
    }

    /// <summary>
    /// Gets or sets the instance of the right administration control.
    /// If this property is set, the roles, rights and assignments properties
    /// are set as well.
    /// </summary>
    [Browsable(false)]
    public IRightAdministration RightAdministration
    {
      get { return rightAdministrationControl.RightAdministration; }
      set { rightAdministrationControl.RightAdministration = value; }
    }

    /// <summary>
    /// Gets or sets the currently selected role.
    /// </summary>
    [Browsable(false)]
    public IRole SelectedRole
    {
      get { return rightAdministrationControl.SelectedRole; }
      set { rightAdministrationControl.SelectedRole = value; }
    }

    /// <summary>
    /// Gets a table, describing the assignment between roles and rights.
    /// </summary>
    [Browsable(false)]
    public IDictionary<IRole, ICollection<IRight>> Assignments
    {
      // This is how the caller reads the edited table. The form itself writes nothing back to
      // RightAdministration.
      get { return rightAdministrationControl.Assignments; }
    }

    #endregion

    /// <summary>
    /// Creates a dynamic containing control.
    /// </summary>
    public RightAdministrationForm()
    {
      // The lists stay disabled until Roles is set. With only Roles and Rights set, every right
      // shows as unassigned.
      InitializeComponent();
    }

    /// <summary>
    /// Creates a dynamic containing control and
    /// sets an instance of the right administration interface
    /// as bases. This clearly can be done after creation as well.
    /// </summary>
    /// <param name="admin">Specifies the right administration interface to set.</param>
    public RightAdministrationForm(IRightAdministration admin)
    {
      InitializeComponent();
      // A null admin throws ArgumentNullException from the control's setter.
      rightAdministrationControl.RightAdministration = admin;
    }
  }
}
