/*
 * Combines child access expressions with a logical OR. Evaluation stops at the first child that
 * yields true. The reported volatility is the highest among the children, and the text form joins
 * them with OR inside parentheses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// An AccessRule that forms an OR link between its child rules.
	/// </summary>
	internal class OrExpression : IAccessExpression
	{
		ICollection<IAccessExpression> expressions;

		internal OrExpression(ICollection<IAccessExpression> p)
		{
			expressions = p;
		}

		#region IAccessExpression Members

		public ResultVolatility Volatility
		{
			get
			{
				ResultVolatility vol = ResultVolatility.Static;
				foreach ( IAccessExpression ex in expressions )
				{
					if ( ex.Volatility > vol )
					{
						vol = ex.Volatility;
					}
				}
				return vol;
			}
		}

		public bool Evaluate(ICollection<IRole> roles, string right, object context)
		{
			// With no children the loop never runs and the result stays false.
			bool result = false;
			foreach ( IAccessExpression ex in expressions )
			{
				result |= ex.Evaluate(roles, right, context);
				if ( result )
				{
					return true;
				}
			}
			return result;
		}

		#endregion

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("(");
			int cnt = 1;
			foreach ( IAccessExpression ex in expressions )
			{
				sb.Append(ex.ToString());
				// A separator is added after every child but the last, so two children give (a OR
				// b).
				if ( cnt < expressions.Count )
				{
					sb.Append(" OR ");
					cnt++;
				}
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
