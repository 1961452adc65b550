using System;
using Enum = System.Enum;

namespace Syritia.Internal.ObjectStore.PatternMatching
{
  /// <summary>
  /// Possible trigger types for triggered patterns
  /// </summary>
  [Serializable]
  public enum ActionTrigger : int { None=0, Added, Removed, Changed }
}
