/*
 * Method attribute taking one int value that its constructor does not keep.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Method)]
  public class VslotAttribute : System.Attribute {
    public VslotAttribute(int vslot) { }
  }
}
