using System;

namespace Syritia.UIFramework
{
    // ------------------------------------------------------------------
    /// <summary>Event argument class for SyritiaEngineeringStepBar Events.</summary>
    /// <remarks>Event can NOT be canceled.</remarks>
    public class SyritiaEngineeringStepEventArgs : EventArgs
    {
        /// <summary>The affected SyritiaEngineeringStepForm.</summary>
        private ISyritiaEngineeringStep es;

        public ISyritiaEngineeringStep EngineeringStep
        {
            // Read-only after construction.
            get { return es; }
        }

        /// <summary>
        /// The step is stored unchecked and may be null. This event cannot be cancelled.
        /// </summary>
        public SyritiaEngineeringStepEventArgs(ISyritiaEngineeringStep engineeringStep)
        {
            es = engineeringStep;
        }
    }
}
