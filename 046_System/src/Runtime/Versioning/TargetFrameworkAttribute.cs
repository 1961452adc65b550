/*
 * Assembly-level attribute, allowed once, whose constructor drops the framework name; only the
 * settable display name is kept and returned.
 */
namespace System.Runtime.Versioning {
  using System;

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
  public sealed class TargetFrameworkAttribute : Attribute
  {
    private string displayName;
    public TargetFrameworkAttribute(string frameworkName) { }
    public string FrameworkDisplayName {
      get { return displayName; }
      set { displayName = value; }
    }
  }
}
