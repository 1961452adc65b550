namespace Syritia.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The <see cref="IProgress"/> service of a UI framework: it keeps the nested tasks of the running
    /// operation and tells the status bar by its events.
    /// </summary>
    public sealed class ProgressSink : IProgress
    {
        private sealed class Level
        {
            public string Task;
            public int MaxTasks;
            public float Completed;
        }

        private readonly List<Level> levels = new List<Level>();
        private bool cancelPossible;
        private bool cancelRequested;
        private string text = string.Empty;

        /// <summary>Raised when the outermost task begins.</summary>
        public event EventHandler Beginning;

        /// <summary>Raised when the outermost task ends.</summary>
        public event EventHandler Ending;

        /// <summary>Raised when a task, its steps or its text changed.</summary>
        public event EventHandler Stepping;

        /// <summary>Raised when cancelling was allowed or forbidden.</summary>
        public event EventHandler CancelPossibleChanged;

        /// <summary>Gets or sets whether the user asked to cancel.</summary>
        public bool Cancel
        {
            get { return this.cancelRequested; }
            set { this.cancelRequested = value; }
        }

        /// <summary>Gets whether the user may cancel.</summary>
        public bool IsCancelPossible
        {
            get { return this.cancelPossible; }
        }

        /// <summary>Gets the names of the running tasks, the outermost first.</summary>
        public IEnumerable<string> Tasks
        {
            get { return this.levels.Select(level => level.Task).ToArray(); }
        }

        /// <summary>Gets the message of the last step.</summary>
        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// Gets the done part of the whole operation in percent: each inner task counts as a part of the
        /// step of its outer task that it runs in.
        /// </summary>
        public int Percentage
        {
            get
            {
                double fraction = 0;
                for (int i = this.levels.Count - 1; i >= 0; i--)
                {
                    Level level = this.levels[i];
                    fraction = level.MaxTasks > 0 ? (level.Completed + fraction) / level.MaxTasks : 0;
                    fraction = Math.Max(0, Math.Min(1, fraction));
                }
                return (int)(fraction * 100);
            }
        }

        public void Begin(string task, int maxTasks)
        {
            this.levels.Add(new Level { Task = task, MaxTasks = maxTasks });
            if (this.levels.Count == 1)
            {
                this.text = string.Empty;
                this.Raise(this.Beginning);
            }
            this.Raise(this.Stepping);
        }

        public void Progress(float tasksCompleted)
        {
            if (this.levels.Count > 0)
            {
                this.levels[this.levels.Count - 1].Completed = tasksCompleted;
            }
            this.Raise(this.Stepping);
        }

        public void Progress(float tasksCompleted, string message)
        {
            this.text = message ?? string.Empty;
            this.Progress(tasksCompleted);
        }

        /// <summary>A sub-progress is this sink: its <see cref="Begin"/> opens an inner task.</summary>
        public IProgress CreateSubProgress()
        {
            return this;
        }

        bool IProgress.CancelRequested()
        {
            return this.cancelRequested;
        }

        public void EnableCancellation(bool enable)
        {
            this.cancelPossible = enable;
            this.Raise(this.CancelPossibleChanged);
        }

        public void End()
        {
            if (this.levels.Count > 0)
            {
                this.levels.RemoveAt(this.levels.Count - 1);
            }

            if (this.levels.Count == 0)
            {
                this.text = string.Empty;
                this.Raise(this.Ending);
            }
            else
            {
                this.Raise(this.Stepping);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
