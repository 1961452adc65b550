using System;
using System.Linq.Expressions;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents a statement in some source code.
    /// </summary>
    [Serializable]
    public abstract class Statement : CompilerProjectNode
    {
        /// <summary>
        /// Gets the kind of statement represented.
        /// </summary>
        public abstract StatementKind Kind { get; }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        protected Statement() { }
    }
}
