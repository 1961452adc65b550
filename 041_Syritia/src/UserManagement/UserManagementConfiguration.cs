using System.ComponentModel;
using Syritia.Components;
using System.Xml.Serialization;
using Syritia.Components.Design;

namespace Syritia.UserManagement
{
	/// <summary>
	/// Represents a configuration element for the user administration.
	/// </summary>
	[XmlRoot("UserManagement")]
    public class UserManagementConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// XmlSerializer omits attributes equal to their DefaultValue, so each initializer must
        /// match its DefaultValue attribute or an omitted value would read back differently.
        /// </summary>
        private string rolesFile = "roles.bin";
        /// <summary>
        /// The empty default mirrors DefaultValue("") on LocalUserRolesFile.
        /// </summary>
        private string altRolesFile = string.Empty;
		/// <summary>
		/// The empty default mirrors DefaultValue("") on InitialRoles.
		/// </summary>
		private string initialRoles = string.Empty;

		/// <summary>
		/// Gets or sets the role file.
		/// </summary>
		/// <value>The role file.</value>
		[XmlAttribute("UserRolesFile"), DefaultValue("roles.bin"),
		Description("The (relative or absolute) path to a file with user-role assignments."),
		Category("General")]
        public string UserRolesFile
        {
            get { return rolesFile; }
            set { rolesFile = value; }
        }

        /// <summary>
        /// Gets or sets the alternate role file.
        /// </summary>
        /// <value>The alternate role file.</value>
        [XmlAttribute("LocalUserRolesFile"), DefaultValue(""),
		Description("The (relative or absolute) path to a local file with user information, in case the " +
			"UserRolesFile-property is set to a network drive."),
		Category("General")]
        public string LocalUserRolesFile
        {
            get { return altRolesFile; }
            set { altRolesFile = value; }
        }

		/// <summary>
		/// Gets or sets the initial roles.
		/// </summary>
		/// <value>The initial roles.</value>
		[XmlAttribute("InitialRoles"), DefaultValue(""),
		Description("During the first startup of the application, the user will be forced to create one user" +
			" within the administrator role. The initial roles are additional roles."),
		Category("General")]
		public string InitialRoles
		{
			get { return initialRoles; }
			set { initialRoles = value; }
		}
    }
}
