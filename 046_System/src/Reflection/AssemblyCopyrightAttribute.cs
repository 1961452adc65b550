namespace System.Reflection {
  using System;
  [AttributeUsage (AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyCopyrightAttribute : Attribute {
      public AssemblyCopyrightAttribute(String copyright) {
      }
  }
}
