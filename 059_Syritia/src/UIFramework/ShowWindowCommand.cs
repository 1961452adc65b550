/*
 * A menu entry for one editor frame: executing it calls Activate on that frame. The entry is
 * always Visible and is Checked when the IUIFramework service obtained through the frame reports
 * this frame as the current one. The name is built from the caption at construction.
 */
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Summary description for ShowWindowCommand.
    /// </summary>
    internal class ShowWindowCommand : Command
    {
        private IEditorFrame editorFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowWindowCommand"/> class.
        /// </summary>
        public ShowWindowCommand(IEditorFrame editorFrame)
        {
            this.editorFrame = editorFrame;
            this.OriginalName = "Window.Show." + editorFrame.Caption;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates retVal = CommandStates.Visible;
            // If the frame yields no IUIFramework service, the entry simply stays unchecked. The
            // interface comparison below is by reference.
            IUIFramework frameworkContainer = this.editorFrame.GetService<IUIFramework>();

            if (frameworkContainer != null &&
                frameworkContainer.CurrentEditorFrame == this.editorFrame)
            {
                retVal |= CommandStates.Checked;
            }

            return retVal;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            this.editorFrame.Activate();
        }
    }
}
