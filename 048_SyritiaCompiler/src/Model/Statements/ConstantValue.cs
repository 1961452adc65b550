/*
 * Holds a constant's text as a leaf node with a settable string and no child nodes.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A constant value.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class ConstantValue : CompilerProjectNode
	{
		/// <summary>
		/// The text is stored as given, including null.
		/// </summary>
		public ConstantValue(string value)
		{
			this.value = value;
		}
 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string value;
		
		public string Value
		{
			get { return value; }
			// Plain assignment with no parent handling, since a string is not a node.
			set
			{
				this.value = value;
			}
		}
 
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		public override void Accept(CompilerProjectNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// Only this node's visit is listed, because the text is not a node to visit.
			ExecuteVisitorActions(
				new Action<CompilerProjectNodeVisitor>[]
				{
					temp => temp.VisitConstantValue(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			

			// With no child nodes, only this node's own data is copied from the source.
			StaticCopyUserData(this, sourceNode);
		}

	}
}
