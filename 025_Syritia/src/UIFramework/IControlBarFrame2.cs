namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a control bar frame in the Macro Developer environment.
	/// </summary>
	/// <remarks>
	/// See <see cref="Syritia.UIFramework.IFrameworkWindow" /> for additional details.
	/// </remarks>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	public interface IControlBarFrame2 : IFrameworkWindow2, System.ComponentModel.Design.IServiceContainer {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// System name (locale independent) of the control bar frame.
		/// </summary>
		string SystemName { get; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Restores an editor window if it was minimized and activates it.
		/// </summary>
		void Activate();
		//--------------------------------------------------------------------------------
		bool Visible { get; set;  }
	}
}
