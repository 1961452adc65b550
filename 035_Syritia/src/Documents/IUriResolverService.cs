using System;
using System.IO;

namespace Syritia.Documents
{
    /// <summary>
    /// Uri resolver service.
    /// </summary>
    public interface IUriResolverService
    {
        /// <summary>
        /// Get read access to data pointed by uri.
        /// </summary>
        /// <param name="uri">Location of data.</param>
        /// <returns>Stream with read access.</returns>
        Stream GetReadStream(Uri uri);

        /// <summary>
        /// Get write access to data pointed by uri.
        /// </summary>
        /// <param name="uri">Location of data.</param>
        /// <returns>Stream with write access.</returns>
        Stream GetWriteStream(Uri uri);

        /// <summary>
        /// Check if locations of the uri are writable.
        /// </summary>
        /// <param name="uri">Location.</param>
        /// <returns><c>true</c> if writable, <c>false</c> otherwise.</returns>
        bool IsWritable(Uri uri);

        /// <summary>
        /// Request write access to the data.
        /// </summary>
        /// <param name="uri">Location of data.</param>
        /// <returns><c>true</c> if write access is allowed, <c>false</c> otherwise.</returns>
        bool RequestWriteAccess(Uri uri);
    }
}
