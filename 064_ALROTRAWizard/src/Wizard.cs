/*
 * Plugs the wizard into the component framework and exposes it through two global commands.
 * Initialize only subscribes to lifecycle events, and the StartupCompleted handler creates the
 * helper that serves the related-DTM command. "Wizard.Start" first asks the FDT mediator for a new
 * project. It then either builds an RSL400 project through the form without showing it, or shows
 * the wizard form as a modal dialog. "Device.InvokeRelatedDTM" hands both execution and state
 * queries to the helper, so it stays disabled and inert until startup has completed.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.Container;

#endregion

namespace ALROTRA.Wizard
{
    /// <summary>
    /// ProjektAssistent ermöglicht den direkten Import von Geräten innerhalb eines Projekts über eine tabellarische Hilfe.
    /// </summary>
    public class Wizard : SyritiaComponent
    {
        /// <summary>
        /// Stays null until StartupCompleted fires; both related-DTM command methods check for null
        /// before using it.
        /// </summary>
        private InvokeRelatedDTMComponent m_invokeRelatedDtm = null;

        #region Overridden Implementation

        /// <summary>
        /// This method is called to let the SyritiaComponent initialize itself.
        /// </summary>
        /// All services required by the <see cref="SyritiaComponent"/> must be already available.
        public override void Initialize()
        {
            // Subscribing here rather than acting directly defers work that needs the full service
            // set until the framework reports startup completion.
            ComponentFramework.StartupCompleting += new EventHandler(ComponentFramework_StartupCompleting);
            ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
            ComponentFramework.Terminating += new CancelEventHandler(ComponentFramework_Terminating);
        }

        /// <summary>
        /// This method is called to let the SyritiaComponent clean up resources when it is unloading.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region ComponentFramework Event Handling

        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
        }

        private void uiFramework_Loaded(object sender, EventArgs e)
        {
            WizardForm form = new WizardForm(Site);
            form.Site = Site;
            form.ShowDialog();
        }

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // The helper is created here and not in Initialize, so command state queries made
            // earlier return Disabled.
            m_invokeRelatedDtm = new InvokeRelatedDTMComponent(Site);
        }

        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
        }

        #endregion

        #region Commands

        public override IEnumerable Commands
        {
            get
            {
                // A new array and new command objects are built on every read of this property.
                Command[] commands = new Command[] 
                {
                    new GlobalSyritiaCommand("Wizard.Start",
                        new GlobalSyritiaCommand.ExecuteCommandMethodWithParams(startWizardCommand),
                        new GlobalSyritiaCommand.CommandStateMethodWithParams(startWizardCommandState)),
                    new GlobalSyritiaCommand("Device.InvokeRelatedDTM",
                        new GlobalSyritiaCommand.ExecuteCommandMethod(invokeRelatedDTMCommand),
                        new GlobalSyritiaCommand.CommandStateMethod(invokeRelatedDTMCommandState))
                };
                return commands;
            }
        }

        private void startWizardCommand(object context, params object[] parameters)
        {
            IFdtMediator2 m = Site.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
            // If the mediator does not create a new project, the method returns before any wizard
            // form is created.
            if (!m.NewProject())
            {
                return;
            }
            WizardForm f;
            // The "Tci_Rsl400" parameter takes a separate path that creates the RSL400 project
            // through the form and returns without showing a dialog.
            if (parameters != null && parameters.Length > 0 && (String)parameters[0] == "Tci_Rsl400")
            {
                f = new WizardForm(Site, true);
                f.TCI_createProjektRSL400();
                return;
            }
            f = new WizardForm(Site);
            f.StartPosition = FormStartPosition.CenterParent;
            // The "StartupWithWizard" parameter centres the dialog on the screen instead of over
            // its parent.
            if (parameters != null && parameters.Length > 0 && (String)parameters[0] == "StartupWithWizard")
            {
                f.StartPosition = FormStartPosition.CenterScreen;
            }
            f.ShowDialog();
        }

        private CommandStates startWizardCommandState(object context, params object[] parameters)
        {
            // The wizard command reports Enabled in every context, whatever the parameters.
            return CommandStates.Enabled;
        }
        
        private void invokeRelatedDTMCommand()
        {
            if (m_invokeRelatedDtm != null)
            {
                // Passing false makes the helper run its action, and the returned state is
                // discarded.
                m_invokeRelatedDtm.invokeCommand(false);
            }
        }
        private CommandStates invokeRelatedDTMCommandState()
        {
            if (m_invokeRelatedDtm != null)
            {
                // Passing true asks the helper only for the command's current state.
                return m_invokeRelatedDtm.invokeCommand(true);
            }
            return CommandStates.Disabled;
        }
        #endregion
    }
}
