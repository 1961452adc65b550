namespace Syritia.Compiler.Model
{
    using System;

    /// <summary>
    /// An input or output I/O group of a resource.
    /// </summary>
    [Serializable]
    public sealed class IOGroup : CompilerProjectNode
    {
        /// <summary>
        /// Construct a named I/O group.
        /// </summary>
        /// <param name="name">I/O group name.</param>
        public IOGroup(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Construct an empty I/O group.
        /// </summary>
        public IOGroup()
            : this(string.Empty)
        {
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
                    temp.VisitIOGroup(this);
                }
            }, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }
    }
}
