using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syritia.Components;
using Syritia.Components.Design;

namespace Syritia.Documents
{
    /// <summary>
    /// Resolves URIs and creates streams from the URis.
    /// </summary>
    [SyritiaComponentService(typeof(IUriResolverService))]
    public class UriResolver : SyritiaComponent, IUriResolverService, IUriProtocolResolver
    {
        private Dictionary<string, IUriProtocolResolver> _protocolResolvers;

        /// <summary>
        /// Initializes this Uri resolver service.
        /// </summary>
        public override void Initialize()
        {
            // Resolvers are read only after startup completes, since they are themselves
            // components that may not exist earlier; calls before that fail on the unset
            // dictionary.
            this.ComponentFramework.StartupCompleted += new EventHandler(this.ComponentFramework_StartupCompleted);
        }

        /// <summary>
        /// Gets a stream to a resolved URI to read from that stream.
        /// </summary>
        /// <param name="uri">The URI to resolve.</param>
        /// <returns>Stream that allows to read from the URI.</returns>
        public Stream GetReadStream(Uri uri)
        {
            assertUri(uri);
            // The scheme picks the registered resolver; this class can itself be registered for
            // "file" through its IUriProtocolResolver members.
            return getResolver(uri.Scheme).GetReadStream(uri);
        }

        /// <summary>
        /// Gets a stream to a resolved URI to write to that stream.
        /// </summary>
        /// <param name="uri">The URI to resolve.</param>
        /// <returns>Stream that allows to write to the URI.</returns>
        public Stream GetWriteStream(Uri uri)
        {
            assertUri(uri);
            return getResolver(uri.Scheme).GetWriteStream(uri);
        }

        /// <summary>
        /// Checks whether the URI's content is writable.
        /// </summary>
        /// <param name="uri">The URI that shall be checked.</param>
        /// <returns>True if writing to the URI is possible, false otherwise.</returns>
        public bool IsWritable(Uri uri)
        {
            assertUri(uri);
            return getResolver(uri.Scheme).IsWritable(uri);
        }

        /// <summary>
        /// The uri resolver request for write access for the stream.
        /// </summary>
        /// <param name="uri">
        /// The uri associated with requested object
        /// </param>
        /// <returns>
        /// Bool value depending on whether write access was gained.
        /// </returns>
        public bool RequestWriteAccess(Uri uri)
        {
            assertUri(uri);
            return getResolver(uri.Scheme).RequestWriteAccess(uri);
        }
        #region IUriProtocolResolver Members

        /// <summary>
        /// Creates a read-only stream to a Uri.
        /// </summary>
        /// <param name="uri">URI that shall be resolved.</param>
        /// <returns>Stream to the resolved URI or null if !IUriResolver.CanResolve(uri).</returns>
        Stream IUriProtocolResolver.GetReadStream(Uri uri)
        {
            assertFileUri(uri);
            // FileMode.Open throws when the file does not exist.
            return new FileStream(uri.LocalPath, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Creates a write-only stream to a Uri.
        /// </summary>
        /// <param name="uri">URI that shall be resolved.</param>
        /// <returns>Stream to the resolved URI or null if !IUriResolver.CanResolve(uri).</returns>
        Stream IUriProtocolResolver.GetWriteStream(Uri uri)
        {
            assertFileUri(uri);
            // FileMode.Create truncates an existing file or creates a new one.
            return new FileStream(uri.LocalPath, FileMode.Create, FileAccess.Write);
        }

        /// <summary>
        /// Checks whether the URI's content is writable.
        /// </summary>
        /// <param name="uri">The URI that shall be checked.</param>
        /// <returns>True if writing to the URI is possible, false otherwise.</returns>
        bool IUriProtocolResolver.IsWritable(Uri uri)
        {
            assertFileUri(uri);
            if (!File.Exists(uri.LocalPath) && !Directory.Exists(uri.LocalPath))
                return true;
            return ((File.GetAttributes(uri.LocalPath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Tries to get write access so that IUrIResolver.IsWritable returns true.
        /// </summary>
        /// <param name="uri">URI that shall be writable.</param>
        /// <returns>True if access is now ok, false if an error occured.</returns>
        bool IUriProtocolResolver.RequestWriteAccess(Uri uri)
        {
            assertFileUri(uri);
            // remove read only attribute
            if (IsWritable(uri))
                return true;
            try
            {
                // remove 001 bit
                File.SetAttributes(uri.LocalPath, File.GetAttributes(uri.LocalPath) & ~FileAttributes.ReadOnly);
            }
            catch (UnauthorizedAccessException)
            {
                // do nothing 
            }

            return IsWritable(uri);
        }
        #endregion

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            this.loadProtocolResolver();
        }


        /// <summary>
        /// Load Resolver to Protocol dictionary
        /// </summary>
        private void loadProtocolResolver()
        {
            // init local list
            this._protocolResolvers = new Dictionary<string, IUriProtocolResolver>();

            UriProtocolResolverConfiguration[] factoryConfiguration = this.ConfigurationService.ReadConfiguration("Syritia.Documents.UriProtocolResolver") as UriProtocolResolverConfiguration[];
            if (factoryConfiguration != null)
            {
                // An entry whose component is missing or is not a protocol resolver is skipped
                // silently.
                foreach (UriProtocolResolverConfiguration config in factoryConfiguration)
                {
                    IUriProtocolResolver resolver = this.ComponentFramework.GetComponent(config.ComponentName) as IUriProtocolResolver;
                    if (resolver != null)
                    {
                        // One entry may list several schemes separated by whitespace, e.g. "file
                        // ftp".
                        foreach (string protocolTag in config.Protocol.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Unlike document providers, a duplicate scheme stops loading with an
                            // exception, leaving later entries unregistered.
                            if (this._protocolResolvers.ContainsKey(protocolTag))
                                throw new InvalidOperationException(
                                  string.Format(CultureInfo.InvariantCulture,
                                  "Protocol of type '{0}' has already been registered.\nCheck configuration.", protocolTag));
                            else
                                this._protocolResolvers.Add(protocolTag, resolver);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the protocol resolver
        /// </summary>
        /// <param name="scheme">String for resolver</param>
        /// <returns>The correspodning Protocol Resolver from dictionary</returns>
        private IUriProtocolResolver getResolver(string scheme)
        {
            // The lookup is case-sensitive; Uri.Scheme is lower case, so configured schemes must
            // be lower case to match.
            if (this._protocolResolvers.ContainsKey(scheme))
                return this._protocolResolvers[scheme];
            else
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No resolver is registered for protocol type '{0}'.", scheme));
        }

        /// <summary>
        /// Asserts that the uri is valid and absolute.
        /// </summary>
        /// <param name="uri">Uri that shall be checked.</param>
        private static void assertUri(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException("uri");
            if (!uri.IsAbsoluteUri) throw new ArgumentException("URI must not be relative. No scheme is accessible.");
            if (!Uri.CheckSchemeName(uri.Scheme))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "URI scheme '{0}' is not conform to international standards.", uri.Scheme));
        }


        /// <summary>
        /// Checks that the uri is a file uri.
        /// </summary>
        /// <param name="uri">Uri that shall be checked.</param>
        private static void assertFileUri(Uri uri)
        {
            // Reached only through the IUriProtocolResolver members, after assertUri has rejected
            // a null uri.
            if (!uri.IsFile) throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "URI '{0}' is not a file URI.", uri.Scheme));
        }
    }
}
