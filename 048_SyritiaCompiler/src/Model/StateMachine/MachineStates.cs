using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Syritia.Compiler.Model;

namespace Syritia.Compiler.Model.StateMachine
{
    /// <summary>
    /// Represents a state machine.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class MachineStates : Statement, IDeserializationCallback
    {
        /// <summary>
        /// Gets or sets the end state id.
        /// </summary>
        /// <value>The end state id.</value>
        public int EndStateId
        {
            get { return endStateId; }
            set { endStateId = value; }
        }

        /// <summary>
        /// Gets a collection of states.
        /// </summary>
        public IEnumerable<State> States
        {
            get
            {
                // Exposed only as an enumerable, so states are added only through Add, which
                // assigns ids.
                return states;
            }
        }

        /// <summary>
        /// Gets or sets the init state id.
        /// </summary>
        /// <value>The init state id.</value>
        public int InitStateId
        {
            get { return initStateId; }
            set { initStateId = value; }
        }

        /// <summary>
        /// Adds the specified State.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Add(State state)
        {
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            // The state is added before the id is chosen, so an automatic id is the new count and
            // ids start at 1; for example the third state added with id -1 gets id 3.
            states.Add(state);
            // Explicit ids are kept as given, so they can clash with automatic ones; no check for
            // duplicates is made.
            if (state.Id == -1)
            {
                state.Id = this.states.Count;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineStates"/> class.
        /// </summary>
        /// <param name="name">The base name of tihs stateMachine.</param>
        public MachineStates(string name)
        {
            Name = name;
            // The states collection is always created here, so it is never null in this class.
            states = new CompilerProjectNodeCollection<State>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineStates"/> class.
        /// </summary>
        public MachineStates()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Returns the state that is annotated as initial state.
        /// </summary>
        /// <returns>The initial state.</returns>
        public State GetInitState()
        {
            State returnValue = null;

            // The first state with a matching id wins; null is returned when no state matches,
            // including the default id 0 on an empty machine.
            foreach (State state in this.states)
            {
                if (state.Id == this.initStateId)
                {
                    returnValue = state;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the state that is annotated as end state.
        /// </summary>
        /// <returns>The end state.</returns>
        public State GetEndState()
        {
            State returnValue = null;

            // Same lookup as GetInitState: the first match, or null.
            foreach (State state in this.states)
            {
                if (state.Id == this.endStateId)
                {
                    returnValue = state;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Allow a visit by the provided compiler product visitor or any derived class.
        /// </summary>
        /// <param name="visitor">The visitor which tranverses this compiler product.</param>
        /// <exception cref="System.ArgumentNullException">
        /// visitor is null.
        /// </exception>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            ExecuteVisitorActions(
                new System.Action<CompilerProjectNodeVisitor>[]
                {
                    (temp) => { VisitItemHelper(states, temp); },
                    (temp) => { temp.VisitMachineStates(this); } 
                },
                visitor);
        }

        /// <summary>
        /// Helper method that copies all states to another instance of <see cref="MachineStates"/>.
        /// </summary>
        /// <param name="sourceNode">The instance that contains the user data defined information to be copied.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            MachineStates machineState = (MachineStates)sourceNode;

            // The source must be a MachineStates holding at least as many states in the same
            // order.
            for (int index = 0; index < states.Count; index++)
            {
                states[index].CopyUserData(machineState.states[index]);
            }

            StaticCopyUserData(this, sourceNode);
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // This callback relies on states never being null, which the constructor ensures.
            states.Parent = this;

            foreach (State machineStatesState in states)
            {
                machineStatesState.Parent = this;
            }
        }

        /// <summary>
        /// Gets the kind of this element.
        /// </summary>
        /// <value>The kind.</value>
        /// <returns>StateMachineStatement.</returns>
        public override StatementKind Kind
        {
            get { return StatementKind.StateMachineStatement; }
        }

        /// <summary>
        /// The id of the initial state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int initStateId;

        /// <summary>
        /// The id of the end state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int endStateId;

        /// <summary>
        /// The collection of states of this state machine.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<State> states;
    }
}
