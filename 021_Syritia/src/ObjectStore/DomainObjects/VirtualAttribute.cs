/*
 * Marker attribute with no data, allowed at most once per property.
 */
using System;

namespace Syritia.ObjectStore.DomainObjects
{
   [AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
   public sealed class VirtualAttribute : Attribute
   {
   }
}
