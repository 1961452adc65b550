namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The engineering step of an engineering step event.
    /// </summary>
    public class EngineeringStepEventArgs : EventArgs
    {
        public EngineeringStepEventArgs(IEngineeringStep engineeringStep)
        {
            this.EngineeringStep = engineeringStep;
        }

        public IEngineeringStep EngineeringStep { get; private set; }
    }

    /// <summary>
    /// The engineering step that is about to be left.
    /// </summary>
    public class EngineeringStepCancelEventArgs : CancelEventArgs
    {
        public EngineeringStepCancelEventArgs(IEngineeringStep engineeringStep)
        {
            this.EngineeringStep = engineeringStep;
        }

        public IEngineeringStep EngineeringStep { get; private set; }
    }
}
