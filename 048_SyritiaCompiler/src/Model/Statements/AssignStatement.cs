/*
 * Models an assignment as a node that owns a target VariableReference and a value Expression, each
 * attached through a setter that keeps its Parent pointing at this statement. Accept lists the
 * target, then the value, then this statement's own visit. CopyUserData copies both children from
 * a source of the same type before this node's own data, and OnDeserialization restores the two
 * parent links. ToString renders the pair in a fixed, culture-independent form.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// An assignment statement.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class AssignStatement : Statement, IDeserializationCallback
	{
		/// <summary>
		/// Uses the setters rather than the fields so both children get this statement as their
		/// Parent.
		/// </summary>
		public AssignStatement(VariableReference variable, Expression expression)
		{
			this.Variable = variable;
			this.Expression = expression;
		}
 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		VariableReference _variable;
		
		public VariableReference Variable
		{
			get { return _variable; }
			// Assigning the same reference again is ignored; null detaches the current child by
			// clearing its Parent.
			set
			{
				if (_variable != value)
				{
					if (value == null && _variable != null)
					{
						_variable.Parent = null;
					}

					_variable = value;
					if (_variable != null)
					{
						_variable.Parent = this;
					}
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Expression _expression;
		
		public Expression Expression
		{
			get { return _expression; }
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
					temp => VisitItemHelper<VariableReference>(_variable, temp),
					temp => VisitItemHelper<Expression>(_expression, temp),
					temp => temp.VisitAssignStatement(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			AssignStatement other = (AssignStatement)sourceNode;
		

			// Each child is copied only when present here, from the source's child in the same
			// slot.
			if (this._variable != null)
			{
				this._variable.CopyUserData(other._variable);
			}

			if (this._expression != null)
			{
				this._expression.CopyUserData(other._expression);
			}

			StaticCopyUserData(this, sourceNode);
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			if (this._variable != null)
			{
				this._variable.Parent = this;
			}
if (this._expression != null)
			{
				this._expression.Parent = this;
			}
		}

		public override StatementKind Kind
		{
			get { return StatementKind.AssignStatement; }
		}

		/// <summary>
		/// For a variable that prints as x and an expression that prints as 1 this gives "x := 1";
		/// a missing side formats as empty text, giving " := 1".
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} := {1}", _variable, _expression);
		}

	}
}
