/*
 * Combines child access expressions with a logical AND. Evaluation stops at the first child that
 * yields false. The reported volatility is the highest of the children's, and the text form joins
 * the children with AND inside parentheses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// An AccessRule that forms an AND link between its child rules.
	/// </summary>
	internal class AndExpression : IAccessExpression
	{
		ICollection<IAccessExpression> expressions;

		internal AndExpression(ICollection<IAccessExpression> p)
		{
			expressions = p;
		}

		#region IAccessExpression Members

		public ResultVolatility Volatility
		{
			get
			{
				// Starting at Static means an empty child collection reports Static.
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
			// With no children the loop never runs and the result stays true.
			bool result = true;
			foreach ( IAccessExpression ex in expressions )
			{
				result &= ex.Evaluate(roles, right, context);
				if ( !result )
				{
					return false;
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
				// cnt counts the separators already appended, so a separator follows every child
				// but the last; three children give (a AND b AND c).
				if ( cnt < expressions.Count )
				{
					sb.Append(" AND ");
					cnt++;
				}
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
