/*
 * Assembly attribute carrying a set of LibraryModes flags, which its constructor accepts but does
 * not store.
 */
using System;

namespace Solvador {

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
  [Managed]
  public sealed class NativeDllFlagsAttribute : Attribute {

    [Flags]
    public enum LibraryModes : int {
      Default = 0,
      DomainAffinityShared = 0,
      DomainAffinityExplicit = 1 << 0,
      /// <summary>
      /// The value 3 covers bit 0 as well, so it includes DomainAffinityExplicit.
      /// </summary>
      DownloadChangeSupport = 0x3,
      FileAffinityBootImage = 1 << 2
    }

    public NativeDllFlagsAttribute(LibraryModes modes) { }

  }
}
