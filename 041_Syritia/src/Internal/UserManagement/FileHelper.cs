using System;
using System.IO;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Threading;
using System.Globalization;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// Helper class that copies files from network to local.
	/// </summary>
	public sealed class FileHelper
	{
		private FileHelper()
		{
			// no instances needed
		}

		/// <summary>
		/// Get a stream from <see cref="File"/> where <see cref="localFile"/> is the local cache.
		/// </summary>
		/// <param name="file">The network file name.</param>
		/// <param name="localFile">The local file name.</param>
		/// <param name="write">Open the file for write.</param>
		/// <returns>A <see cref="Stream"/> object opened either on the local file or on the network file.</returns>
		public static Stream GetStream(string file, string localFile, bool write)
		{
			// Paths starting with two slashes or backslashes are remote and go through the local
			// cache; all others are opened directly.
			if ( IsLocalFile(file) )
			{
				if ( write )
				{
					// FileMode.Create truncates an existing file.
					return new FileStream(file, FileMode.Create, FileAccess.Write);
				}
				else
				{
					// OpenOrCreate leaves an empty file behind when none exists, so reading a
					// missing local file yields an empty stream instead of throwing.
					return new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read);
				}
			}
			else
			{
				return CopyToLocalFile(file, localFile, write);
			}
		}

		/// <summary>
		/// Copies the (remote) source to the <see cref="localFile"/> if the source is available and returns a stream object to the 
		/// copy in <see cref="localFile"/>.
		/// </summary>
		/// <param name="file">The file whose source should be copied.</param>
		/// <param name="localFile">The file local to which the source to be copied.</param>
		/// <param name="writable"><lang cref="true"/> if local file should be opened for write.</param>
		/// <returns>A stream to the copy.</returns>
		public static Stream CopyToLocalFile(string file, string localFile, bool writable)
		{
			try
			{
				bool sourceAvailable = true;
				try
				{
					// Opening for read is the availability probe; any failure, access denied
					// included, falls back to the cached copy.
					FileStream fso = new FileStream(file, FileMode.Open, FileAccess.Read);
					fso.Close();
				}
				catch ( Exception )
				{
					sourceAvailable = false;
				}

				if ( sourceAvailable )
				{
					// kopieren mit CopyFile
					if ( File.Exists(localFile) )
					{
						// File.Copy without overwrite throws when the target exists.
						File.Delete(localFile);
					}
					File.Copy(file, localFile);

					if ( writable )
					{
						// FileMode.Create truncates the copy just made, so the caller must write
						// the full content.
						return new FileStream(localFile, FileMode.Create, FileAccess.Write, FileShare.Read);
					}
					else
					{
						return new FileStream(localFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					}
				}
				else
				{
					if ( File.Exists(localFile) )
					{
						if ( writable )
						{
							return new FileStream(localFile, FileMode.Create, FileAccess.Write, FileShare.Read);
						}
						else
						{
							return new FileStream(localFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
						}
					}
					else
					{
						throw new FileNotFoundException("No authentication data available!", localFile);
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Ensures Stream is available until timeout runs out.
		/// </summary>
		public static Stream GetNetworkStream(string nwFile, long msTillTimeout)
		{
			// Retries every 200 ms until the budget is spent; 1000 ms allows about five attempts,
			// and zero or less throws before any attempt. The exception is
			// System.ServiceProcess.TimeoutException, not System.TimeoutException.
			DateTime startgetStreaming = DateTime.Now;
			Stream nwStream = null;
			while ( nwStream == null )
			{
				if ( (DateTime.Now.Subtract(startgetStreaming)).TotalMilliseconds < msTillTimeout )
				{
					try
					{
						nwStream = new FileStream(nwFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
					}
					catch
					{
						System.Threading.Thread.Sleep(200);
					}
				}
				else
				{
					throw new System.ServiceProcess.TimeoutException("Writing network file failed: Timeout!");
				}
			}
			return nwStream;
		}

		/// <summary>
		/// Checks if the file given by the name is local or remote.
		/// </summary>
		/// <param name="fileName">The name of the file.</param>
		/// <returns><lang cref="true"/> if file is local.</returns>
		public static bool IsLocalFile(string fileName)
		{
			// Mapped drive letters count as local; only UNC-style prefixes make a path remote.
			if ( fileName == null )
			{
				throw new ArgumentNullException("fileName");
			}
			return !(fileName.StartsWith("\\\\", StringComparison.Ordinal) || fileName.StartsWith("//", StringComparison.Ordinal));
		}

		/// <summary>
		/// For a remote file this returns true or throws, never false; for a local file it returns
		/// false when missing.
		/// </summary>
		public static bool IsDataAvailable(string file, string localFile)
		{
			if ( file == null )
			{
				throw new ArgumentNullException("file", "file is null");
			}
			if ( IsLocalFile(file) )
			{
				return File.Exists(file);
			}
			if ( File.Exists(file) || (localFile != null && File.Exists(localFile)) )
			{
				return true;
			}
			throw new FileNotFoundException(string.Format(CultureInfo.CurrentUICulture, "No data available! File '{0}' or '{1}'", file, localFile));
		}

		/// <summary>
		/// Relative paths resolve against the application startup folder, but an empty path gives
		/// the current directory, which may differ.
		/// </summary>
		public static string GetRootedPath(string path)
		{
			if ( (path == null) || (path.Length == 0) )
			{
				return Environment.CurrentDirectory;
			}
			if ( !Path.IsPathRooted(path) )
			{
				path = Path.GetFullPath(Path.Combine(Application.StartupPath, path));
			}
			return path;
		}
	}
}
