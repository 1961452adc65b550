/*
 * Parameter-level marker attribute carrying no data.
 */
namespace System.Runtime.InteropServices {
  using System;

  [AttributeUsage(AttributeTargets.Parameter,Inherited=false)]
  public sealed class InAttribute : Attribute
  {
    public InAttribute() { }
  }
}
