using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Represents a link whose value is an enumeration value.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class EnumerationValueLink : Link
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string enumerationValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="value">
        /// The enumeration value represented by this link.
        /// </param>
        public EnumerationValueLink(string value)
        {
            // The value is stored as given; the parameterless constructor passes an empty string,
            // not null.
            enumerationValue = value;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public EnumerationValueLink() : this(string.Empty) { }

        #region Properties

        /// <summary>
        /// Gets or sets the value associated with this link.
        /// </summary>
        public string Value
        {
            get { return enumerationValue; }
            set { enumerationValue = value; }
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

            // A leaf node: only its own visit action runs.
            ExecuteVisitorActions(
                temp => temp.VisitEnumerationValueLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Copies this node's own user data only, because the link has no child nodes.
            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Gets the kind of the link.
        /// </summary>
        public override LinkKind Kind
        {
            get { return LinkKind.EnumerationValue; }
        }
    }
}
