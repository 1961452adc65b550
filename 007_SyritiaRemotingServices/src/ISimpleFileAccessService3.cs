/*
 * Provides handle-based remote file access: OpenRead or OpenWrite yields a handle that Read, Write
 * and Close then use, alongside removing a file and listing a folder by name.
 */
using Syritia.Internal.Remoting;
using Syritia.Online.Services;

namespace Syritia.Remoting.Services
{
	public interface ISimpleFileAccessService3
	{
		FileError OpenRead([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, out int handle);

		FileError OpenWrite([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName, out int handle);

		FileError Read(int handle, int length, out byte[] data);

		FileError Write(int handle, byte[] data);

		/// <summary>
		/// Unlike the other handle calls, Close reports no FileError.
		/// </summary>
		void Close(int handle);

		FileError Remove([SyritiaMarshalAs(SyritiaMarshalType.String)] string fileName);

		string[] List([SyritiaMarshalAs(SyritiaMarshalType.String)] string folder);
	}
}
