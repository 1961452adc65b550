/*
 * Assembly-level attribute, not inherited, taking a configuration string that its constructor does
 * not store.
 */
namespace System.Reflection {
  using System;
  [AttributeUsage (AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyConfigurationAttribute : Attribute {
      public AssemblyConfigurationAttribute(String configuration) {
      }
  }
}
