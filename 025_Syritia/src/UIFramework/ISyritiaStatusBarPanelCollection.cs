using System.Collections;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a collection of panels in the status bar.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
    /// </threadsafety>
	[System.Obsolete("Use ISyritiaStatusBarPanelCollection2 instead", true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISyritiaStatusBarPanelCollection : IEnumerable {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Creates a new panel.
		/// </summary>
		/// <returns>
		/// An <see cref="Syritia.UIFramework.ISyritiaStatusBarPanel" /> instance representing
		/// the created panel.
		/// </returns>
		ISyritiaStatusBarPanel CreatePanel();
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets a panel at the specified index.
		/// </summary>
		/// <returns>
		/// An <see cref="Syritia.UIFramework.ISyritiaStatusBarPanel" /> instance representing
		/// the panel.
		/// </returns>
		ISyritiaStatusBarPanel this[ int index ] { get; }
		//--------------------------------------------------------------------------------
	}
}
