using System;
using System.ComponentModel;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// A Role set upon a <see cref="User"/>.
	/// </summary>
	[SerializableAttribute]
	public class Role : IRole, INotifyPropertyChanged
	{
		static int cnt = 0;

		string name;
		string dname;
		string desc;

		/// <summary>
		/// Creates a new instance of a <see cref="Role"/>.
		/// </summary>
		public Role()
		{
			// Name and display name share the counter value: the third default role is "Role3",
			// shown as "Role 3". The counter spans all Role instances.
			name = "Role" + (++cnt).ToString();
			desc = "";
			dname = "Role " + cnt.ToString();
		}

		/// <summary>
		/// Creates a new instance of a <see cref="Role"/>.
		/// </summary>
		/// <param name="name">The name of the role.</param>
		public Role(string name)
		{
			this.name = name;
			desc = "";
			// With only a name given, the display name equals the system name.
			dname = name;
		}

		public Role(string name, string displayName)
		{
			this.name = name;
			desc = "";
			dname = displayName;
		}

		/// <summary>
		/// Creates a new instance of a <see cref="Role"/>.
		/// </summary>
		/// <param name="name">The name of the role.</param>
		/// <param name="description">The description of the role.</param>
		public Role(string name, string displayName, string description)
		{
			this.name = name;
			desc = description;
			dname = displayName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Role"/> class.
		/// </summary>
		/// <param name="original"></param>
		public Role(IRole original)
		{
			if ( original == null )
			{
				throw new ArgumentNullException("original");
			}
			name = original.SystemName;
			desc = original.Description;
			dname = original.DisplayName;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if ( PropertyChanged != null )
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Gets/sets the name of the <see cref="Role"/>.
		/// </summary>
		[Description("The internal name of this right.")]
		public string SystemName
		{
			get
			{
				return name;
			}
			set
			{
				// Notifies only on an actual change; DisplayName and Description follow the same
				// rule.
				if ( name != value )
				{
					name = value;
					OnPropertyChanged(new PropertyChangedEventArgs("SystemName"));
				}
			}
		}

		[Description("The internal name of this right.")]
		public string DisplayName
		{
			get
			{
				return dname;
			}
			set
			{
				if ( dname != value )
				{
					dname = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DisplayName"));
				}
			}
		}

		/// <summary>
		/// Gets/sets the description of the <see cref="Role"/>.
		/// </summary>
		[DefaultValue(""), Description("The description for this role.")]
		public string Description
		{
			get
			{
				return desc;
			}
			set
			{
				if ( desc != value )
				{
					desc = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Description"));
				}
			}
		}

		/// <summary>
		/// Shows the display name; RoleExpression matches on SystemName, so roles with equal
		/// display names stay distinct.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
	}
}
