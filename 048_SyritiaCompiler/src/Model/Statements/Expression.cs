using System;
using System.Xml.Serialization;

namespace Syritia.Compiler.Model.Statements
{
    /// <summary>
    /// The base class that all expressions derive from.
    /// </summary>
    [Serializable]
    public abstract class Expression : CompilerProjectNode
    {
        /// <summary>
        /// Provides the <see cref="ExpressionKind"/> for this expression.
        /// </summary>
        public abstract ExpressionKind Kind
        {
            // Each concrete expression reports its kind, which callers such as Transition.ToString
            // switch on instead of testing types.
            get;
        }
    }
}
