/*
 * Models one branch of a case statement as an ordered list of CaseListElement labels and the
 * statements they select, both held in collections whose items have this node as Parent. A null
 * sequence passed to the constructor leaves that collection unset until its property is read.
 * Accept lists the labels, then the statements, then this node's own visit. CopyUserData pairs
 * both lists index by index with a source CaseElement, and OnDeserialization restores the parent
 * links of both collections and their items.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A case element.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class CaseElement : CompilerProjectNode, IDeserializationCallback
	{
		/// <summary>
		/// The two sequences are independent: either may be null, and then only that collection
		/// stays unset.
		/// </summary>
		public CaseElement(IEnumerable<CaseListElement> caseList, IEnumerable<Statement> statements)
		{
			if (caseList != null)
			{
				this._caseList = new CompilerProjectNodeCollection<CaseListElement>(this);
				this._caseList.AddRange(caseList);
			}
			if (statements != null)
			{
				this._statements = new CompilerProjectNodeCollection<Statement>(this);
				this._statements.AddRange(statements);
			}
		}
 
		/// <summary>
		/// Null until filled by the constructor or first read through CaseList.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CompilerProjectNodeCollection<CaseListElement> _caseList;

		public CompilerProjectNodeCollection<CaseListElement> CaseList
		{
			get
			{
				if(_caseList == null)
				{
					this._caseList = new CompilerProjectNodeCollection<CaseListElement>(this);
				}
				return _caseList;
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
					temp => VisitItemHelper<CaseListElement>(_caseList, temp),
					temp => VisitItemHelper<Statement>(_statements, temp),
					temp => temp.VisitCaseElement(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			CaseElement other = (CaseElement)sourceNode;
		

			// Both lists are paired by index with the source's, so the source must hold at least
			// as many labels and statements.
			if (this._caseList != null)
			{
for (int i = 0; i < this._caseList.Count; i++)
				{
					this._caseList[i].CopyUserData(other._caseList[i]);
				}
			}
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
			// Re-parents the label collection itself as well as each label, then does the same for
			// the statements.
			if (this._caseList != null)
			{
				this._caseList.Parent = this;
foreach (CaseListElement node in this._caseList)
				{
					node.Parent = this;
				}
			}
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
