/*
 * Declares a hook that is handed an editor frame to initialize it.
 */
namespace Syritia.UIFramework {
	public interface IEditorInitializer {
		void Initialize(IEditorFrame2 editorFrame);
	}
}
