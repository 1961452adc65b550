using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syritia.Compiler.Model.Pragma
{
    /// <summary>
    /// Declares a pragma: its name, what it may be attached to, and its parameters.
    /// </summary>
    [Serializable]
    public sealed class PragmaDefinition : CompilerProjectNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PragmaTargets targets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PragmaDefinitionParameter> parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaDefinition"/> class.
        /// </summary>
        /// <param name="name">The name of the pragma.</param>
        /// <param name="targets">What the pragma may be attached to.</param>
        /// <param name="parameters">The parameters of the pragma.</param>
        public PragmaDefinition(string name, PragmaTargets targets, params PragmaDefinitionParameter[] parameters)
        {
            Name = name;
            this.targets = targets;
            this.parameters = new List<PragmaDefinitionParameter>(parameters ?? new PragmaDefinitionParameter[0]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaDefinition"/> class.
        /// </summary>
        public PragmaDefinition()
            : this(string.Empty, PragmaTargets.None)
        {
        }

        /// <summary>
        /// Gets or sets what the pragma may be attached to.
        /// </summary>
        public PragmaTargets Targets
        {
            get { return this.targets; }
            set { this.targets = value; }
        }

        /// <summary>
        /// Gets the parameters of the pragma.
        /// </summary>
        public IList<PragmaDefinitionParameter> Parameters
        {
            get
            {
                if (this.parameters == null)
                {
                    this.parameters = new List<PragmaDefinitionParameter>();
                }
                return this.parameters;
            }
        }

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
                    temp.VisitPragmaDefinition(this);
                }
            }, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }
    }
}
