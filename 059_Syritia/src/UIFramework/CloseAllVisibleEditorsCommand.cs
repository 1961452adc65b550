/*
 * Closes the visible editor frames through EditorFrameCollection.CloseAllVisible. The command is
 * Visible as soon as any frame reports IsVisible, without regard to CanBeClosedManually.
 */
using Syritia.Components;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    internal class CloseAllVisibleEditorsCommand : Command
    {
        private IUIFramework framework;

        /// <summary>
        /// Initializes a new instance of the <see cref="CloseAllVisibleEditorsCommand"/> class.
        /// </summary>
        /// <param name="framework"></param>
        internal CloseAllVisibleEditorsCommand(IUIFramework framework)
        {
            this.framework = framework;
            this.OriginalName = "Window.CloseAllVisibleEditors";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            ((EditorFrameCollection)this.framework.EditorFrames).CloseAllVisible();
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates returnState = 0;

            // The loop breaks at the first visible frame. If the collection is empty or has no
            // visible frame, returnState stays 0.
            foreach (EditorFrame frame in this.framework.EditorFrames)
            {
                if (frame.IsVisible)
                {
                    returnState = CommandStates.Visible;
                    break;
                }
            }

            return returnState;
        }
    }
}
