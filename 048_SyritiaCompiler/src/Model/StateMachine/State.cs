using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.Serialization;
using Syritia.Compiler.Model.Statements;

namespace Syritia.Compiler.Model.StateMachine
{
    /// <summary>
    /// Describes a state in a <see cref="MachineStates"/>. A state contains one or more actions and zero or more transitions.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class State : CompilerProjectNode, IDeserializationCallback
    {
        /// <summary>
        /// Gets the collection of actions that is associated with this state.
        /// </summary>
        public CompilerProjectNodeCollection<Action> Actions
        {
            get
            {
                // Actions and Transitions are created lazily, so reading them never returns null
                // while unused fields stay null.
                if (actions == null)
                {
                    actions = new CompilerProjectNodeCollection<Action>(this);
                }
                return actions;
            }
        }

        /// <summary>
        /// Gets the collection of transitions that is associated with this state.
        /// </summary>
        public CompilerProjectNodeCollection<Transition> Transitions
        {
            get
            {
                if (transitions == null)
                {
                    transitions = new CompilerProjectNodeCollection<Transition>(this);
                }
                return transitions;
            }
        }

        /// <summary>
        /// Gets or sets the precondition.
        /// </summary>
        /// <value>The precondition.</value>
        public Expression Precondition
        {
            get
            {
                return precondition;
            }
            set
            {
                // Assigning the same instance again changes nothing.
                if (!ReferenceEquals(precondition, value))
                {
                    // The old precondition is detached only when it is cleared to null; when it is
                    // replaced by another expression the old one keeps this state as its parent.
                    if (value == null && precondition != null)
                    {
                        precondition.Parent = null;
                    }
                    precondition = value;
                    if (precondition != null)
                    {
                        precondition.Parent = this;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id
        {
            get { return stateId; }
            set { stateId = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="State"/> class.
        /// </summary>
        public State()
            : this(-1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="State"/> class.
        /// </summary>
        /// <param name="stateId">The state's unique id.</param>
        public State(int stateId)
        {
            this.stateId = stateId;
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

            // Actions are visited before transitions, then the precondition, and the state itself
            // last.
            ExecuteVisitorActions(
                new System.Action<CompilerProjectNodeVisitor>[]
                {
                    (temp) => { VisitItemHelper(actions, temp); },
                    (temp) => { VisitItemHelper(transitions, temp); },
                    (temp) => { VisitItemHelper(precondition, temp); },
                    (temp) => { temp.VisitState(this); } 
                },
                visitor);
        }

        /// <summary>
        /// Helper method that copies all actions and transitions to another instance of <see cref="State"/>.
        /// </summary>
        /// <param name="sourceNode">The instance that contains the user data defined information to be copied.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be a State with matching collections in the same order, since items
            // are paired by index.
            State state = (State)sourceNode;

            if (actions != null)
            {
                for (int index = 0; index < actions.Count; index++)
                {
                    actions[index].CopyUserData(state.actions[index]);
                }
            }

            if (transitions != null)
            {
                for (int index = 0; index < transitions.Count; index++)
                {
                    transitions[index].CopyUserData(state.transitions[index]);
                }
            }

            if (precondition != null)
            {
                precondition.CopyUserData(state.precondition);
            }

            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Restores the parent links of both collections, every action, every transition and the
        /// precondition, which deserialization does not rebuild.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (actions != null)
            {
                actions.Parent = this;

                foreach (Action action in actions)
                {
                    action.Parent = this;
                }
            }

            if (this.transitions != null)
            {
                this.transitions.Parent = this;

                foreach (Transition transition in this.transitions)
                {
                    transition.Parent = this;
                }
            }

            if (precondition != null)
            {
                precondition.Parent = this;
            }
        }

        /// <summary>
        /// Converts a state to an appropriate string representation, including all actions and transitions.
        /// </summary>
        /// <returns>The string representation of this state.</returns>
        public override string ToString()
        {
            // Output layout is id(name) followed by each transition and a comma, then "|", then
            // each action and a comma, for example "2(Idle)->3,|´:x,". Reading the properties here
            // creates empty collections as a side effect.
            String returnString = Id.ToString(CultureInfo.InvariantCulture);

            returnString = returnString + "(" + Name + ")";
            foreach (Transition transition in Transitions)
            {
                returnString = returnString + transition.ToString() + ",";
            }
            returnString += "|";
            foreach (Action action in Actions)
            {
                returnString = returnString + action.ToString() + ",";
            }

            return returnString;
        }

        /// <summary>
        /// The collection of actions that is associated with this state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Action> actions;

        /// <summary>
        /// The collection of transitions that is associated with this state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Transition> transitions;

        /// <summary>
        /// The unique number associated with this state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int stateId;

        /// <summary>
        /// Is evaluated immediately after the system enters the state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression precondition;
    }
}
