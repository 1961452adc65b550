using System;

namespace Solvador.Internal
{
    // tells calling convention expander not to bother to expand the attributes on this class
    [Skip]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Assembly)]
    internal class SkipAttribute : Attribute
    {
        /// <summary>
        /// Marker only; carries no data, and is itself marked Skip so its own attributes are not
        /// expanded.
        /// </summary>
        internal SkipAttribute()
        {
        }
    }
}
