/*
 * Models an ELSIF branch as a condition Expression and the statements it guards, both owned by
 * this node. The type derives from CompilerProjectNode, not from Statement. The condition is
 * attached through a setter that maintains its Parent link. The statement collection is created
 * from a non-null constructor sequence or on the first read of Statements. Accept lists the
 * condition, then the statements, then this node's own visit, and CopyUserData and
 * OnDeserialization follow the same order.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// An ELSIF statement.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class ElsifStatement : CompilerProjectNode, IDeserializationCallback
	{
		public ElsifStatement(Expression expression, IEnumerable<Statement> statements)
		{
			this.Expression = expression;
			if (statements != null)
			{
				this._statements = new CompilerProjectNodeCollection<Statement>(this);
				this._statements.AddRange(statements);
			}
		}
 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Expression _expression;
		
		public Expression Expression
		{
			get { return _expression; }
			// Null clears the previous condition's Parent; a non-null condition gets this node as
			// Parent; assigning the same reference again changes nothing.
			set
			{
				if (_expression != value)
				{
					if (value == null && _expression != null)
					{
						_expression.Parent = null;
					}

					_expression = value;
					if (_expression != null)
					{
						_expression.Parent = this;
					}
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CompilerProjectNodeCollection<Statement> _statements;

		public CompilerProjectNodeCollection<Statement> Statements
		{
			get
			{
				if(_statements == null)
				{
					this._statements = new CompilerProjectNodeCollection<Statement>(this);
				}
				return _statements;
			}
		}
 
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		public override void Accept(CompilerProjectNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			ExecuteVisitorActions(
				new Action<CompilerProjectNodeVisitor>[]
				{
					temp => VisitItemHelper<Expression>(_expression, temp),
					temp => VisitItemHelper<Statement>(_statements, temp),
					temp => temp.VisitElsifStatement(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			ElsifStatement other = (ElsifStatement)sourceNode;
		

			if (this._expression != null)
			{
				this._expression.CopyUserData(other._expression);
			}

			// Statements are paired by index, so the source ElsifStatement must hold at least as
			// many.
			if (this._statements != null)
			{
for (int i = 0; i < this._statements.Count; i++)
				{
					this._statements[i].CopyUserData(other._statements[i]);
				}
			}

			StaticCopyUserData(this, sourceNode);
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			if (this._expression != null)
			{
				this._expression.Parent = this;
			}
// Sets the collection's own Parent as well as the Parent of each statement.
if (this._statements != null)
			{
				this._statements.Parent = this;
foreach (Statement node in this._statements)
				{
					node.Parent = this;
				}
			}
		}
	}
}
