/*
 * Models a named string type with a maximum character count: visitors are sent to
 * VisitUserStringDataType, and both the obsolete Kind and IecTypeKind report the UserString kind.
 */
namespace Syritia.Compiler.Model
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// A string type of its own length: TYPE name : STRING[length].
    /// </summary>
    [Serializable]
    public sealed class UserStringDataType : DataType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int length;

        public UserStringDataType(string name, int length)
        {
            Name = name;
            // The length is stored as given, with no range check; the parameterless constructor
            // leaves it at 0 and the name empty.
            this.length = length;
        }

        public UserStringDataType()
            : this(string.Empty, 0)
        {
        }

        /// <summary>
        /// Gets or sets the maximum number of characters.
        /// </summary>
        public int Length
        {
            get { return length; }
            set { length = value; }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // Only one action is passed, because this node has no child nodes to visit before the
            // visitor sees the type itself.
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[]
            {
                temp =>
                {
                    temp.VisitUserStringDataType(this);
                }
            }, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // With no child nodes, copying user data involves this node alone.
            StaticCopyUserData(this, sourceNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the property IecTypeKind instead.")]
        public override DataTypeKind Kind
        {
            get { return DataTypeKind.UserString; }
        }

        public override IecTypeKind IecTypeKind
        {
            get { return IecTypeKind.UserString; }
        }
    }
}
