namespace Syritia.UIFramework
{
    using System;
    using System.Collections;

    /// <summary>
    /// The engineering steps (section "Syritia.UIFramework.EngineeringStep") and the active one.
    /// </summary>
    public interface IEngineeringStepManagement
    {
        ICollection EngineeringSteps { get; }

        /// <summary>Gets or sets the active step; setting it activates the step's workspace.</summary>
        IEngineeringStep ActiveEngineeringStep { get; set; }

        event EventHandler<EngineeringStepEventArgs> EngineeringStepLoaded;

        event EventHandler<EngineeringStepCancelEventArgs> EngineeringStepClosing;

        event EventHandler<EngineeringStepEventArgs> EngineeringStepClosed;
    }
}
