using System;

namespace Syritia.Core
{
    /// <summary>
    /// Interface implemented by the URI resolution service.
    /// Provides access to other Syritia services, creates instances of IUriProtocolResolver implementation,
    /// and delegates all file resource requests to those protocol components.
    /// </summary>
    public interface IUriResolverService
    {
        /// <summary>
        /// Takes a Uri object, parses out the protocol section, looks up the component that will handle the
        /// hierarchical resource, and then passes that Uri to the handler's GetReadStream method.
        /// </summary>
        /// <param name="uri">
        /// System.Uri object.  May contain a standard or Syritia custom protocol at the start of the URI.  If none
        /// is provided, the resolver defaults to handling it as a local file resource.
        /// </param>
        /// <returns>System.IO.Stream object ready to read from.</returns>
        System.IO.Stream GetReadStream(Uri uri);

        /// <summary>
        /// Takes a Uri object, parses out the protocol section, looks up the component that will handle the
        /// hierarchical resource, and then passes that Uri to the handler's GetWriteStream method.
        /// </summary>
        /// <param name="uri">
        /// System.Uri object.  May contain a standard or Syritia custom protocol at the start of the URI.  If none
        /// is provided, the resolver defaults to handling it as a local file resource.
        /// </param>
        /// <returns>System.IO.Stream object ready to write to.</returns>
        System.IO.Stream GetWriteStream(Uri uri);

        /// <summary>
        /// Takes a Uri object, parses out the protocol section, looks up the component that will handle the
        /// hierarchical resource, and then passes that Uri to the handler's IsWritable method.
        /// </summary>
        /// <param name="uri">
        /// System.Uri object.  May contain a standard or Syritia custom protocol at the start of the URI.  If none
        /// is provided, the resolver defaults to handling it as a local file resource.
        /// </param>
        bool IsWritable(Uri uri);

        /// <summary>
        /// Takes a Uri object, parses out the protocol section, looks up the component that will handle the
        /// hierarchical resource, and then passes that Uri to the handler's RequestWriteAccess method.
        /// </summary>
        /// <param name="uri">
        /// System.Uri object.  May contain a standard or Syritia custom protocol at the start of the URI.  If none
        /// is provided, the resolver defaults to handling it as a local file resource.
        /// </param>
        bool RequestWriteAccess(Uri uri);
    }
}
