/*
 * Turns a metadata stream into an IMetadata object. EditorBrowsable hides it from IntelliSense.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ComponentModel;
using Syritia.Online.Services;

namespace Syritia.Online
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IMetadataAccessService
  {
    IMetadata GetMetadata(Stream metadata);
  }
}
