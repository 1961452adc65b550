/*
 * Assembly-level attribute carrying one free-text build label. The parameterless form stores an
 * empty label rather than null.
 */
using System;

namespace Syritia.Solvador.Common
{
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class AssemblyBuildVersionAttribute : Attribute
  {
    private string buildLabel;

    public string BuildLabel
    {
      get
      {
        return buildLabel;
      }
    }

    public AssemblyBuildVersionAttribute()
    {
      buildLabel = string.Empty;
    }

    public AssemblyBuildVersionAttribute(string buildLabel)
    {
      this.buildLabel = buildLabel;
    }
  }
}
