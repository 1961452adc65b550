/*
 * Gives an assembly type whose lookups always return null, finding neither an executing assembly
 * nor any type by name.
 */
namespace System.Reflection {
  using System;

  internal class Assembly {

    internal static Assembly GetExecutingAssembly() {
      return null;
    }
	internal Type GetType(String typeName, bool throwOnError) 
	{
		return null;
	}
  }
}
