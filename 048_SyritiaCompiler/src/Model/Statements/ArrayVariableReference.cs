/*
 * Models indexed access to a variable as a target VariableReference plus an ordered collection of
 * index expressions, all owned by this node as their parent. The Instance setter and the index
 * collection keep each child's Parent pointing here, and OnDeserialization puts those links back
 * after deserialization. Accept lists the indices, then the target, then this node's own visit.
 * CopyUserData uses the same order when it pairs children with a source node.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A variable reference with arrays.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class ArrayVariableReference : VariableReference, IDeserializationCallback
	{
		/// <summary>
		/// Assigns through the Instance setter so the target gets its parent link; a null index
		/// sequence leaves the index collection unset.
		/// </summary>
		public ArrayVariableReference(VariableReference instance, IEnumerable<Expression> indices)
		{
			this.Instance = instance;
			if (indices != null)
			{
				this._indices = new CompilerProjectNodeCollection<Expression>(this);
				this._indices.AddRange(indices);
			}
		}
 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		VariableReference _instance;
		
		public VariableReference Instance
		{
			get { return _instance; }
			// Assigning the current reference again does nothing; assigning null clears the old
			// target's Parent; any non-null value gets this node as its Parent.
			set
			{
				if (_instance != value)
				{
					if (value == null && _instance != null)
					{
						_instance.Parent = null;
					}

					_instance = value;
					if (_instance != null)
					{
						_instance.Parent = this;
					}
				}
			}
		}
		/// <summary>
		/// Stays null until the constructor gets indices or Indices is read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CompilerProjectNodeCollection<Expression> _indices;

		public CompilerProjectNodeCollection<Expression> Indices
		{
			get
			{
				if(_indices == null)
				{
					this._indices = new CompilerProjectNodeCollection<Expression>(this);
				}
				return _indices;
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
					temp => VisitItemHelper<Expression>(_indices, temp),
					temp => VisitItemHelper<VariableReference>(_instance, temp),
					temp => temp.VisitArrayVariableReference(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			ArrayVariableReference other = (ArrayVariableReference)sourceNode;
		

			// Indices are matched by position against the source's, so the source must have at
			// least as many indices.
			if (this._indices != null)
			{
for (int i = 0; i < this._indices.Count; i++)
				{
					this._indices[i].CopyUserData(other._indices[i]);
				}
			}

			if (this._instance != null)
			{
				this._instance.CopyUserData(other._instance);
			}

			StaticCopyUserData(this, sourceNode);
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			if (this._indices != null)
			{
				this._indices.Parent = this;
foreach (Expression node in this._indices)
				{
					node.Parent = this;
				}
			}
if (this._instance != null)
			{
				this._instance.Parent = this;
			}
		}

		public override VariableReferenceKind Kind
		{
			get { return VariableReferenceKind.Array; }
		}
	}
}
