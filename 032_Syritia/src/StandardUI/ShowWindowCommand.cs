using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// command for Show a editor window
    /// </summary>
    class ShowWindowCommand : Command
    {
        public ShowWindowCommand(EditorFrame editor)
        {
            this.editor = editor;
            // The name is fixed from the caption at construction. Editors with equal captions get
            // equal names.
            OriginalName = "Window.Show." + editor.Caption;
        }


        /// <summary>
        /// state of this command is determined by the state of the associated editor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates state = CommandStates.Available;
            // If the service is not found, the state stays Available without Checked.
            IUIFramework2 ui = (IUIFramework2)editor.GetService(typeof(IUIFramework2));
            if (ui != null)
            {
                // Compared by reference: only this exact editor frame is checked.
                if (ui.CurrentEditor == editor)
                {
                    state |= CommandStates.Checked;
                }
            }
            return state;
        }


        //------
        // Dim
        //------
        private EditorFrame editor;


        //-------
        // Method
        //-------
        /// <summary>
        /// When executing, the associated editor will be activated
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            editor.Activate();
        }
    }
}
