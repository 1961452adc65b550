namespace Syritia.Compiler.Model
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using Syritia.Internal.Compiler;


    /// <summary>
    /// A class for a task execution control that is fully compliant with IEC 61131-3
    /// resources, plus additional member 'EventId' for supporting task communication
    /// strategies. Used in a resource collection.
    /// </summary>
    [Serializable]
    public sealed class Task : CompilerProjectNode, IDeserializationCallback
    {
        #region Private members
        
        /// <summary>
        /// Task type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TaskType type;

        /// <summary>
        /// Task interval.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int interval;

        /// <summary>
        /// Task priority.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int priority;

        /// <summary>
        /// Task watchdog time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int watchDogTime;

        /// <summary>
        /// Task event identifier.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int eventId;

        /// <summary>
        /// Task program instance collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<ProgramInstance> programInstances;

        /// <summary>
        /// Flag for using fixed point interval values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.NinthVersion)]
        private bool useFixedPointInterval;

        /// <summary>
        /// Interval value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.NinthVersion)]
        private float fixedPointInterval;

        /// <summary>
        /// Flag for using fixed point watchdog values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.NinthVersion)]
        private bool useFixedPointWatchdog;

        /// <summary>
        /// Watchdog value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.NinthVersion)]
        private float fixedPointWatchdog;

        #endregion


        #region Construction and destruction

        /// <summary>
        /// Construct a named task.
        /// </summary>
        /// <param name="name">Task name.</param>
        /// <param name="type">Task type.</param>
        public Task(string name, TaskType type)
        {
            // The value -1 marks an unset interval, priority, watchdog time, event id and
            // fixed-point value.
            Name = name;
            this.type = type;
            interval = -1;
            priority = -1;
            watchDogTime = -1;
            eventId = -1;
            // The fixed-point fields default to -1 too, but they are only read once their use flag
            // is set.
            fixedPointInterval = -1;
            fixedPointWatchdog = -1;
        }

        /// <summary>
        /// Construct an empty task.
        /// </summary>
        public Task()
            : this(string.Empty, TaskType.None)
        {
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Gets or sets the task type.
        /// </summary>
        public TaskType Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Gets or sets the cyclic task execution interval in milliseconds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use ExecutionInterval instead.")]
        public int Interval
        {
            get
            {
                // The legacy integer field is used until a setter switches to the fixed-point
                // value. Tasks loaded from formats older than version 9 have the flag false and
                // keep their integer interval.
                int value = interval;
                if (useFixedPointInterval)
                {
                    // The cast truncates toward zero, so an ExecutionInterval of 2.7 reads back
                    // here as 2.
                    value = (int)fixedPointInterval;
                }

                return value;
            }

            set
            {
                // Both setters write only the fixed-point value and set the flag. The integer
                // field stays at its old value and is no longer read.
                useFixedPointInterval = true;
                fixedPointInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets the cyclic task execution interval in milliseconds.
        /// </summary>
        public float ExecutionInterval
        {
            get
            {
                // The int field converts to float exactly for any value in range, so unset still
                // reads as -1.
                float value = interval;
                if (useFixedPointInterval)
                {
                    value = fixedPointInterval;
                }

                return value;
            }

            set
            {
                useFixedPointInterval = true;
                fixedPointInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets the task priority.
        /// </summary>
        public int Priority
        {
            get
            {
                return priority;
            }

            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// Gets or sets the task watchdog timer in milliseconds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use ExecutionTimeout instead.")]
        public int WatchDogTime
        {
            get
            {
                // This follows the same rules as Interval: an int fallback until a setter sets the
                // flag, then a truncated float.
                int value = watchDogTime;
                if (useFixedPointWatchdog)
                {
                    value = (int)fixedPointWatchdog;
                }

                return value;
            }

            set
            {
                useFixedPointWatchdog = true;
                fixedPointWatchdog = value;
            }
        }

        /// <summary>
        /// Gets or sets the task execution watchdog timeout value in milliseconds.
        /// </summary>
        public float ExecutionTimeout
        {
            get
            {
                // The legacy watchdog value is used until the fixed-point flag is set.
                float value = watchDogTime;
                if (useFixedPointWatchdog)
                {
                    value = fixedPointWatchdog;
                }

                return value;
            }

            set
            {
                useFixedPointWatchdog = true;
                fixedPointWatchdog = value;
            }
        }

        /// <summary>
        /// Gets or sets a user-defines task event identifier (VIPA M7™ extension).
        /// </summary>
        public int EventId
        {
            get
            {
                return eventId;
            }

            set
            {
                eventId = value;
            }
        }

        /// <summary>
        /// Gets read-only collection of programs. Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<ProgramInstance> ProgramInstances
        {
            get
            {
                // The collection is created lazily and this getter never returns null.
                if (programInstances == null)
                {
                    programInstances = new CompilerProjectNodeCollection<ProgramInstance>(this);
                }

                return programInstances;
            }
        }

        #endregion


        #region Public methods

        #region IAcceptVisitor interface

        /// <summary>
        /// Accepts a visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[]
            {
                temp =>
                {
                    VisitItemHelper(programInstances, temp);
                },
                temp =>
                {
                    temp.VisitTask(this);
                }
            }, visitor);
        }

        #endregion


        #region ICopyUserData interface

        /// <summary>
        /// Copies user data of the source node to this node and all nested nodes.
        /// </summary>
        /// <param name="sourceNode">Source node.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be a Task whose program instances match these by position and count.
            Task source = (Task)sourceNode;

            // Copy program instances.
            if (programInstances != null)
            {
                for (int i = 0; i < programInstances.Count; ++i)
                {
                    programInstances[i].CopyUserData(source.programInstances[i]);
                }
            }

            StaticCopyUserData(this, sourceNode);
        }

        #endregion

        #endregion


        #region IDeserializationCallback Members

        /// <summary>
        /// Sets parent project node pointers in nested project nodes
        /// as deserialization callback.
        /// </summary>
        /// <param name="sender">Deserialization sender.</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The parent links of the collection and its items are restored after default
            // deserialization.
            if (programInstances != null)
            {
                programInstances.Parent = this;
                foreach (ProgramInstance programInstance in programInstances)
                {
                    programInstance.Parent = this;
                }
            }
        }

        #endregion

    }
}
