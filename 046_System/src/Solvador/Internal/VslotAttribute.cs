/*
 * Method attribute that takes a slot number, which its constructor does not store.
 */
using System;

namespace Solvador.Internal
{
    [Skip]
    [AttributeUsage(AttributeTargets.Method)]
    internal class VslotAttribute : Attribute
    {
        internal VslotAttribute(int vslot)
        {
        }
    }
}
