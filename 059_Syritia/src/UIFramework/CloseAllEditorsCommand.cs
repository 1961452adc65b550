/*
 * Closes all editor frames through EditorFrameCollection.CloseAll. The command is shown only when
 * at least one frame's data item allows manual closing.
 */
using System.Linq;
using Syritia.Components;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    internal class CloseAllEditorsCommand : Command
    {
        private IUIFramework framework;

        /// <summary>
        /// Initializes a new instance of the <see cref="CloseAllEditorsCommand"/> class.
        /// </summary>
        /// <param name="framework"></param>
        internal CloseAllEditorsCommand(IUIFramework framework)
        {
            this.framework = framework;
            this.OriginalName = "Window.CloseAllEditors";
        }
        protected override void OnExecute(object context, params object[] parameters)
        {
            ((EditorFrameCollection)this.framework.EditorFrames).CloseAll();
        }
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            EditorFrameCollection editorFrames = (EditorFrameCollection)this.framework.EditorFrames;

            // FirstOrDefault stops at the first closable frame. An empty collection, or one where
            // no frame is closable, gives null and therefore state 0.
            if (editorFrames.Where(frame => frame.EditorDataItem.CanBeClosedManually).FirstOrDefault() == null)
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
