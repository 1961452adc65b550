/*
 * Builds the window list menu. Each read of SubCommandInfos creates new ShowWindowCommand entries
 * for the visible editor frames, numbered in enumeration order and enclosed by separators. Nothing
 * is cached, so the list always matches the frames at the time of the read. The collection is
 * Visible exactly when at least one frame is visible, that is, when the list is non-empty.
 */
using System.Collections.Generic;
using Syritia.Components;
using System.Collections;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Summary description for WindowListCollectionCommand.
    /// </summary>
    internal class WindowListCollectionCommand : CollectionCommand
    {
        private IUIFramework framework;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowListCollectionCommand"/> class.
        /// </summary>
        public WindowListCollectionCommand(IUIFramework framework)
        {
            this.OriginalName = "Window.WindowListCollection";
            this.framework = framework;
        }

        #endregion

        #region Overrides

        public override IList SubCommandInfos
        {
            get
            {
                ArrayList retVal = new ArrayList();
                // Counts only visible frames; both the access-key digit and the SystemName use it.
                int i = 1;

                foreach (IEditorFrame editorFrame in this.framework.EditorFrames)
                {
                    if (editorFrame.IsVisible)
                    {
                        Command showWindowCommand = new ShowWindowCommand(editorFrame);
                        CommandInfo commandInfo = new CommandInfo();

                        // The first nine entries get an "&n " prefix as a keyboard access key. For
                        // example, the third visible frame with caption "Report" becomes "&3
                        // Report", while the tenth shows only its caption.
                        if (i < 10)
                        {
                            commandInfo.DisplayName = "&" + i + " " + editorFrame.Caption;
                        }
                        else
                        {
                            commandInfo.DisplayName = editorFrame.Caption;
                        }

                        // The result is "Show.Window" plus the count, for example "Show.Window3"
                        // for the third visible frame.
                        commandInfo.SystemName = "Show.Window" + i;
                        commandInfo.Command = showWindowCommand;

                        retVal.Add(commandInfo);

                        i++;
                    }
                }

                // A single CommandInfo with DisplayName "-" is placed at both the start and the
                // end as separators. This happens only when there is at least one entry, so an
                // empty list gets no separators.
                if (retVal.Count > 0)
                {
                    CommandInfo commandInfo = new CommandInfo();
                    commandInfo.DisplayName = "-";

                    retVal.Insert(0, commandInfo);
                    retVal.Add(commandInfo);
                }

                return retVal;
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
        }

        /// <summary>
        /// Uses the same IsVisible test as SubCommandInfos, so the collection is hidden exactly
        /// when its list would be empty.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates retVal = 0;

            foreach (IEditorFrame editorFrame in this.framework.EditorFrames)
            {
                if (editorFrame.IsVisible)
                {
                    retVal = CommandStates.Visible;
                    break;
                }
            }

            return retVal;
        }

        #endregion
    }
}
