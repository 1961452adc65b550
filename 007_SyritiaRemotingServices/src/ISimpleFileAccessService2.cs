using Syritia.Internal.Remoting;
using Syritia.Online.Services;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides simple file access of AP executable files.
	/// </summary>
	[UseOldStylePadding]
	public interface ISimpleFileAccessService2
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
		/// <remarks>
		/// If the service returns <see cref="FileError.BufferTooLow"/>
		/// then the service client should switch to the segmented upload.
		/// </remarks>
		FileError FullUpload([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, out byte[] data);

		/// <summary>
		/// Deletes the specified file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>A <see cref="FileError"/> indicating the deletion result.</returns>
		FileError Delete([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName);

		/// <summary>
		/// Gets the modification time of the specified file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>A UTC based time as file time.</returns>
		/// <remarks>
		/// If <paramref name="fileName"/> does not exist or is inaccessible then it returns zero.
		/// </remarks>
		long GetFileTime([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName);

		/// <summary>
		/// Starts a segmented upload of the specified file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="data">The file content.</param>
		/// <param name="fileLength">The file length.</param>
		/// <param name="finished"><c>true</c> if the upload is finished; otherwise, more data must be fetched via SegmentedUploadContinue.</param>
		/// <returns>A <see cref="FileError"/> indicating the uploading result.</returns>
		/// <remarks>
		/// If this method returns a non-success value the caller should not call SegmentedUploadContinue.
		/// </remarks>
		FileError SegmentedUploadStart([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, out byte[] data, out int fileLength, out bool finished);

		/// <summary>
		/// Continues/finalizes a segmented upload.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="data">The file content.</param>
		/// <param name="finished"><c>true</c> if the upload is finished; otherwise, more data must be fetched via SegmentedUploadContinue.</param>
		/// <returns>A <see cref="FileError"/> indicating the uploading result.</returns>
		/// <remarks>
		/// If this method returns a non-success value the caller should not call SegmentedUploadContinue.
		/// </remarks>
		FileError SegmentedUploadContinue([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, out byte[] data, out bool finished);
	}
}
