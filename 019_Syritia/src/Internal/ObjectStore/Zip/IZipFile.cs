/*
 * Contract for a ZIP file seen as named streams in a folder tree, with batched updates and a
 * Changed event. ZipArchive calls BeginUpdate on its first transaction and EndUpdate or
 * AbortUpdate when its outermost update ends.
 */
namespace Syritia.Internal.ObjectStore.Zip
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Syritia.Archive;

  internal interface IZipFile : IDisposable
  {
    event EventHandler Changed;
    event EventHandler<UpdatedEventArgs> Updated;

    string Name { get; }

    bool IsWritable { get; }
    bool Zip64Format { get; }

    IEnumerable<string> StreamNames { get; }

    Stream OpenStreamForRead(string streamName);

    Stream OpenStreamForWrite(string streamName);

    /// <summary>
    /// ZipArchiveFile uses this to add a new entry, and OpenOrCreateStreamForWrite for writes that
    /// may hit an existing one.
    /// </summary>
    Stream CreateStreamForWrite(string streamName);

    Stream OpenOrCreateStreamForWrite(string streamName);

    void DeleteStream(string streamName);

    void RenameStream(string oldStreamName, string newStreamName);

    bool ExistsStream(string streamName);

    IEnumerable<string> GetStreamNames(string directoryName, string searchPattern);

    IEnumerable<string> GetStreamNames(string directoryName);

    IEnumerable<string> GetDirectories(string parentDirectory, string searchPattern);

    IEnumerable<string> GetDirectories(string parentDirectory);

    string Extract(string streamName, string targetPath, bool overwrite);

    void BeginUpdate();

    void EndUpdate();

    void AbortUpdate();

    void Close();

    void SaveAs(string fileName);
  }
}
