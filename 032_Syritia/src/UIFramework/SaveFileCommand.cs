/*
 * Saves the editor frame held under the "Syritia.UIFramework.CurrentEditor" context rather than
 * the framework's CurrentEditor property. The command is Visible only when that context value is
 * an EditorFrame whose document has a non-null Provider; otherwise it is Unknown.
 */
namespace Syritia.UIFramework
{
    using Syritia.Components;
    using Syritia.UIFramework.Implementation;

    public class SaveFileCommand : FileCommand
    {
        #region Public Constructors

        public SaveFileCommand(Framework framework)
            : base(framework)
        {
            OriginalName = "File.SaveFile";
        }

        #endregion Public Constructors

        #region Public Methods

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The "as" cast gives null when the context value is not an EditorFrame, which leads
            // to Unknown.
            EditorFrame currentEditorFrame = UiFramework.GetContext("Syritia.UIFramework.CurrentEditor").Value as EditorFrame;
            if (currentEditorFrame != null && currentEditorFrame.Document != null && currentEditorFrame.Document.Provider != null)
            {
                return CommandStates.Visible;
            }

            return CommandStates.Unknown;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void OnExecute(object context, params object[] parameters)
        {
            // This reads the same context key as GetCommandState. The saving itself is the shared
            // FileCommand routine, which skips unmodified frames.
            EditorFrame currentEditorFrame = UiFramework.GetContext("Syritia.UIFramework.CurrentEditor").Value as EditorFrame;
            SaveEditorFrame(currentEditorFrame);
        }
        #endregion Protected Methods
    }
}
