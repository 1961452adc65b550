/*
 * Represents an array-style multiple value as a tree node that holds an ordered collection of
 * ArrayMultipleValueElement children, each with this node as its parent. The collection is created
 * only when a constructor gets a non-null sequence or when Elements is first read, so the backing
 * field can stay null. Accept lists the elements before this node's own visit. CopyUserData pairs
 * the elements with a source node's elements, and OnDeserialization restores the parent links.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A multiple value with arrays.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class ArrayMultipleValueExpression : MultipleValueExpression, IDeserializationCallback
	{
		/// <summary>
		/// Null until a constructor receives elements or Elements is read; the other members test
		/// the field directly, so they never create the collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CompilerProjectNodeCollection<ArrayMultipleValueElement> _elements;
 
		public ArrayMultipleValueExpression()
		{
		}
		
		/// <summary>
		/// A null sequence leaves the collection unset, while an empty one still creates it with no
		/// items.
		/// </summary>
		public ArrayMultipleValueExpression(IEnumerable<ArrayMultipleValueElement> elements)
		{
			if (elements != null)
			{
				this._elements = new CompilerProjectNodeCollection<ArrayMultipleValueElement>(this);
				this._elements.AddRange(elements);
			}
		}

		public CompilerProjectNodeCollection<ArrayMultipleValueElement> Elements
		{
			get
			{
				if(_elements == null)
				{
					this._elements = new CompilerProjectNodeCollection<ArrayMultipleValueElement>(this);
				}
				return _elements;
			}
		}
 
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		public override void Accept(CompilerProjectNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// Elements are listed before this node's own visit; the raw field is passed, so
			// visiting never creates the collection.
			ExecuteVisitorActions(
				new Action<CompilerProjectNodeVisitor>[]
				{
					temp => VisitItemHelper<ArrayMultipleValueElement>(_elements, temp),
					temp => temp.VisitArrayMultipleValueExpression(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			ArrayMultipleValueExpression other = (ArrayMultipleValueExpression)sourceNode;
		

			// Elements are paired by index, so the source must be an ArrayMultipleValueExpression
			// with at least as many elements; this node's own data is copied only after its
			// children.
			if (this._elements != null)
			{
for (int i = 0; i < this._elements.Count; i++)
				{
					this._elements[i].CopyUserData(other._elements[i]);
				}
			}

			StaticCopyUserData(this, sourceNode);
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			if (this._elements != null)
			{
				this._elements.Parent = this;
foreach (ArrayMultipleValueElement node in this._elements)
				{
					node.Parent = this;
				}
			}
		}

		/// <summary>
		/// Narrows the MultipleValue expression kind to its array variant.
		/// </summary>
		public override MultipleValueKind MultipleValueKind
		{
			get { return MultipleValueKind.Array; }
		}

	}
}
