namespace Syritia.UIFramework {
	/// <summary>
	/// A named value; the context name is the windowContext passed to command state queries.
	/// </summary>
	public interface IContext {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Name of the context.
		/// </summary>
		string Name { get; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Value of the context.
		/// </summary>
		/// <seealso cref="Syritia.UIFramework.ISyritiaCommandManager.GetCommandState" />
		object Value { get; set; }
		//--------------------------------------------------------------------------------
		event ContextValueChangedEventHandler ValueChanged;
		//--------------------------------------------------------------------------------
	}
}
