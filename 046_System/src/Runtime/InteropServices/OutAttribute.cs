/*
 * Parameter-level marker attribute carrying no data.
 */
namespace System.Runtime.InteropServices {
  using System;

  [AttributeUsage(AttributeTargets.Parameter,Inherited=false)]
  public sealed class OutAttribute : Attribute
  {
    public OutAttribute() { }
  }
}
