using System.Windows.Forms;

using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.StandardUI
{
    /// <summary>
    /// This class represents the command that opens the options dialog.
    /// </summary>
    internal class OptionsPageCommand : Command
    {
        private StandardUIFramework framework;
        /// <summary>
        /// Remembers the last page the user had open, so the next time the dialog opens it starts
        /// on that page. The value is kept only for the lifetime of this command instance.
        /// </summary>
        private string selectedOptionsPagePath = "";

        /// <summary>
        /// Constructor for OptionsPageCommand.
        /// </summary>
        /// <param name="framework">The UI framework of the application.</param>
        public OptionsPageCommand(StandardUIFramework framework)
        {
            this.framework = framework;
            this.OriginalName = "Extras.Options";
        }

        #region Command Members
        /// <summary>
        /// Determines the state of the command.
        /// </summary>
        /// <param name="context">The command context.</param>
        /// <param name="parameters">The optional command parameters.</param>
        /// <returns>The state of the command.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">The command context.</param>
        /// <param name="parameters">The optional command parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // Disposed after each showing; only the selected page path is carried over to the next
            // one.
            using (var form = new OptionsForm(framework, this.selectedOptionsPagePath))
            {
                form.ShowDialog(StandardUIFramework.MainForm);
                this.selectedOptionsPagePath = form.SelectedOptionsPage;
            }
        }
        #endregion
    }
}
