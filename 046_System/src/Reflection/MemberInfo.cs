/*
 * Abstract base for reflected members, requiring a name and a custom-attribute lookup.
 */
namespace System.Reflection {
  using System;

  public abstract class MemberInfo {

    public abstract String Name {
      get;
    }

    public abstract Object[] GetCustomAttributes (bool inherit);
  }
}
