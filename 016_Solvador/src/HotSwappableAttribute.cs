/*
 * Declares an attribute, usable only on assemblies, whose constructor takes a boolean.
 */
using System;

namespace Solvador
{
    [Skip]
    [AttributeUsage(AttributeTargets.Assembly)]
    public class HotSwappableAttribute : Attribute
    {
        public HotSwappableAttribute(bool isSwappable)
         { }
    }
}
