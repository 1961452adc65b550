/*
 * Lists file operation error codes as plain consecutive short values, not flags, starting with
 * NoError = 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Online.Services
{
  [SuppressMessage("Common Practices and Code Improvements", "CPC001",
        Justification = "LANDALIA requested that no flags are used.")]
  public enum FileError : short
  {
    NoError = 0x00,
    DiskFull = 0x01,
    WriteProtection = 0x02,
    FileNotFound = 0x03,
    DeviceNotFound = 0x04,
    FileOpened = 0x05
  }
}
