using System.Collections.Generic;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a collection of panels in the status bar.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	public interface ISyritiaStatusBarPanelCollection2 : IEnumerable<ISyritiaStatusBarPanel2> {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Creates a new panel.
		/// </summary>
		/// <returns>
		/// An <see cref="Syritia.UIFramework.ISyritiaStatusBarPanel2" /> instance representing
		/// the created panel.
		/// </returns>
		ISyritiaStatusBarPanel2 CreatePanel();
		//--------------------------------------------------------------------------------
		ISyritiaStatusBarPanel2 CreatePanel(int mergeOrder);
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets a panel at the specified index.
		/// </summary>
		/// <returns>
		/// An <see cref="Syritia.UIFramework.ISyritiaStatusBarPanel2" /> instance representing
		/// the panel.
		/// </returns>
		ISyritiaStatusBarPanel2 this[int index] { get; }

		/// <summary>
		/// Number of panels, for use with the indexer.
		/// </summary>
		int Count { get; }
		//--------------------------------------------------------------------------------
	}
}
