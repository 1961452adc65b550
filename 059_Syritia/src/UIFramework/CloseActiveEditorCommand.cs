/*
 * Closes the framework's current editor frame. Its state is Visible only when that frame is an
 * EditorFrame whose data item exists and allows manual closing; otherwise it returns 0.
 */
using Syritia.Components;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    internal class CloseActiveEditorCommand : Command
    {
        private IUIFramework framework;

        /// <summary>
        /// Initializes a new instance of the <see cref="CloseActiveEditorCommand"/> class.
        /// </summary>
        /// <param name="framework"></param>
        internal CloseActiveEditorCommand(IUIFramework framework)
        {
            this.framework = framework;
            this.OriginalName = "Window.CloseActiveEditor";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The `as` cast yields null when there is no current frame or it is not an
            // EditorFrame, and then executing does nothing.
            EditorFrame currentFrame = this.framework.CurrentEditorFrame as EditorFrame;

            if (currentFrame != null)
            {
                currentFrame.Close();
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            EditorFrame currentFrame = this.framework.CurrentEditorFrame as EditorFrame;

            if (currentFrame == null || 
                currentFrame.EditorDataItem == null || 
                !currentFrame.EditorDataItem.CanBeClosedManually)
            {
                return 0;
            }

            return CommandStates.Visible;
        }
    }
}
