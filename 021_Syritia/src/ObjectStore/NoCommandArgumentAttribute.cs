/*
 * A memberless, serializable marker for properties, allowed once per property and not inherited.
 */
using System;

namespace Syritia.ObjectStore
{
  [Serializable]
  [global::System.AttributeUsage(global::System.AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public sealed class NoCommandArgumentAttribute : global::System.Attribute
  {
  }
}
