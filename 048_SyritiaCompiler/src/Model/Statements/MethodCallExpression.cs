/*
 * Models a method call as a name, an optional receiver VariableReference and an ordered Parameter
 * collection, with every child owned by this node as Parent. The receiver is attached through a
 * setter that maintains its Parent link. The parameter collection is created from a non-null
 * constructor sequence or on the first read of Parameters. Accept lists the parameters, then the
 * receiver, then this node's own visit, and CopyUserData and OnDeserialization use the same order.
 * ToString prints THIS and SUPER receivers specially and every other call as
 * receiver.name(arguments).
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A method call expression.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public sealed class MethodCallExpression : Expression, IDeserializationCallback
	{
		/// <summary>
		/// The name is stored before the children; a null parameter sequence leaves the collection
		/// unset.
		/// </summary>
		public MethodCallExpression(string name, VariableReference instance, IEnumerable<Parameter> parameters)
		{
			this.Name = name;
			this.Instance = instance;
			if (parameters != null)
			{
				this._parameters = new CompilerProjectNodeCollection<Parameter>(this);
				this._parameters.AddRange(parameters);
			}
		}
 
		/// <summary>
		/// Leaves the receiver null, which ToString then prints as an empty prefix before the dot.
		/// </summary>
		public MethodCallExpression(string name, IEnumerable<Parameter> parameters)
		:
			this(name, null, parameters)
		{
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		VariableReference _instance;
		
		public VariableReference Instance
		{
			get { return _instance; }
			// Assigning the same reference is ignored; null clears the old receiver's Parent; a
			// non-null receiver gets this node as its Parent.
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
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CompilerProjectNodeCollection<Parameter> _parameters;

		public CompilerProjectNodeCollection<Parameter> Parameters
		{
			get
			{
				if(_parameters == null)
				{
					this._parameters = new CompilerProjectNodeCollection<Parameter>(this);
				}
				return _parameters;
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
					temp => VisitItemHelper<Parameter>(_parameters, temp),
					temp => VisitItemHelper<VariableReference>(_instance, temp),
					temp => temp.VisitMethodCallExpression(this)
				},
				visitor);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
		internal override void CopyUserData(CompilerProjectNode sourceNode)
		{
			MethodCallExpression other = (MethodCallExpression)sourceNode;
		

			// Parameters are paired by index, so the source MethodCallExpression needs at least as
			// many.
			if (this._parameters != null)
			{
for (int i = 0; i < this._parameters.Count; i++)
				{
					this._parameters[i].CopyUserData(other._parameters[i]);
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
			if (this._parameters != null)
			{
				this._parameters.Parent = this;
foreach (Parameter node in this._parameters)
				{
					node.Parent = this;
				}
			}
if (this._instance != null)
			{
				this._instance.Parent = this;
			}
		}

		public override ExpressionKind Kind
		{
			get { return ExpressionKind.MethodCall; }
		}

		public override string ToString()
		{
			// A THIS or SUPER receiver prints only the keyword with empty parentheses, dropping
			// the name and any parameters.
			if (_instance != null)
			{
				if (_instance.Kind == VariableReferenceKind.ThisReference)
				{
					return "THIS()";
				}
				else if (_instance.Kind == VariableReferenceKind.BaseReference)
				{
					return "SUPER()";
				}
			}
			// For a receiver printing as obj, Name Run and parameters printing as a and b this
			// yields "obj.Run(a, b)"; with no receiver it yields ".Run(a, b)". Reading Parameters
			// here creates an empty collection when none exists.
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}({2})", _instance, Name, string.Join(", ", Parameters.Select(temp => temp.ToString()).ToArray()));
		}
	}
}
