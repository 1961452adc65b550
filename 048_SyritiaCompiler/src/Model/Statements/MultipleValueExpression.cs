/*
 * Base for multiple-value expressions: it fixes the expression kind to MultipleValue and leaves
 * the specific variant to MultipleValueKind.
 */
using System;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A multiple value.
	/// </summary>
	[Serializable]
	public abstract class MultipleValueExpression : Expression
	{
		protected MultipleValueExpression()
		{
		}
		
		public override ExpressionKind Kind
		{
			get { return ExpressionKind.MultipleValue; }
		}
 
		public abstract MultipleValueKind MultipleValueKind { get; }
	}
}
