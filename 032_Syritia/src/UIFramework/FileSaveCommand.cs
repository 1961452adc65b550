/*
 * Saves the framework's current editor. The command is Visible only when a current editor exists
 * and its editor control reports IsModified; otherwise it is Unknown.
 */
namespace Syritia.UIFramework
{
    using Syritia.Components;
    using Syritia.UIFramework.Implementation;

    internal class FileSaveCommand : FileCommand
    {
        public FileSaveCommand(Framework uiFramework)
            : base(uiFramework)
        {
            OriginalName = "File.Save";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates commandState = CommandStates.Unknown;

            // With no current editor, or one without an IEditorControl service, the state stays
            // Unknown.
            if (UiFramework.CurrentEditor != null)
            {
                IEditorControl editorControl = UiFramework.CurrentEditor.GetService(typeof(IEditorControl)) as IEditorControl;
                if (editorControl != null && editorControl.IsModified)
                {
                    commandState = CommandStates.Visible; // for now ignore enabled state
                }
            }

            return commandState;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // CurrentEditor is read once so that the null check and the save use the same frame.
            EditorFrame editorFrame = UiFramework.CurrentEditor;

            // A null current editor is ignored rather than passed on, since SaveEditorFrame calls
            // GetService on it.
            if (editorFrame == null)
            {
                return;
            }

            SaveEditorFrame(editorFrame);
        }
    }
}
