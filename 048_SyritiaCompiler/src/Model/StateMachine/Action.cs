using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.StateMachine
{
    /// <summary>
    /// Describes an action within a <see cref="State"/>.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Action : CompilerProjectNode, IDeserializationCallback
    {
        /// <summary>
        /// Gets the statement that will be executed when the state is triggered.
        /// </summary>
        public Statement Statement
        {
            get
            {
                return statement;
            }
            // Setting a new statement detaches the old one from this action, so one statement
            // never keeps two parents through this node.
            private set
            {
                if (statement != null)
                {
                    statement.Parent = null;
                }
                statement = value;
                if (statement != null)
                {
                    statement.Parent = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets the action's trigger conditions.
        /// The action statement will be executed according to this condition.
        /// </summary>
        public ActionTriggerConditions TriggerCondition
        {
            get
            {
                return triggerCondition;
            }
            set
            {
                triggerCondition = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Action"/> class.
        /// </summary>
        /// <param name="statement">The action's statement body.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public Action(Statement statement)
            : this(statement, ActionTriggerConditions.OnEntry)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Action"/> class.
        /// </summary>
        /// <param name="statement">The action's statement body.</param>
        /// <param name="triggerCondition">The action's trigger condition.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public Action(
            Statement statement,
            ActionTriggerConditions triggerCondition)
        {
            Statement = statement;
            TriggerCondition = triggerCondition;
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

            // The statement is visited before the action itself.
            ExecuteVisitorActions(
                new System.Action<CompilerProjectNodeVisitor>[]
                {
                    (temp) => { VisitItemHelper(statement, temp); },
                    (temp) => { temp.VisitAction(this); } 
                },
                visitor);
        }

        /// <summary>
        /// Helper method that copies all <see cref="Action"/> to another instance of <see cref="Action"/>.
        /// </summary>
        /// <param name="sourceNode">The instance that contains the user data defined information to be copied.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be an Action; its statement is paired with this one, so it must be
            // non-null whenever this one is.
            Action action = (Action)sourceNode;

            if (statement != null)
            {
                statement.CopyUserData(action.statement);
            }

            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Parent links are not serialized, so the statement is re-attached to this action after
        /// deserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (statement != null)
            {
                statement.Parent = this;
            }
        }

        /// <summary>
        /// Converts this instance to a string representation using the appropriate symbols.
        /// That is, a weird character followed by the string representation of the statement.
        /// </summary>
        /// <returns>A string representation of this action.</returns>
        public override string ToString()
        {
            string ret = "";
            // Each trigger maps to one prefix symbol; an undefined value gives no prefix, so the
            // result is just ":" followed by the statement.
            switch (TriggerCondition)
            {
                case ActionTriggerConditions.None:
                    ret += "X";
                    break;
                case ActionTriggerConditions.OnEntry:
                    ret += "´";
                    break;
                case ActionTriggerConditions.OnExit:
                    ret += "`";
                    break;
                case ActionTriggerConditions.OnChange:
                    ret += "^";
                    break;
                case ActionTriggerConditions.WhileActive:
                    ret += "-";
                    break;
                case ActionTriggerConditions.WhileInactive:
                    ret += "!";
                    break;
                case ActionTriggerConditions.Always:
                    ret += "*";
                    break;
                default:
                    break;
            }
            // Throws NullReferenceException when the action was built with a null statement.
            return ret + ":" + statement.ToString();
        }

        /// <summary>
        /// Statement that will be executed when the state is triggered.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "False Positive")]
        private Statement statement;

        /// <summary>
        /// The actions's trigger conditions.
        /// </summary>
        private ActionTriggerConditions triggerCondition;
    }
}
