/*
 * Assembly attribute, at most one per assembly, taking a file name that is not stored.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
  public sealed class NativeDllFileNameAttribute : Attribute {
    public NativeDllFileNameAttribute(string name) { }
  }
}
