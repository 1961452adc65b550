/*
 * Models a case statement as a selector Expression, an ordered list of CaseElement branches and an
 * optional list of default statements, all owned by this node. The selector goes through a setter
 * that keeps its Parent link. Each list is created either by the constructor from a non-null
 * sequence or on the first read of its property. Accept lists the selector, the branches, the
 * default statements and finally this node's own visit. CopyUserData and OnDeserialization walk
 * the children in that same order.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A case statement.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class CaseStatement : Statement, IDeserializationCallback
	{
		/// <summary>
		/// Each list is built only from a non-null sequence; an empty sequence still yields an
		/// empty collection.
		/// </summary>
		public CaseStatement(Expression expression, IEnumerable<CaseElement> caseElements, IEnumerable<Statement> defaultStatements)
		{
			this.Expression = expression;
			if (caseElements != null)
			{
				this._caseElements = new CompilerProjectNodeCollection<CaseElement>(this);
				this._caseElements.AddRange(caseElements);
			}
			if (defaultStatements != null)
			{
				this._defaultStatements = new CompilerProjectNodeCollection<Statement>(this);
				this._defaultStatements.AddRange(defaultStatements);
			}
		}
 
		/// <summary>
		/// Passes null for the defaults, so DefaultStatements stays unset until it is read and then
		/// comes back empty.
		/// </summary>
		public CaseStatement(Expression expression, IEnumerable<CaseElement> caseElements)
		:
			this(expression, caseElements, null)
		{
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Expression _expression;
		
		public Expression Expression
		{
			get { return _expression; }
			// Assigning the same reference is a no-op; null clears the old selector's Parent,
			// while a non-null selector gets this node as Parent.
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
		CompilerProjectNodeCollection<CaseElement> _caseElements;

		public CompilerProjectNodeCollection<CaseElement> CaseElements
		{
			get
			{
				if(_caseElements == null)
				{
					this._caseElements = new CompilerProjectNodeCollection<CaseElement>(this);
				}
				return _caseElements;
			}
		}
		/// <summary>
		/// Null means no default statements were supplied; reading DefaultStatements replaces that
		/// with an empty collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CompilerProjectNodeCollection<Statement> _defaultStatements;

		public CompilerProjectNodeCollection<Statement> DefaultStatements
		{
			get
			{
				if(_defaultStatements == null)
				{
					this._defaultStatements = new CompilerProjectNodeCollection<Statement>(this);
				}
				return _defaultStatements;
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
					temp => VisitItemHelper<CaseElement>(_caseElements, temp),
					temp => VisitItemHelper<Statement>(_defaultStatements, temp),
					temp => temp.VisitCaseStatement(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			CaseStatement other = (CaseStatement)sourceNode;
		

			// Children are paired with the source's by slot and index, so the source must be a
			// CaseStatement with at least as many branches and default statements.
			if (this._expression != null)
			{
				this._expression.CopyUserData(other._expression);
			}

			if (this._caseElements != null)
			{
for (int i = 0; i < this._caseElements.Count; i++)
				{
					this._caseElements[i].CopyUserData(other._caseElements[i]);
				}
			}
			if (this._defaultStatements != null)
			{
for (int i = 0; i < this._defaultStatements.Count; i++)
				{
					this._defaultStatements[i].CopyUserData(other._defaultStatements[i]);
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
if (this._caseElements != null)
			{
				this._caseElements.Parent = this;
foreach (CaseElement node in this._caseElements)
				{
					node.Parent = this;
				}
			}
if (this._defaultStatements != null)
			{
				this._defaultStatements.Parent = this;
foreach (Statement node in this._defaultStatements)
				{
					node.Parent = this;
				}
			}
		}

		public override StatementKind Kind
		{
			get { return StatementKind.CaseStatement; }
		}
	}
}
