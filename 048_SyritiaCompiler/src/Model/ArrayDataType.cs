/*
 * Models an IEC array type as a compiler project node: the element type is held by name only, and
 * the dimensions as an ordered list, outermost first. Accept visits only the array node itself,
 * and CopyUserData copies only this node's own user data; the dimensions take part in neither.
 */
namespace Syritia.Compiler.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// ARRAY [lower..upper, ...] OF elementType.
    /// </summary>
    [Serializable]
    public sealed class ArrayDataType : DataType
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string elementType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ArrayDimension> dimensions;

        public ArrayDataType(string name, string elementType, params ArrayDimension[] dimensions)
        {
            Name = name;
            this.elementType = elementType;
            // A null params array, as from passing null explicitly, gives an empty list, so the
            // field is set by every constructor.
            this.dimensions = new List<ArrayDimension>(dimensions ?? new ArrayDimension[0]);
        }

        public ArrayDataType()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Gets or sets the name of the element data type.
        /// </summary>
        public string ElementType
        {
            get { return elementType; }
            set { elementType = value; }
        }

        /// <summary>
        /// Gets the dimensions, outermost first.
        /// </summary>
        public IList<ArrayDimension> Dimensions
        {
            get
            {
                // Binary deserialization does not run constructors, so the getter still guards a
                // null field and creates the list on first access.
                if (dimensions == null)
                {
                    dimensions = new List<ArrayDimension>();
                }
                return dimensions;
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
                    temp.VisitArrayDataType(this);
                }
            }, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Kept for callers of DataTypeKind; it reports the same array kind as IecTypeKind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the property IecTypeKind instead.")]
        public override DataTypeKind Kind
        {
            get { return DataTypeKind.Array; }
        }

        public override IecTypeKind IecTypeKind
        {
            get { return IecTypeKind.Array; }
        }
    }
}
