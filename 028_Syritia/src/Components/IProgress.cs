namespace Syritia.Components
{
    /// <summary>
    /// Reports the progress of a long operation.
    /// </summary>
    public interface IProgress
    {
        /// <summary>Begins a task of the given number of steps.</summary>
        void Begin(string task, int maxTasks);

        /// <summary>Reports the completed steps.</summary>
        void Progress(float tasksCompleted);

        /// <summary>Reports the completed steps with a message.</summary>
        void Progress(float tasksCompleted, string message);

        /// <summary>Creates a progress for a part of the task.</summary>
        IProgress CreateSubProgress();

        /// <summary>Tells whether the user asked to cancel.</summary>
        bool CancelRequested();

        /// <summary>Allows or forbids cancelling.</summary>
        void EnableCancellation(bool enable);

        /// <summary>Ends the task.</summary>
        void End();
    }
}
