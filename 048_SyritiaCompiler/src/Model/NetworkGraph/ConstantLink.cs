using System;
using System.Linq.Expressions;
using System.Diagnostics;
using System.ComponentModel;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Represents a link whose value is a constant.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ConstantLink : Link
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string constantValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="value">
        /// The constant represented by this link.
        /// </param>
        public ConstantLink(string value)
        {
            // The value is stored as given and may be null; the parameterless constructor passes
            // null, unlike EnumerationValueLink, which passes an empty string.
            constantValue = value;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ConstantLink() : this(null) { }

        #region Properties

        /// <summary>
        /// Gets or sets the value associated with this link.
        /// </summary>
        public string Value
        {
            get { return constantValue; }
            set { constantValue = value; }
        }

        #endregion

        /// <summary>
        /// Executes the visitor action to visit this instance of this class.
        /// </summary>
        /// <param name="visitor">
        /// The visitor object. May not be null.
        /// </param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");

            // A link has no children, so only its own visit action runs.
            ExecuteVisitorActions(
                temp => temp.VisitConstantLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Only this link's own user data is copied, because a constant link holds no child
            // nodes.
            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Gets the kind of the link.
        /// </summary>
        public override LinkKind Kind
        {
            get { return LinkKind.Constant; }
        }
    }
}
