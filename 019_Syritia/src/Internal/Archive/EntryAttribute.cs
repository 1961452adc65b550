namespace Syritia.Internal.Archive
{
  /// <summary>
  /// Stored as a byte. Without [Flags] these are separate codes, not combinable bits.
  /// </summary>
  internal enum EntryAttribute : byte
  {
      /// <summary>
      /// Entry is a normal file.
      /// </summary>
      Normal = 0,
      /// <summary>
      /// Entry is stored compressed.
      /// </summary>
      Compressed = 1,
      /// <summary>
      /// Entry is a folder.
      /// </summary>
      Directory = 2
  }
}
