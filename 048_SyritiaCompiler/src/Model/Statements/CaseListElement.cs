using System;

namespace Syritia.Compiler.Model.Statements
{
	/// <summary>
	/// A case list element.
	/// </summary>
	[Serializable]
	public abstract class CaseListElement : CompilerProjectNode
	{
		protected CaseListElement()
		{
		}
		
		/// <summary>
		/// Each subtype returns a fixed kind.
		/// </summary>
		public abstract CaseListElementKind Kind { get; }
	}
}
