namespace Syritia.Internal.Fdt.UI
{
    using System;
    using System.Resources;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.UI.Controls;

    /// <summary>
    /// Base class for state machine states of the WizardForm.
    /// The state classes are derived from this base class and 
    /// implement the behavior of the WizardForm, depending on the state.
    /// </summary>
    internal abstract class AbstractWizardState
    {
        /// <summary>
        /// Resource manager instance, can be used by derived classes.
        /// </summary>
        private readonly ResourceManager resourceManager;
        
        /// <summary>
        /// Wizardform, can be used by derived classes.
        /// </summary>
        private readonly TopologyScanWizardForm topologyScanWizardForm;

        /// <summary>
        /// Resource manager getter that can be used by derived classes.
        /// Classes in this namespace use the ResourceManager provider by the wizardform,
        /// because this one will do automatic globalization for us.
        /// </summary>
        /// <value>The resource manager.</value>
        protected ResourceManager ResourceManager
        {
            get { return this.resourceManager; }
        }

        /// <summary>
        /// WizardForm getter that can be used by derived classes
        /// </summary>
        /// <value>The topology scan wizard form.</value>
        protected TopologyScanWizardForm TopologyScanWizardForm
        {
            get { return this.topologyScanWizardForm; }
        }

        /// <summary>
        /// Called when the Continue-Button is pressed
        /// </summary>
        public abstract void DoContinue();

        /// <summary>
        /// Called when the Finish-Button is pressed
        /// </summary>
        public abstract void DoFinish();

        /// <summary>
        /// Called when the Cancel-Buttin is pressed
        /// </summary>
        public abstract void DoCancel();

        /// <summary>
        /// Class Constructor
        /// Derived classes must call this at construction time.
        /// </summary>
        /// <param name="resourceManager">ResourceManager that is provided by the WizardForm
        /// This ResourceManager will do automatic globalization</param>
        /// <param name="topologyScanWizardForm">WizardForm instance for access to WizardForm members</param>
        public AbstractWizardState(ResourceManager resourceManager, TopologyScanWizardForm topologyScanWizardForm)
        {
            // Both dependencies are checked at construction. Derived states use them in their own
            // constructors right after base() returns, so a null must fail here first.
            this.resourceManager = resourceManager;
            if (this.resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            this.topologyScanWizardForm = topologyScanWizardForm;
            if (this.topologyScanWizardForm == null)
            {
                throw new ArgumentNullException("topologyScanWizardForm");
            }
        }

        /// <summary>
        /// Change the state in Command pattern.
        /// This method is usually called by derived classes.
        /// </summary>
        /// <param name="newState">Instance of new state</param>
        internal void ChangeState(AbstractWizardState newState)
        {
            // Assigning CurrentState is the whole transition. After this call the old state
            // instance should not touch the form any further.
            this.TopologyScanWizardForm.CurrentState = newState;
        }

        /// <summary>
        /// This method is only called while in ShowProgressState. 
        /// Called from outside (via wizardform) when progress is notified by a communication channel.
        /// For all other states this method has no implementation (null object pattern).
        /// </summary>
        /// <param name="percent">percentage of progress</param>
        /// <param name="state">state of progress</param>
        public virtual void ShowProgress(short percent, TopologyScanState state)
        {
            // Null-object default: only the progress state overrides this, so progress
            // notifications arriving in any other state are dropped silently.
            return;
        }
    }
}
