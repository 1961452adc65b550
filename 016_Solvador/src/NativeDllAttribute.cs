/*
 * Assembly attribute taking a path string that its constructor does not store.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
  public sealed class NativeDllAttribute : Attribute {
    public NativeDllAttribute(string path) { }
  }
}
