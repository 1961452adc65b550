/*
 * Keeps an in-memory table mapping each role to the rights it holds, and lets the user edit that
 * table. When the RightAdministration instance, the roles and the rights are all set, the table is
 * built by asking the instance which rights each role has. The combo box picks a role, and
 * UpdateRights splits all rights into the assigned and unassigned list boxes for that role. The
 * buttons and double clicks change only the table and then redraw the lists, and Assignments hands
 * out a copy of the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// This control manages the administration rights. It allows to add or remove
  /// rights to a given role.
  /// </summary>
  public partial class RightAdministrationControl : UserControl
  {
    #region Attributes

    /// <summary>
    /// Kept as a List so UpdateRoles can pick roles[0] as the default selection.
    /// </summary>
    private List<IRole> roles;
    private ICollection<IRight> rights;
    /// <summary>
    /// Emptied and refilled by UpdateAssignments; the assign and unassign handlers change its lists
    /// in place.
    /// </summary>
    private Dictionary<IRole, List<IRight>> assignments = new Dictionary<IRole, List<IRight>>();
    private IRightAdministration rightAdmin;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a collection of all roles.
    /// </summary>
    [Browsable(false)]
    public ICollection<IRole> Roles
    {
      get { return roles; }
      set
      {
        // The list is a copy of the passed collection, so later changes to the caller's collection
        // do not show up here.
        roles = new List<IRole>(value);
        // The table is rebuilt before the combo box is refilled, because changing the combo box
        // selection can raise SelectedIndexChanged, which redraws the lists from the table.
        UpdateAssignments();
        UpdateRoles();
      }
    }

    /// <summary>
    /// Gets or sets a collection of all rights.
    /// </summary>
    [Browsable(false)]
    public ICollection<IRight> Rights
    {
      get { return rights; }
      set
      {
        rights = new List<IRight>(value);
        UpdateAssignments();
        UpdateRights();
      }
    }

    /// <summary>
    /// Gets or sets the instance of the right administration control.
    /// If this property is set, the roles, rights and assignments properties
    /// are set as well.
    /// </summary>
    [Browsable(false)]
    public IRightAdministration RightAdministration
    {
      get { return rightAdmin; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value", "Setting null as RightAdministration reference!");
        }
        // While these two setters run, rightAdmin still holds the previous value (null on first
        // use), so the table they build is stale or empty; that is why it is rebuilt after
        // rightAdmin is stored.
        Rights = value.AllRights;
        Roles = value.AllRoles;
        rightAdmin = value;
        UpdateAssignments();
        UpdateRights();
      }
    }

    /// <summary>
    /// Gets or sets the currently selected role.
    /// </summary>
    [Browsable(false)]
    public IRole SelectedRole
    {
      get { return comboBoxRoles.SelectedItem as IRole; }
      set
      {
        // A role not in the roles list clears the selection, which disables both lists and both
        // buttons through the redraw.
        if (roles.Contains(value))
        {
          comboBoxRoles.SelectedItem = value;
        }
        else
        {
          comboBoxRoles.SelectedItem = null;
        }
      }
    }

    /// <summary>
    /// Gets a table, describing the assignment between roles and rights.
    /// </summary>
    [Browsable(false)]
    public IDictionary<IRole, ICollection<IRight>> Assignments
    {
      get
      {
        // Each role gets a new list, so callers can change the result without touching the table;
        // the role and right objects themselves are shared.
        Dictionary<IRole, ICollection<IRight>> result = new Dictionary<IRole, ICollection<IRight>>(assignments.Count);
        foreach (var item in assignments)
        {
          result.Add(item.Key, new List<IRight>(item.Value));
        }
        return result;
      }
    }

    #endregion

    /// <summary>
    /// Creation constructor.
    /// </summary>
    public RightAdministrationControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializes the assignments table fo useablility.
    /// </summary>
    protected void UpdateAssignments()
    {
      assignments.Clear();
      // If any of the three inputs is missing, the table stays empty and every right is shown as
      // unassigned.
      if (rightAdmin == null || roles == null || rights == null)
      {
        return;
      }
      foreach (IRole role in roles)
      {
        List<IRight> right = new List<IRight>();
        foreach (IRight item in rights)
        {
          // Rights are checked by name, one call per role and right pair; for example, 3 roles and
          // 4 rights make 12 calls.
          if (rightAdmin.HasRight(role, item.Name))
          {
            right.Add(item);
          }
        }
        assignments.Add(role, right);
      }
    }

    /// <summary>
    /// Updates the roles for displaying in the combo box.
    /// </summary>
    protected void UpdateRoles()
    {
      comboBoxRoles.Items.Clear();
      if (roles != null)
      {
        foreach (IRole item in roles)
        {
          comboBoxRoles.Items.Add(item);
        }
      }
      // Selects the first role, or nothing when the list is null or empty.
      comboBoxRoles.SelectedItem = (roles != null && roles.Count > 0) ? roles[0] : null;
    }

    /// <summary>
    /// Updates the rights to be displayed in the two right lists.
    /// </summary>
    protected void UpdateRights()
    {
      listBoxAssigned.BeginUpdate();
      listBoxUnassigned.BeginUpdate();
      listBoxAssigned.Items.Clear();
      listBoxUnassigned.Items.Clear();
      if (SelectedRole != null)
      {
        if (rights != null)
        {
          foreach (IRight item in rights)
          {
            // if the selected role has the right then insert it in assigned box
            // otherwise insert it into unassigned box
            if (assignments.ContainsKey(SelectedRole) && assignments[SelectedRole].Contains(item))
            {
              listBoxAssigned.Items.Add(item);
            }
            else
            {
              listBoxUnassigned.Items.Add(item);
            }
          }
        }
        // Both buttons are turned on here whatever the list selection is; the list boxes'
        // SelectedIndexChanged handlers turn each one off again when its list has no selection.
        listBoxAssigned.Enabled = true;
        listBoxUnassigned.Enabled = true;
        buttonAssign.Enabled = true;
        buttonUnassign.Enabled = true;
      }
      else
      {
        listBoxAssigned.Enabled = false;
        listBoxUnassigned.Enabled = false;
        buttonAssign.Enabled = false;
        buttonUnassign.Enabled = false;
      }
      listBoxAssigned.EndUpdate();
      listBoxUnassigned.EndUpdate();
    }

    private void buttonUnassign_Click(object sender, EventArgs e)
    {
      if (SelectedRole == null)
      {
        return;
      }
      // These items are removed from the role's list, not from the list box, so looping over the
      // box's selection stays valid; UpdateRights redraws the lists afterwards.
      var items = listBoxAssigned.SelectedItems;
      List<IRight> rights;
      // A role with no entry in the table, for example while it is still empty, gets a new empty
      // list that is added to the table.
      if (!assignments.ContainsKey(SelectedRole))
      {
        rights = new List<IRight>();
        assignments.Add(SelectedRole, rights);
      }
      else
      {
        rights = assignments[SelectedRole];
      }
      foreach (IRight item in items)
      {
        if (rights.Contains(item))
        {
          rights.Remove(item);
        }
      }
      UpdateRights();
    }

    private void buttonAssign_Click(object sender, EventArgs e)
    {
      if (SelectedRole == null)
      {
        return;
      }
      var items = listBoxUnassigned.SelectedItems;
      List<IRight> rights;
      if (!assignments.ContainsKey(SelectedRole))
      {
        rights = new List<IRight>();
        assignments.Add(SelectedRole, rights);
      }
      else
      {
        rights = assignments[SelectedRole];
      }
      foreach (IRight item in items)
      {
        if (!rights.Contains(item))
        {
          rights.Add(item);
        }
      }
      UpdateRights();
    }

    /// <summary>
    /// Switching roles redraws both lists for the newly selected role.
    /// </summary>
    private void comboBoxRoles_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateRights();
    }

    private void listBoxAssigned_SelectedIndexChanged(object sender, EventArgs e)
    {
      buttonUnassign.Enabled = (listBoxAssigned.SelectedItems.Count > 0);
    }

    private void listBoxUnassigned_SelectedIndexChanged(object sender, EventArgs e)
    {
      buttonAssign.Enabled = (listBoxUnassigned.SelectedItems.Count > 0);
    }

    private void listBoxUnassigned_DoubleClick(object sender, EventArgs e)
    {
      if (SelectedRole != null && listBoxUnassigned.SelectedItem != null)
      {
        List<IRight> rights;
        // Adds the double-clicked right, creating the role's list first if it has none.
        if (!assignments.TryGetValue(SelectedRole, out rights))
        {
          rights = new List<IRight>();
          assignments.Add(SelectedRole, rights);
        }
        if (!rights.Contains(listBoxUnassigned.SelectedItem as IRight))
        {
          rights.Add(listBoxUnassigned.SelectedItem as IRight);
        }
      }
      // The lists are redrawn even when nothing changed, for example after a double click on empty
      // space.
      UpdateRights();
    }

    private void listBoxAssigned_DoubleClick(object sender, EventArgs e)
    {
      if (SelectedRole != null && listBoxAssigned.SelectedItem != null)
      {
        List<IRight> rights;
        // Removal happens only when the role has a list and that list holds the right.
        if (assignments.TryGetValue(SelectedRole, out rights) && rights.Contains(listBoxAssigned.SelectedItem as IRight))
        {
          rights.Remove(listBoxAssigned.SelectedItem as IRight);
        }
      }
      UpdateRights();
    }
  }
}
