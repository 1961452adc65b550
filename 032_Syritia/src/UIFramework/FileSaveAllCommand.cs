/*
 * Saves every modified editor frame. The command is Visible while any editor control reports
 * IsModified, and Unknown otherwise.
 */
namespace Syritia.UIFramework
{
    using Syritia.Components;
    using Syritia.UIFramework.Implementation;

    internal class FileSaveAllCommand : FileCommand
    {
        public FileSaveAllCommand(Framework uiFramework)
            : base(uiFramework)
        {
            OriginalName = "File.SaveAll";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // It returns at the first modified control; frames without an IEditorControl are
            // ignored.
            foreach (EditorFrame editorFrame in UiFramework.Editors)
            {
                IEditorControl editorControl = editorFrame.GetService(typeof(IEditorControl)) as IEditorControl;
                if (editorControl != null && editorControl.IsModified)
                {
                    return CommandStates.Visible;
                }
            }

            return CommandStates.Unknown;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // SaveEditorFrame itself skips unmodified frames, so passing every editor saves only
            // the modified ones.
            foreach (EditorFrame editorFrame in UiFramework.Editors)
            {
                SaveEditorFrame(editorFrame);
            }
        }
    }
}
