using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Opens the rights administration and sets a new expression for each right whose roles were changed there.
    /// </summary>
    public class RightAdministrationCommand : Command
    {
        private readonly IRightAdministration rightAdministration;
        private bool active;

        /// <summary>
        /// Gets or sets a value indicating whether this command is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return this.active; }
            set { this.active = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RightAdministrationCommand"/> class.
        /// </summary>
        /// <param name="rightAdministration">The rights and their expressions.</param>
        public RightAdministrationCommand(IRightAdministration rightAdministration)
        {
            this.OriginalName = "Tools.RightAdministration";
            this.rightAdministration = rightAdministration;
        }

        /// <summary>
        /// A changed right gets the expression "RoleA OR RoleB ..." of the roles that hold it; an unchanged
        /// right keeps its expression.
        /// </summary>
        protected override void OnExecute(Object context, params object[] parameters)
        {
            using (RightAdministrationForm form = new RightAdministrationForm(this.rightAdministration))
            {
                IDictionary<IRole, ICollection<IRight>> before = form.Assignments;
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                IDictionary<IRole, ICollection<IRight>> after = form.Assignments;

                foreach (IRight right in this.rightAdministration.AllRights)
                {
                    List<string> roles = new List<string>();
                    bool changed = false;
                    foreach (KeyValuePair<IRole, ICollection<IRight>> item in after)
                    {
                        bool granted = item.Value.Contains(right);
                        if (granted)
                            roles.Add(item.Key.SystemName);
                        if (granted != before[item.Key].Contains(right))
                            changed = true;
                    }
                    if (!changed)
                        continue;
                    if (roles.Count == 0)
                    {
                        MessageBox.Show(String.Format(CultureInfo.CurrentUICulture, Resource.WA_RightWithoutRole, right.Name), Resource.MSG_Title_RightAdministration, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }
                    try
                    {
                        this.rightAdministration.SetRightExpression(right.Name, String.Join(" OR ", roles.ToArray()));
                    }
                    catch (ArgumentException ex)
                    {
                        MessageBox.Show(String.Format(CultureInfo.CurrentUICulture, Resource.ER_SetRight, right.Name, ex.Message), Resource.MSG_Title_RightAdministration, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Like the user administration, the command is hidden unless it is enabled.
        /// </summary>
        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            return this.active ? CommandStates.Default : CommandStates.Invisible;
        }
    }
}
