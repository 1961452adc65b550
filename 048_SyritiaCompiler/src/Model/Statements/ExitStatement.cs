/*
 * Represents an exit statement as a sealed leaf Statement, so visiting, copying and kind reporting
 * touch only this node.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// An exit statement.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class ExitStatement : Statement
	{
		public ExitStatement()
		{
		}
 
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		public override void Accept(CompilerProjectNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// Lists only this node's own visit, since the statement has no children.
			ExecuteVisitorActions(
				new Action<CompilerProjectNodeVisitor>[]
				{
					temp => temp.VisitExitStatement(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			

			// With nothing beneath this node, copying covers just its own data.
			StaticCopyUserData(this, sourceNode);
		}

		public override StatementKind Kind
		{
			get { return StatementKind.ExitStatement; }
		}
	}
}
