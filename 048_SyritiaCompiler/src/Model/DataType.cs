using System;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents a user defined data type.
    /// </summary>
    [Serializable]
    public abstract class DataType : IecType
    {
        /// <summary>
        /// Gets the data type kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the property IecTypeKind instead.")]
        public abstract DataTypeKind Kind { get; }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        internal DataType() { }
    }
}
