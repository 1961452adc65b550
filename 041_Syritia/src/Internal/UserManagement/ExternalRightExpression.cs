namespace Syritia.Internal.UserManagement
{
	using System;
	using System.Collections.Generic;
	using Syritia.UserManagement;

	/// <summary>
	/// An AccessExpression.
	/// </summary>
	internal class ExternalRightExpression : IAccessExpression
	{
		/// <summary>
		/// Never null; the constructor rejects null.
		/// </summary>
		IAuthorizationRuleCheck check;

		/// <summary>
		/// Creates a new instance of the <see cref="ExternalRightExpression"/> class.
		/// </summary>
		/// <param name="check">The IAuthorizationRuleCheck that implements the right.</param>
		internal ExternalRightExpression(IAuthorizationRuleCheck check)
		{
			if ( check == null )
			{
				throw new ArgumentNullException("check", "Checker is null");
			}
			this.check = check;
		}

		#region IAccessExpression Members

		public ResultVolatility Volatility
		{
			get
			{
				return check.Volatility;
			}
		}

		/// <summary>
		/// The roles argument is ignored; only the right name and context reach the check
		/// component.
		/// </summary>
		public bool Evaluate(ICollection<IRole> roles, string right, object context)
		{
			return check.HasRight(right, context );
		}

		#endregion

		public override string ToString()
		{
			return check.ToString();
		}
	}
}
