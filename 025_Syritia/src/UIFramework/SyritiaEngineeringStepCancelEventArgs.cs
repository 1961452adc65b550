namespace Syritia.UIFramework
{
    // ------------------------------------------------------------------
    /// <summary>Event argument class for SyritiaEngineeringStepBar Cancel Events.</summary>
    /// <remarks>Event can be canceled.</remarks>
    public class SyritiaEngineeringStepCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>The affected SyritiaEngineeringStepForm.</summary>
        private ISyritiaEngineeringStep es;

        /// <summary>The SyritiaEngineeringStepForm affected by this change.</summary>
        public ISyritiaEngineeringStep EngineeringStep
        {
            // Read-only after construction.
            get { return es; }
        }

        /// <summary>
        /// The step is stored unchecked and may be null. Setting Cancel to true asks the raiser to
        /// stop the change.
        /// </summary>
        public SyritiaEngineeringStepCancelEventArgs(ISyritiaEngineeringStep engineeringStep)
        {
            es = engineeringStep;
        }
    }
}
