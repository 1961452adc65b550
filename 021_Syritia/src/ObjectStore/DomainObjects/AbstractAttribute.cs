/*
 * Marker attribute with no data, allowed at most once per interface.
 */
using System;

namespace Syritia.ObjectStore.DomainObjects
{
   [AttributeUsage(AttributeTargets.Interface, AllowMultiple=false, Inherited=true)]
   public sealed class AbstractAttribute : Attribute
   {
   }
}
