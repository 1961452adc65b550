using System.Collections;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// represents a collection of <see cref="ISyritiaStatusBarPanel2"/>s
	/// </summary>
	public interface ISyritiaStatusBarPanelCollection2 : IEnumerable
	{
		/// <summary>
		/// creates a new panel for you
		/// </summary>
		/// <returns></returns>
		ISyritiaStatusBarPanel2 CreatePanel();

		/// <summary>
		/// returns an item by index
		/// </summary>
		ISyritiaStatusBarPanel2 this[int index] { get; }
	}
}
