namespace Syritia.Compiler.Model
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// An instance of a PROGRAM that a task runs: PROGRAM name WITH task : type.
    /// </summary>
    [Serializable]
    public sealed class ProgramInstance : CompilerProjectNode
    {
        /// <summary>
        /// Name of the program (POU) that is instantiated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type;

        /// <summary>
        /// Construct a program instance.
        /// </summary>
        /// <param name="name">Instance name.</param>
        /// <param name="type">Name of the program (POU).</param>
        public ProgramInstance(string name, string type)
        {
            Name = name;
            this.type = type;
        }

        /// <summary>
        /// Construct an empty program instance.
        /// </summary>
        public ProgramInstance()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Gets or sets the name of the program (POU) that is instantiated.
        /// </summary>
        public string Type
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
                    temp.VisitProgramInstance(this);
                }
            }, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }
    }
}
