using System;
using System.Collections.Generic;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// An expression consisting of a single role name.
	/// </summary>
	internal class RoleExpression : IAccessExpression
	{
		/// <summary>
		/// Static registry of every role name seen by any parse in the process, without duplicates;
		/// it grows until Reset.
		/// </summary>
		static List<string> allRoles = new List<string>();

		string rolename;

		internal RoleExpression(string rolename)
		{
			this.rolename = rolename;
			if ( !allRoles.Contains(rolename) )
			{
				allRoles.Add(rolename);
			}
		}

		#region IAccessExpression Members

		/// <summary>
		/// Returns <see cref="ResultVolatility.Auth"/>.
		/// </summary>
		public ResultVolatility Volatility
		{
			get
			{
				return ResultVolatility.Auth;
			}
		}

		/// <summary>
		/// Evaluates bool result.
		/// </summary>
		/// <param name="roles">The set of roles to be evaluated.</param>
		/// <param name="right">The right to be evaluated.</param>
		/// <param name="context">The context objet to be evaluated.</param>
		/// <returns><lang cref="true"/> if the expression evaluates to <lang cref="true"/>.</returns>
		public bool Evaluate(ICollection<IRole> roles, string right, object context)
		{
			// Null roles deny; matching is by SystemName, ordinal and case-sensitive.
			if ( roles == null )
			{
				return false;
			}
			foreach ( IRole user_role in roles )
			{
				if ( user_role.SystemName == this.rolename )
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		internal static void Reset()
		{
			allRoles.Clear();
		}

		/// <summary>
		/// Returns false with the first registered name missing from roleList; "Syritia.NoRole" is
		/// always accepted.
		/// </summary>
		internal static bool Verify(IList<string> roleList, out string wrong)
		{
			wrong = null;
			foreach ( string s in allRoles )
			{
				if ( !roleList.Contains(s) && (s != "Syritia.NoRole") )
				{
					wrong = s;
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			return rolename;
		}
	}
}
