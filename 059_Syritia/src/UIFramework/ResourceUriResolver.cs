/*
 * Resolves "adepack" URIs to read-only streams of WPF application resources. Once startup has
 * completed, it loads a table from configuration that maps whole URIs to other resource URIs.
 * GetReadStream looks up the URI in that table first and otherwise rewrites the adepack prefix
 * into a pack application URI. The write members report that writing is not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Syritia.Components;
using Syritia.Documents;

namespace Syritia.UIFramework
{
    /// <remarks>
    /// Example: The binding shama should contain the resolver to the resources file and the actual location of 
    /// the resources file.
    /// e.g. &lt;BindingShema Uri="adepack:///Syritia.Tools.Capability;component/Resources/FE3ScreenShapeMandatoryData.xaml"
    ///                   ComponentName="Syritia.Tools.Capability" /&gt;
    /// </remarks>
    public class ResourceUriResolver : SyritiaComponent, IUriProtocolResolver
    {
        #region Fields

        /// <summary>
        /// Maps an absolute adepack URI string to the URI to load instead; it is filled when
        /// startup completes and is empty until then.
        /// </summary>
        private Dictionary<string, string> resourceMapping = new Dictionary<string, string>();
        #endregion Fields

        #region IUriProtocolResolver Members

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Checked in constructor of System.Uri.")]
        public System.IO.Stream GetReadStream(System.Uri uri)
        {
            if (uri == null)
            {
                throw new System.ArgumentNullException("uri");
            }

            // System.Uri reports the scheme in lower case, so a URI written with an upper-case
            // "ADEPACK" scheme passes this check as well.
            if (!uri.Scheme.Equals("adepack"))
            {
                throw new System.ArgumentException("Wrong protocol.");
            }

            string mappedUri;
            // The lookup uses the full AbsoluteUri text, so a configured key must match exactly
            // the form in which System.Uri writes the URI.
            if (resourceMapping.TryGetValue(uri.AbsoluteUri, out mappedUri))
            {
                return Application.GetResourceStream(new System.Uri(mappedUri)).Stream;
            }
            else
            {
                System.Uri resourceUri = new System.Uri(uri.AbsoluteUri.Replace("adepack:///", "pack://application:,,,/"));
                return Application.GetResourceStream(resourceUri).Stream;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
        }

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // The "as" cast yields null when the section is missing or holds another type, and
            // then nothing is mapped.
            ResourceUriResolverConfiguration[] conf = ConfigurationService.ReadConfiguration("Syritia.UIFramework.ResourceUriResolver")
                as ResourceUriResolverConfiguration[];

            if (conf != null)
            {
                foreach (ResourceUriResolverConfiguration c in conf)
                {
                    // Assigning through the indexer lets a later entry with the same key overwrite
                    // an earlier one instead of throwing.
                    resourceMapping[c.Key] = c.Uri;
                }
            }
        }

        /// <summary>
        /// Implements <see cref="IUriProtocolResolver.GetWriteStream"/>.
        /// </summary>
        /// <returns><b>null</b> because only read access is supported.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Checked in constructor of System.Uri.")]
        public System.IO.Stream GetWriteStream(System.Uri uri)
        {
            // Writing is not supported, so no stream is ever returned, whatever the URI.
            return null;
        }

        /// <summary>
        /// Implements <see cref="IUriProtocolResolver.IsWritable"/>.
        /// </summary>
        /// <returns>Always <b>false</b>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Checked in constructor of System.Uri.")]
        public bool IsWritable(System.Uri uri)
        {
            return false;
        }

        /// <summary>
        /// Implements <see cref="IUriProtocolResolver.RequestWriteAccess"/>.
        /// </summary>
        /// <returns>Always <b>false</b>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Checked in constructor of System.Uri.")]
        public bool RequestWriteAccess(System.Uri uri)
        {
            return false;
        }

        #endregion IUriProtocolResolver Members
    }
}
