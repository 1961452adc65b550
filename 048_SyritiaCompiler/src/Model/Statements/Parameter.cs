using System;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A method call parameter.
	/// </summary>
	[Serializable]
	public abstract class Parameter : CompilerProjectNode
	{
		protected Parameter()
		{
		}
		
		/// <summary>
		/// Each subtype returns a fixed kind.
		/// </summary>
		public abstract ParameterKind Kind { get; }
	}
}
