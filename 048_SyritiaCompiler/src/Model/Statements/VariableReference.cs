/*
 * Base for all variable references: subclasses report their kind, and printing defaults to the
 * node's Name.
 */
using System;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A variable reference.
	/// </summary>
	[Serializable]
	public abstract class VariableReference : CompilerProjectNode
	{
		protected VariableReference()
		{
		}

		public abstract VariableReferenceKind Kind { get; }

		public override string ToString()
		{
			return Name;
		}
	}
}
