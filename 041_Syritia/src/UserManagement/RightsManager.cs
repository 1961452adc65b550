using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.UserManagement;
using Syritia.Internal.UserManagement;
using Syritia.UserManagementUI.Commands;

namespace Syritia.UserManagement
{
	/// <summary>
	/// Manages the rights of the currently logged in user
	/// </summary>
	[SyritiaComponentConfiguration("Syritia.UserManagement.AccessRights", typeof(AccessRightConfiguration))]
	[SyritiaComponentService(typeof(IAuthorizationService))]
	[SyritiaComponentService(typeof(IRightAdministration))]
    public class RightsManager : SyritiaComponent, IAuthorizationService, IRightAdministration, IServiceProvider
	{
        #region fields

        /// <summary>
        /// All current roles.
        /// </summary>
        private ICollection<IRole> roles;
        /// <summary>
        /// The list of all available rights.
        /// </summary>
        private IDictionary<string, IRight> rights = new Dictionary<string, IRight>();
        /// <summary>
        /// The cache for verified contextual rights.
        /// </summary>
        private IDictionary<ContextRightKey, bool> contextResults = new Dictionary<ContextRightKey, bool>();
        /// <summary>
        /// The currently granted rights.
        /// </summary>
        private ICollection<IRight> currentRights;
        /// <summary>
        /// List of right names, used for traces to prevent too many traces.
        /// </summary>
        private IList<string> traces = new List<string>();

        /// <summary>
        /// Determines if the component is up and running.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// The right administration command.
        /// </summary>
        private RightAdministrationCommand raCmd = null;
        /// <summary>
        /// The role access.
        /// </summary>
        private IRoleAccess roleAccess;
        
        #endregion

        #region properties

        /// <inheritdoc />
        public override System.Collections.IEnumerable Commands
        {
            get
            {
                if (raCmd == null)
                    InitializeCommands();

                return new Command[] { raCmd };
            }
        }

        #endregion

        #region events
        /// <summary>
        /// Occurs when the current rights or the access context changes.
        /// </summary>
        public event EventHandler<EventArgs> RightsChanged;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RightsManager" /> class.
        /// </summary>
        public RightsManager()
		{
            currentRights = new List<IRight>();
            roles = new List<IRole>();
        }

        /// <summary>
		/// Performs component initialization.
		/// </summary>
		public override void Initialize()
		{
			// Configuration reading and role lookup are deferred until the framework raises
			// StartupCompleting.
			ComponentFramework.StartupCompleting += new EventHandler(ComponentFramework_StartupCompleting);
		}

        /// <summary>
        /// Handles the StartupCompleting event of the ComponentFramework.
        /// Loads the rights configuration and prepares data for access checks.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
            // The order matters. Parsing fills rights' AccessExpression, sets isInitialized and
            // collects role names, and Verify then checks those names against all roles.
            ReadRightsConfiguration();
            ParseExpressions();
            roleAccess = (IRoleAccess)GetService(typeof(IRoleAccess));
            // roles stays the empty list from the constructor until the first CurrentRolesChanged,
            // so currentRights is empty until then.
            roleAccess.CurrentRolesChanged += new EventHandler<RoleChangeEventArgs>(roleAccess_RolesChanged);
            string erroneousExpression;
            if (!RoleExpression.Verify(GetRoleNames(roleAccess.AllRoles), out erroneousExpression))
                throw new ConfigurationErrorsException("Wrong role name or component in Right expression: " + erroneousExpression + " !");
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            // Before startup, roleAccess is null and no command is created.
            if (roleAccess == null || raCmd != null)
                return;

            raCmd = new RightAdministrationCommand(this);
            UpdateCommands();
        }

        /// <summary>
        /// Reads the rights configuration and responds with an error, if missing.
        /// </summary>
        /// <exception cref="ConfigurationErrorsException">Missing right configuration!</exception>
        private void ReadRightsConfiguration()
        {
            // A null result and a result of another type both end in "Missing right
            // configuration!". An empty array fails the administration-right check below.
            if (ConfigurationService.ReadConfiguration("Syritia.UserManagement.AccessRights") is AccessRightConfiguration[] configs)
            {
                bool foundUserAdministrationRight = false;
                for (int j = 0; j < configs.Length; j++)
                {
                    // One entry may list several rights, separated by spaces or CRLF, and each
                    // gets the same expression. For example, "A B\r\nC" yields A, B and C. A bare
                    // "\n" or a tab is not a separator.
                    foreach (string name in configs[j].SystemName.Split(
                            new string[] { " ", "\r\n" },
                            StringSplitOptions.RemoveEmptyEntries))
                    {
                        // The first definition wins, and later duplicates are only traced as
                        // errors.
                        if (rights.ContainsKey(name))
                        {
                            Tracing.SyritiaUserManagement.TraceEvent(
                            TraceEventType.Error,
                            0,
                            string.Format(CultureInfo.CurrentCulture, "Double right configuration ignored: {0}", name));
                        }
                        else
                            rights.Add(name, new Internal.UserManagement.Right(name, configs[j].Expression));
                        if (!foundUserAdministrationRight)
                        {
                            // This is a case-sensitive substring test on the expression text. It
                            // is not a parsed role check.
                            if (name.Equals("Syritia.UserAdministration") && configs[j].Expression.Contains("Syritia.UserAdministrator"))
                                foundUserAdministrationRight = true;
                        }
                    }
                }
                // the user administration right must be configured
                if (!foundUserAdministrationRight)
                {
                    throw new ConfigurationErrorsException("Wrong or missing right definition: " +
                        "Right \"Syritia.UserAdministration\" in role \"Syritia.UserAdministrator\" must be configured!");
                }
            }
            else
                throw new ConfigurationErrorsException("Missing right configuration!");
        }

        /// <summary>
        /// Determines whether a surrounding with the specified right is available.
        /// </summary>
        /// <param name="accessRight">The access right (name).</param>
        /// <param name="context">The specific task context, in which the right is evaluated.</param>
        /// <returns>
        ///   <c>true</c> if a right is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasRight(string accessRight, object context)
        {
            if (accessRight == null)
                return true;

            if (accessRight.Equals("EverGranted"))
                return true;

            // Names missing from the configuration are granted, not denied, and this happens
            // before the initialization check, so they never throw. Each name is traced once, but
            // the traces list grows with every distinct unknown name.
            if (!rights.ContainsKey(accessRight))
            {
                if (!traces.Contains(accessRight))
				{
                    Tracing.SyritiaUserManagement.TraceEvent(
                        TraceEventType.Warning,
                        0,
                        "The right " + accessRight + " does not exist within the configuration!");
                    traces.Add(accessRight);
                }
				return true;
            }

            // "EverGranted", null and unknown names are answered above without this check.
            if (!isInitialized) 
                throw new InvalidOperationException("HasRight accessed before right initialization was completed!");

            IRight right = rights[accessRight];
            if (currentRights.Contains(right))
                return true;
            if (right is Internal.UserManagement.Right comparableRight)
            {
                // A stable right that is not in currentRights is evaluated on every call, with the
                // context, and not cached.
                if (comparableRight.AccessExpression.Volatility == ResultVolatility.Stable)
                    return comparableRight.AccessExpression.Evaluate(roles, accessRight, context);
                // Results that depend on the context are cached per right and context until the
                // roles change (UpdateRights) or this right's expression changes (UpdateRight).
                // The cache has no other bound.
                if (comparableRight.AccessExpression.Volatility == ResultVolatility.ContextData)
                {
                    ContextRightKey cr = new ContextRightKey(comparableRight, context);
                    if (contextResults.TryGetValue(cr, out bool ret))
                        return ret;
                    ret = comparableRight.AccessExpression.Evaluate(roles, accessRight, context);
                    contextResults.Add(cr, ret);
                    return ret;
                }
                // Any other volatility is denied.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Determines whether a right is available, without a specific task context.
        /// </summary>
        /// <param name="accessRight">The access right (name).</param>
        public bool HasRight(string accessRight)
        {
            return HasRight(accessRight, null);
        }

        /// <summary>
        /// Gets the minimum level for a specific right within a specific access context.
        /// </summary>
        /// <param name="accessRight">The access right.</param>
        /// <param name="context">The specific context.</param>
        /// <returns>The minimum level.</returns>
        /// <exception cref="System.NotImplementedException">Not implemented yet!</exception>
        public AccessLevel GetMinimumLevelForRight(string accessRight, object context)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets all available roles.
        /// </summary>
        public ICollection<IRole> AllRoles
        {
            get
            {
                // Before StartupCompleting has run, roleAccess is null.
                if (roleAccess == null)
                    throw new SyritiaUserManagementException("No role management available!");
                return roleAccess.AllRoles;
            }
        }

        /// <summary>
        /// Gets all available rights in the current configuration.
        /// </summary>
        public ICollection<IRight> AllRights
        {
            // This returns a new list, so callers cannot alter the dictionary, though the IRight
            // objects are shared.
            get { return new List<IRight>(rights.Values); }
        }

        /// <summary>
        /// Sets the right expression.
        /// </summary>
        /// <param name="right">The right to be modified.</param>
        /// <param name="expression">The new expression.</param>
        /// <exception cref="System.ArgumentException">Right expression contains wrong role name(s).</exception>
        public void SetRightExpression(string right, string expression)
        {
            string failedRole;
            Internal.UserManagement.Right r;
            Internal.UserManagement.IAccessExpression ex;
            // Only the role names of the new expression are to be verified below.
            RoleExpression.Reset();
            try
            {
                // Parsing also registers the expression's role names with RoleExpression for the
                // Verify call below. Any parse exception becomes an ArgumentException without the
                // original.
                ex = RightExpressionParser.ParseExpression(expression);
            }
            catch
            {
                throw new ArgumentException("Wrong rolename or component in Right expression.");
            }
            // Verify, that all role names (everything that is not an operator) is a valid role...
            if (!RoleExpression.Verify(GetRoleNames(roleAccess.AllRoles), out failedRole))
                throw new ArgumentException("Wrong rolename or component in Right expression: " + failedRole + " !");
            if (rights.ContainsKey(right))
            {
                r = rights[right] as Internal.UserManagement.Right;
                // An existing right is changed in place, so references held in currentRights and
                // in the cache keys stay the same object for UpdateRight.
                r.Expression = expression;
                r.AccessExpression = ex;
            }
            else
            {
                r = new Internal.UserManagement.Right(right, expression);
                r.AccessExpression = ex;
                rights.Add(right, r);
            }
            // Before initialization this does nothing beyond storing the expression.
            UpdateRight(r);
        }

        /// <summary>
        /// Determines whether the specified role has right.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        ///   <c>true</c> if the specified right has role; otherwise, <c>false</c>.
        /// </returns>
        public bool HasRight(IRole role, string right)
        {
            // The indexer throws KeyNotFoundException for an unknown name, unlike
            // HasRight(string), which grants unknown names.
            Internal.UserManagement.Right r = rights[right] as Internal.UserManagement.Right;
            if (r != null)
            {
                ICollection<IRole> rl = new List<IRole>(1);
                rl.Add(role);
                return r.AccessExpression.Evaluate(rl, right, null);
            }
            return false;
        }

        /// <summary>
        /// Handles the RolesChanged event of the roleAccess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoleChangeEventArgs"/> instance containing the event data.</param>
        private void roleAccess_RolesChanged(object sender, RoleChangeEventArgs e)
        {
            roles = e.Roles;
            UpdateRights();
        }

        /// <summary>
        /// Updates the currently granted rights, depending on the current role-list.
        /// </summary>
        private void UpdateRights()
        {
            if (!isInitialized)
                return;
            currentRights.Clear();
            contextResults.Clear();
            // Every entry is added by this class as Internal.UserManagement.Right, which the cast
            // in this foreach relies on.
            foreach (Internal.UserManagement.Right right in rights.Values)
            {
                // Only rights ranking below ContextData are precomputed, with a null context.
                // Context-dependent rights are evaluated on demand in HasRight.
                if (right.AccessExpression.Volatility < ResultVolatility.ContextData &&
                    right.AccessExpression.Evaluate(roles, null, null))
                    currentRights.Add(right);
            }
            // This must follow the rebuild, because UpdateCommands calls HasRight.
            UpdateCommands();
            // This is raised on every role change, even when the granted set is unchanged.
            OnRightsChanged(new EventArgs());
        }

        /// <summary>
        /// Updates the right's current association with the individual role.
        /// </summary>
        /// <param name="r">The right.</param>
        private void UpdateRight(Internal.UserManagement.Right r)
        {
            if (!isInitialized)
                return;
            // Within the precomputed branch, the event fires only when membership changes. It
            // fires when the right was held and is not re-added, or was not held and is now added.
            bool hasChanged = false;
            if (currentRights.Contains(r))
            {
                currentRights.Remove(r);
                hasChanged = true;
            }
            // The keys are iterated over a copy, because removing from a Dictionary while
            // enumerating it throws.
            foreach (ContextRightKey contextRight in new List<ContextRightKey>(contextResults.Keys))
            {
                if (contextRight.Right.Equals(r))
                    contextResults.Remove(contextRight);
            }
            if (r.AccessExpression.Volatility < ResultVolatility.ContextData)
            {
                if (r.AccessExpression.Evaluate(roles, null, null))
                {
                    currentRights.Add(r);
                    if (!hasChanged)
                        OnRightsChanged(new EventArgs());
                }
                else if (hasChanged)
                    OnRightsChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Updates the commands.
        /// </summary>
        private void UpdateCommands()
        {
            if (raCmd == null)
                return;
            // "Syritia.UserAdministration" is always configured, so this HasRight throws before
            // initialization. From InitializeCommands it is reached only after roleAccess is set,
            // which follows ParseExpressions.
            raCmd.Enabled = HasRight("Syritia.UserAdministration", null);
        }

        /// <summary>
        /// Parses the expressions.
        /// </summary>
        private void ParseExpressions()
        {
            RightExpressionParser.ComponentFramework = ComponentFramework;
            // This clears previously collected role names, so Verify checks only names from the
            // configured expressions.
            RoleExpression.Reset();
            try
            {
                // Parse right expressions
                foreach (Internal.UserManagement.Right r in rights.Values)
                {
                    r.AccessExpression = Internal.UserManagement.RightExpressionParser.ParseExpression(r.Expression);
                }
            }
            catch
            {
                // Any failure in any expression lands here, and isInitialized then stays false.
                throw new ConfigurationErrorsException("Wrong right expression in application configuration!");
            }
            // This is set only after every expression has parsed. HasRight throws for configured
            // rights until then.
            isInitialized = true;
        }

        /// <summary>
        /// Gets the role names from a collection of roles.
        /// </summary>
        /// <param name="userRoles">The user roles.</param>
        /// <returns>List of roles.</returns>
        private static IList<string> GetRoleNames(ICollection<IRole> userRoles)
        {
            IList<string> roleNames = new List<string>(userRoles.Count);
            foreach (IRole role in userRoles)
            {
                roleNames.Add(role.SystemName);
            }
            return roleNames;
        }

        /// <summary>
        /// Raises the <see>
        ///       <cref>RightsChanged</cref>
        ///     </see> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected virtual void OnRightsChanged(EventArgs e)
        {
            if (RightsChanged != null)
                RightsChanged(this, e);
        }

        /// <summary>
        /// The unqualified GetService call in ComponentFramework_StartupCompleting cannot bind to
        /// this explicit implementation. Unlike the usual convention of returning null, unknown
        /// types throw here.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");

            if (serviceType.Equals(typeof(IAuthorizationService)))
                return this;
            if (serviceType.Equals(typeof(IRightAdministration)))
                return this;
            throw new ConfigurationErrorsException("Configured wrong service for RightsManager component.");
        }
    }

    /// <summary>
    /// Association of a right with a (potential) context.
    /// </summary>
    internal class ContextRightKey
    {
        private IRight right;
        private object context;
        private int hash;


        /// <summary>
        /// Gets the associated context.
        /// </summary>
        /// <value>The context.</value>
        internal object Context
        {
            get { return context; }
        }

        /// <summary>
        /// Gets the associated right.
        /// </summary>
        /// <value>The right.</value>
        internal IRight Right
        {
            get { return right; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextRightKey" /> class.
        /// </summary>
        /// <param name="right">The right.</param>
        /// <param name="cont">The context.</param>
        /// <exception cref="System.ArgumentNullException">right is null</exception>
        internal ContextRightKey(IRight right, object cont)
        {
            // A null context is allowed and means "no context".
            if (right == null)
                throw new ArgumentNullException("right", "right is null!");
            this.right = right;
            context = cont;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="a">The <see cref="System.Object" /> to compare with this instance.</param>
        public override bool Equals(object a)
        {
            // The context is compared with == on object, which is reference equality. Two
            // separately boxed values that are equal, such as 5 and 5, never match, so each gets
            // its own cache entry.
            ContextRightKey kc = a as ContextRightKey;
            return kc != null &&
                kc.Right.Equals(this.Right) &&
                kc.context == this.context;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Zero marks "not yet computed", so a key whose sum is zero is recomputed on every
            // call. Caching is consistent because right and context are never reassigned after
            // construction.
            if (hash != 0)
                return hash;
            // The sum wraps on overflow in the default unchecked context. A null context adds 0.
            hash = right.GetHashCode() + ((context != null) ? context.GetHashCode() : 0);
            return hash;
        }
    }
}
