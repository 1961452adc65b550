using System;
using System.Runtime.Serialization;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using Syritia.Compiler.Model.Statements;

namespace Syritia.Compiler.Model.StateMachine
{
    /// <summary>
    /// Denotes an outgoing transition from a <see cref="State"/>.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Transition : CompilerProjectNode, IDeserializationCallback
    {
        /// <summary>
        /// Gets the condition of this transition.
        /// </summary>
        public Expression Condition
        {
            get
            {
                return condition;
            }
            // Replacing the condition detaches the old expression and attaches the new one, so
            // parent links follow the current condition.
            private set
            {
                if (condition != null)
                {
                    condition.Parent = null;
                }
                condition = value;
                if (condition != null)
                {
                    condition.Parent = this;
                }
            }
        }

        /// <summary>
        /// Gets the target state id.
        /// </summary>
        /// <value>The target state id.</value>
        public int TargetStateId
        {
            get { return targetStateId; }
        }

        /// <summary>
        /// Gets the else target state id.
        /// </summary>
        /// <value>The else target state id.</value>
        public int ElseTargetStateId
        {
            get { return elseTargetStateId; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition"/> class.
        /// </summary>
        /// <param name="targetStateId">The target state.</param>
        public Transition(int targetStateId)
            : this(new ConstantValueExpression(new ConstantValue("TRUE")), targetStateId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition"/> class.
        /// </summary>
        /// <param name="condition">The condition under which to make the transition.</param>
        /// <param name="targetStateId">The target state.</param>
        public Transition(Expression condition, int targetStateId)
        {
            // Without an else target the field keeps 0, which ToString treats as "no else case".
            this.targetStateId = targetStateId;
            Condition = condition;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="targetStateId">The target state id.</param>
        /// <param name="elseTargetStateId">The else target state id.</param>
        public Transition(Expression condition, int targetStateId, int elseTargetStateId)
        {
            this.targetStateId = targetStateId;
            this.elseTargetStateId = elseTargetStateId;
            Condition = condition;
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
                    (temp) => { VisitItemHelper(condition, temp); },
                    (temp) => { temp.VisitTransition(this); } 
                },
                visitor);
        }

        /// <summary>
        /// Helper method that copies the condition to another instance of <see cref="Transition"/>.
        /// </summary>
        /// <param name="sourceNode">The instance that contains the user data defined information to be copied.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            Transition transition = (Transition)sourceNode;

            if (condition != null)
            {
                condition.CopyUserData(transition.condition);
            }

            StaticCopyUserData(this, sourceNode);
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (condition != null)
            {
                condition.Parent = this;
            }
        }

        /// <summary>
        /// Converts a transition to an appropriate string, including the condition and target state.
        /// </summary>
        /// <returns>The string representation of this event.</returns>
        public override string ToString()
        {
            // Any constant condition, not only TRUE, prints as unconditional, for example "->4". A
            // null condition throws here.
            if (condition.Kind == ExpressionKind.ConstantValue)
            {
                return "->" + TargetStateId; // unconditional transition 
            }
            else if (this.elseTargetStateId == 0)
            {
                return "-?" + TargetStateId;  // conditional transition
            }
            else
            {
                return "-?" + TargetStateId + "|" + ElseTargetStateId; // conditional transition (With else case)
            }
        }

        /// <summary>
        /// Condition statement, if this statement results to true, make the transitions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression condition;

        /// <summary>
        /// The state to transition into.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int targetStateId;

        /// <summary>
        /// The state to transit into when the condition is not true.
        /// </summary>
        /// <value>The else target state id.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int elseTargetStateId;
    }
}
