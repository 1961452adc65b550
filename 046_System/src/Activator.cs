/*
 * Allocates a new object of a given non-array type from its runtime type info; a null type, an
 * array type, or a type with no type info each raise an exception.
 */
using System;
using Solvador.Internal;

namespace System
{
    public sealed class Activator
    {
        public static unsafe object CreateInstance(Type type)
        {
            if (type == null)
                AppDomain.ThrowArgumentNullException();

            if (type.IsArray)
                AppDomain.ThrowNotSupportedException();

            void *typeInfo = TypeInternal.GetTypeInfoFromType(type);
            if (typeInfo != null)
                return GCInternal.Newobj(typeInfo);

            // called for types with no default contructor
            AppDomain.ThrowTypeLoadException();

            return null;    // never reached
        }
    }
}
