/*
 * Wraps a ConstantValue node so it can appear wherever an Expression is expected, with the
 * constant as its single child. The ConstantValue setter keeps the child's Parent link. Accept
 * lists the constant before this expression's own visit, and OnDeserialization restores the link.
 * ToString prints the constant's text directly.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A constant expression.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class ConstantValueExpression : Expression, IDeserializationCallback
	{
		/// <summary>
		/// Goes through the setter so the constant gets this expression as its Parent.
		/// </summary>
		public ConstantValueExpression(ConstantValue constantValue)
		{
			this.ConstantValue = constantValue;
		}
 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ConstantValue _constantValue;
		
		public ConstantValue ConstantValue
		{
			get { return _constantValue; }
			set
			{
				if (_constantValue != value)
				{
					if (value == null && _constantValue != null)
					{
						_constantValue.Parent = null;
					}

					_constantValue = value;
					if (_constantValue != null)
					{
						_constantValue.Parent = this;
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
					temp => VisitItemHelper<ConstantValue>(_constantValue, temp),
					temp => temp.VisitConstantValueExpression(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			ConstantValueExpression other = (ConstantValueExpression)sourceNode;
		

			// Copies from the source's constant only when this expression has one.
			if (this._constantValue != null)
			{
				this._constantValue.CopyUserData(other._constantValue);
			}

			StaticCopyUserData(this, sourceNode);
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			if (this._constantValue != null)
			{
				this._constantValue.Parent = this;
			}
		}

		public override ExpressionKind Kind
		{
			get { return ExpressionKind.ConstantValue; }
		}

		/// <summary>
		/// With no constant the result is empty text; otherwise the constant's Value is returned as
		/// stored, without quoting.
		/// </summary>
		public override string ToString()
		{
			return (_constantValue != null) ? _constantValue.Value : "";
		}

	}
}
