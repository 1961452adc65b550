/*
 * Represents the SUPER reference as a leaf VariableReference with no children, so visiting,
 * copying and printing involve only the node itself.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A SUPER object definition.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BaseVariableReference : VariableReference
	{
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		public override void Accept(CompilerProjectNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// Only this node's own visit is listed, since there are no children to offer first.
			ExecuteVisitorActions(
				new Action<CompilerProjectNodeVisitor>[]
				{
					temp => temp.VisitBaseVariableReference(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			

			// There is nothing below this node to pair with the source, so only its own data is
			// copied.
			StaticCopyUserData(this, sourceNode);
		}

		public override VariableReferenceKind Kind
		{
			get { return VariableReferenceKind.BaseReference; }
		}

		/// <summary>
		/// Prints the keyword instead of Name, overriding the VariableReference default.
		/// </summary>
		public override string ToString()
		{
			return "SUPER";
		}

	}
}
