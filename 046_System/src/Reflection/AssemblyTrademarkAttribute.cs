/*
 * Assembly-level attribute, not inherited, taking a trademark string that its constructor does not
 * store.
 */
namespace System.Reflection {
  using System;
  [AttributeUsage (AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyTrademarkAttribute : Attribute {
      public AssemblyTrademarkAttribute(String trademark) {
      }
  }
}
