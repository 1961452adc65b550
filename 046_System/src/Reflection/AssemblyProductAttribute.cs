/*
 * Assembly-level attribute, not inherited, taking a product name that its constructor does not
 * store.
 */
namespace System.Reflection {
  using System;
  [AttributeUsage (AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyProductAttribute : Attribute {
      public AssemblyProductAttribute(String productName) {
      }
  }
}
