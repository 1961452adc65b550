using System;
using System.IO;

using Syritia.Components;

namespace Syritia.Core
{
    /// <summary>
    /// Implemented by all UriProtocolResolver components that are defined in the SYRITIA configuration file.
    /// </summary>
    public interface IUriProtocolResolver
    {
        /// <summary>
        /// Takes a Uri object, parses out the hierarchical resource, and then processes that resource according
        /// to the resolver's processing rules and returns a readable stream
        /// </summary>
        /// <param name="uri">
        /// System.Uri object stripped of the protocol section and forward slashes that is passed from the parent
        /// UriResolutionService class.
        /// </param>
        /// <returns>System.IO.Stream object that is ready to read the resource defined within the URI.</returns>
        Stream GetReadStream(Uri uri);

        /// <summary>
        /// Takes a Uri object, parses out the hierarchical resource, and then processes that resource according
        /// to the resolver's processing rules and returns a writable stream
        /// </summary>
        /// <param name="uri">
        /// System.Uri object stripped of the protocol section and forward slashes that is passed from the parent
        /// UriResolutionService class.
        /// </param>
        /// <returns>System.IO.Stream object that is ready to write to the resource defined within the URI.</returns>
        Stream GetWriteStream(Uri uri);

        /// <summary>
        /// Takes a Uri object, parses out the hierarchical resource, and then processes that resource according
        /// to the resolver's processing rules and returns the boolean indicating if the resource is writable.
        /// </summary>
        /// <param name="uri">
        /// System.Uri object stripped of the protocol section and forward slashes that is passed from the parent
        /// UriResolutionService class.
        /// </param>
        bool IsWritable(Uri uri);

        /// <summary>
        /// Takes a Uri object, parses out the hierarchical resource, and then processes that resource according
        /// to the resolver's processing rules if the resource is write protected, asks for credentals.
        /// </summary>
        /// <param name="uri">
        /// System.Uri object stripped of the protocol section and forward slashes that is passed from the parent
        /// UriResolutionService class.
        /// </param>
        bool RequestWriteAccess(Uri uri);
    }
}
