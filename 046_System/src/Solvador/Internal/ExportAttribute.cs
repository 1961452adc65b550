using System;

namespace Solvador.Internal
{
    // Export this method such that genFixups will add a code label to this method
    [Skip]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    internal class ExportAttribute : Attribute
    {
        /// <summary>
        /// Marker only; the constructor takes no arguments and stores nothing.
        /// </summary>
        internal ExportAttribute()
        {
        }
    }
}
