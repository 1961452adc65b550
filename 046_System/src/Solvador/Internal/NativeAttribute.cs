using System;

namespace Solvador.Internal
{
    // class implemented natively.  Tells compiler not to create code for this class
    [Skip]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Assembly)]
    internal class NativeAttribute : Attribute
    {
        /// <summary>
        /// Marker only; a class carrying it gets no generated code, so its bodies here are
        /// placeholders.
        /// </summary>
        internal NativeAttribute()
        {
        }
    }
}
