/*
 * Marker attribute with no data, itself marked Skip. It is allowed on assemblies, classes,
 * structs, enums, interfaces, delegates, methods, constructors, properties and fields.
 */
using System;

namespace Solvador.Internal
{
    [Skip]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method |
        AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field |
        AttributeTargets.Interface | AttributeTargets.Assembly)]
    internal class ManagedAttribute : Attribute
    {
        internal ManagedAttribute()
        {
        }
    }
}
