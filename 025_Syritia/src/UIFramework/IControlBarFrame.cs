using System;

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
	[Obsolete("Use IControlBarFrame2 instead", true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IControlBarFrame : IFrameworkWindow, System.ComponentModel.Design.IServiceContainer {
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
	}
}
