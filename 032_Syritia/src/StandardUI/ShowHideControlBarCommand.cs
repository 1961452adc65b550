using Syritia.Components;
using System.Windows.Forms;

namespace Syritia.StandardUI
{

    /// <summary>
    /// command for Show/Hide a control bar
    /// </summary>
    class ShowHideControlBarCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowHideControlBarCommand"/> class.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="dockedControl">The docked control.</param>
        public ShowHideControlBarCommand(string originalName, Control dockedControl)
        {
            OriginalName = originalName;
            // The main form is read once, at construction. StandardUIFramework.MainForm must
            // already be set by then.
            mainForm = StandardUIFramework.MainForm;
            this.dockedControl = dockedControl;
        }

        /// <summary>
        /// Get the command state to check box member "Visible"
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Always Available. Checked is added only while the docking manager reports the
            // control as visible.
            CommandStates state = CommandStates.Available;
            if (mainForm.DockingMgr.GetDockVisibility(dockedControl))
            {
                state = state | CommandStates.Checked;
            }
            return state;
        }


        //-----------------------------------------------------------------------------------------
        // DockedControl property
        //-----------------------------------------------------------------------------------------
        //----
        // Dim
        //----

        private StandardUIForm mainForm;
        private Control dockedControl;

        /// <summary>
        /// Read by the collection command to filter toggles by workspace.
        /// </summary>
        internal Control DockedControl
        {
            get { return dockedControl; }
        }


        //--------
        // Methods
        //--------

        /// <summary>
        /// On calling this toggles the dock visibility of the docked control
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // Toggles from the visibility the docking manager reports now, not from a stored flag.
            // This keeps it right if the panel was closed some other way.
            mainForm.DockingMgr.SetDockVisibility(dockedControl, !mainForm.DockingMgr.GetDockVisibility(dockedControl));
        }
    }
}
