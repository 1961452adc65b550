/*
 * Marker with no data for methods and constructors, itself marked Skip; AppDomain's static
 * constructor carries it.
 */
using System;

namespace Solvador.Internal
{
    [Skip]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    internal class SkipLocalRootAttribute : Attribute
    {
        internal SkipLocalRootAttribute()
        {
        }
    }
}
