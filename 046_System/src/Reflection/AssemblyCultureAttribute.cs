/*
 * Assembly-level attribute, not inherited, taking a culture name that its constructor does not
 * store.
 */
namespace System.Reflection {
  using System;
  [AttributeUsage (AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyCultureAttribute : Attribute {
      public AssemblyCultureAttribute(String cultureName) {
      }
  }
}
