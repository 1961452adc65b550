using System.Windows.Forms;

namespace Syritia.UIFramework {
	/// <summary>
	/// Lets a control save its own content.
	/// </summary>
	public interface IEditorControlPersistence {
		/// <summary>
		/// Saves the content of the editor control.
		/// </summary>
		void Save();
	}
}
