/*
 * ZIP format constants: compression method codes and the bits of the general purpose flag field.
 */
namespace Syritia.Internal.ObjectStore.Zip
{
  using System;

  internal enum CompressionMethod : short
  {
    Stored = 0,
    Deflated = 8,
  }

  [Flags]
  internal enum GeneralBitFlags : ushort
  {
    Encrypted = 0x0001,
    /// <summary>
    /// Method spans two bits, 1 and 2, so it is tested as a mask rather than as a single flag.
    /// </summary>
    Method = 0x0006,
    Descriptor = 0x0008,
    ReservedPKware4 = 0x0010,
    Patched = 0x0020,
    StrongEncryption = 0x0040,
    Unused7 = 0x0080,
    Unused8 = 0x0100,
    Unused9 = 0x0200,
    Unused10 = 0x0400,
    UnicodeText = 0x0800,
    EnhancedCompress = 0x1000,
    HeaderMasked = 0x2000,
    ReservedPkware14 = 0x4000,
    ReservedPkware15 = 0x8000
  }
}
