using System.Collections.Generic;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// An <see cref="IAccessExpression"/> that evaluates to <c>true</c> under all conditions.
	/// </summary>
	internal class TrueExpression : IAccessExpression
	{
		#region IAccessExpression Members

		/// <summary>
		/// Returns <see cref="ResultVolatility.Static"/>.
		/// </summary>
		public ResultVolatility Volatility
		{
			get
			{
				return ResultVolatility.Static;
			}
		}

		/// <summary>
		/// Always returns <lang cref="true"/>.
		/// </summary>
		/// <param name="roles">The set of roles to be evaluated.</param>
		/// <param name="right">The right to be evaluated.</param>
		/// <param name="context">The context objet to be evaluated.</param>
		/// <returns><lang cref="true"/>, always.</returns>
		public bool Evaluate(ICollection<IRole> roles, string right, object context)
		{
			// Ignores all arguments, null roles included.
			return true;
		}

		#endregion

		/// <summary>
		/// Empty text, so a parsed empty expression prints back as the empty string.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
	}
}
