/*
 * Assembly-level attribute, not inherited, taking a description string that its constructor does
 * not store.
 */
namespace System.Reflection {
  using System;
  [AttributeUsage (AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyDescriptionAttribute : Attribute {
      public AssemblyDescriptionAttribute(String description) {
      }
  }
}
