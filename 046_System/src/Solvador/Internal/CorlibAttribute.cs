/*
 * Assembly-only marker attribute, itself marked Skip, holding no data.
 */
using System;

namespace Solvador.Internal
{
    [Skip]
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class CorlibAttribute : Attribute
    {
        internal CorlibAttribute()
        {
        }
    }
}
