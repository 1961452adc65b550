/*
 * Marker attribute with no state, used only on fields.
 */
using System;

namespace Solvador
{
  [Skip]
  [AttributeUsage(AttributeTargets.Field)]
  public class OPCAttribute : Attribute
  {
  }
}
