/*
 * Field-level attribute, not inherited, taking an element type and a length that the constructor
 * does not store.
 */
namespace System.Runtime.CompilerServices
{
    using System;
    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public sealed class FixedBufferAttribute : Attribute
    {
        public FixedBufferAttribute(Type elementType, int length) {
        }
    }
}
