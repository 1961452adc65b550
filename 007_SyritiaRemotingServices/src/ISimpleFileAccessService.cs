using System.ComponentModel;

using Syritia.Internal.Remoting;
using Syritia.Online.Services;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides simple file transfer of AP executable files.
	/// </summary>
	/// <remarks>
	/// Obsolete, it is recommended to use the <see cref="ISimpleFileAccessService2"/> interface instead.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ISimpleFileAccessService
	{
		/// <summary>
		/// Begins the downloading of the specified file.
		/// </summary>
		/// <param name="beginTransaction">Specifies whether a transaction is begun.</param>
		/// <param name="fileName">The file name.</param>
		/// <param name="length">Length of the file.</param>
		/// <param name="data">The first chunk of data.</param>
		/// <param name="downloadHandle">The download handle.</param>
		/// <returns>A <see cref="FileError"/> indicating the downloading result.</returns>
		FileError BeginDownload(bool beginTransaction, [SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, int length, byte[] data, out short downloadHandle);

		/// <summary>
		/// Downloads a chunk of data.
		/// </summary>
		/// <param name="downloadHandle">The download handle.</param>
		/// <param name="data">The chunk of data.</param>
		void Download(short downloadHandle, byte[] data);

		/// <summary>
		/// Ends the downloading of the specified file.
		/// </summary>
		/// <param name="endTransaction">Specifies whether a transaction is ended.</param>
		/// <param name="downloadHandle">The download handle.</param>
		/// <returns>A <see cref="FileError"/> indicating the downloading result.</returns>
		FileError EndDownload(bool endTransaction, short downloadHandle);

		/// <summary>
		/// Uploads the specified file entirely.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="data">The file content.</param>
		void FullUpload([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, out byte[] data);
	}
}
