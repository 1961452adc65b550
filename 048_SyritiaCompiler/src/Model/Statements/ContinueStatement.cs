/*
 * Represents a continue statement as a leaf Statement with no children, so visiting and copying
 * involve only the node itself; it relies on the implicit public constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A continue statement.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public class ContinueStatement : Statement
	{
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		public override void Accept(CompilerProjectNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// A single action, because there is no child to visit before this node.
			ExecuteVisitorActions(
				new Action<CompilerProjectNodeVisitor>[]
				{
					temp => temp.VisitContinueStatement(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			

			StaticCopyUserData(this, sourceNode);
		}

		/// <summary>
		/// A fixed kind value that distinguishes this leaf from the other statements.
		/// </summary>
		public override StatementKind Kind
		{
			get { return StatementKind.ContinueStatement; }
		}
	}
}
