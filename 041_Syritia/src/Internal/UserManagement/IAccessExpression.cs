/*
 * Contract for a check of whether given roles grant a named right in a context, plus how volatile
 * that result is.
 */
using System.Collections;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UserManagement;


namespace Syritia.Internal.UserManagement
{
	public interface IAccessExpression
	{
		bool Evaluate(ICollection<IRole> roles, string right, object context);
		ResultVolatility Volatility
		{
			get;
		}
	}
}
