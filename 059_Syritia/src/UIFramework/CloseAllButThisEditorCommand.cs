/*
 * Closes every editor frame except the current one through EditorFrameCollection.CloseAllButThis.
 * The command is shown only when at least one other frame's data item allows manual closing.
 */
using System.Linq;
using Syritia.Components;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    internal class CloseAllButThisEditorCommand : Command
    {
        private IUIFramework framework;

        /// <summary>
        /// Initializes a new instance of the <see cref="CloseAllButThisEditorCommand"/> class.
        /// </summary>
        /// <param name="framework"></param>
        internal CloseAllButThisEditorCommand(IUIFramework framework)
        {
            this.framework = framework;
            this.OriginalName = "Window.CloseAllButThisEditor";
        }
        protected override void OnExecute(object context, params object[] parameters)
        {
            EditorFrame currentFrame = this.framework.CurrentEditorFrame as EditorFrame;

            // Without a current EditorFrame nothing is closed.
            if (currentFrame != null)
            {
                ((EditorFrameCollection)this.framework.EditorFrames).CloseAllButThis(currentFrame);
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            EditorFrame currentFrame = this.framework.CurrentEditorFrame as EditorFrame;
            EditorFrameCollection editorFrames = (EditorFrameCollection)this.framework.EditorFrames;

            // The current frame is excluded by reference. For example, with A current and closable
            // and B not closable, nothing matches and the state is 0. With A current and B
            // closable, B matches and the command is Visible.
            if (editorFrames.Where(frame => frame.EditorDataItem.CanBeClosedManually && !(frame == currentFrame)).
                    FirstOrDefault() == null)
            {
                return 0;
            }
            else
            {
                return CommandStates.Visible;
            }
        }
    }
}
