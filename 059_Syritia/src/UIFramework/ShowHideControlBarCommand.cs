/*
 * Toggles one control bar by flipping its data item's Visibility between Visible and Collapsed.
 * The command is always Visible and adds Checked while the bar is Visible. ControlBarSystemName is
 * copied from the data item at construction so the collection command can match it against
 * workspace bar names.
 */
using Syritia.Components;
using System.Windows;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Summary description for ShowHideControlBarCommand.
    /// </summary>
    internal class ShowHideControlBarCommand : Command
    {
        private ControlBarDataItem controlBarDataItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowHideControlBarCommand"/> class.
        /// </summary>
        public ShowHideControlBarCommand(ControlBarDataItem controlBarDataItem)
        {
            this.controlBarDataItem = controlBarDataItem;
            this.ControlBarSystemName = controlBarDataItem.SystemName;
            this.OriginalName = "View.ShowHideControlBar." + controlBarDataItem.SystemName;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates retVal = CommandStates.Visible;

            if (this.controlBarDataItem.Visibility == Visibility.Visible)
            {
                retVal |= CommandStates.Checked;
            }

            return retVal;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Only Visible turns into Collapsed; any other value, including Hidden, turns into
            // Visible.
            this.controlBarDataItem.Visibility =
                ((Visibility.Visible == this.controlBarDataItem.Visibility)
                    ? Visibility.Collapsed
                    : Visibility.Visible);
        }

        public FrameworkElement Control
        {
            get { return this.controlBarDataItem.ControlBar; }
        }

        /// <summary>
        /// Compared with the active workspace's ControlBarSystemNames by
        /// ShowHideControlBarCollectionCommand.
        /// </summary>
        public string ControlBarSystemName { get; set; }
    }
}
