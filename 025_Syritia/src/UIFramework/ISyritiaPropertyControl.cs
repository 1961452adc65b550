using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a property browser in the Macro Developer environment.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISyritiaPropertyControl {
		//--------------------------------------------------------------------------------
		object SelectedObject { get; set; }
		//--------------------------------------------------------------------------------
		object SelectedObjects { get; set; }
		//--------------------------------------------------------------------------------
		void Initialize();
	}
}
