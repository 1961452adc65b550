/*
 * Builds the package and feature tree from BootstrapperApplicationData.xml. After MEF imports
 * Logger, OnImportsSatisfied reads the root's child elements once. It creates a package item for
 * each WixPackageProperties element and attaches the WixPackageFeatureInfo elements whose Package
 * attribute matches, nested by their Parent attribute. Items keep their XElement and read
 * attributes on demand. A missing or unreadable file yields no packages.
 */
using BootstrapperApplication.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperPackageModel))]
    public sealed class BootstrapperDataModel : IBootstrapperPackageModel, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Internal so that BootstrapperApplicationData can open the same file.
        /// </summary>
        internal const string BootstrapperApplicationDataFileName = @"BootstrapperApplicationData.xml";

        private const string PackagePropertiesElementName = @"WixPackageProperties";
        private const string PackageFeatureInfoElementName = @"WixPackageFeatureInfo";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        [Import]
        public IBootstrapperLogger Logger { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<IBootstrapperPackageModelItem> packages = new List<IBootstrapperPackageModelItem>();

        public BootstrapperDataModel(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        public void OnImportsSatisfied()
        {
            FillPackages();
        }

        public IReadOnlyCollection<IBootstrapperPackageModelItem> Packages => packages;

        private void FillPackages()
        {
            // ToArray runs the element query once, so both filters below work on the same
            // materialized array.
            var elements = ReadElements().ToArray();

            // Matching uses LocalName, so any XML namespace on the elements is ignored.
            var packagesElements = elements.Where(temp => temp.Name.LocalName == PackagePropertiesElementName).ToArray();
            var featureInfoElements = elements.Where(temp => temp.Name.LocalName == PackageFeatureInfoElementName).ToArray();

            foreach (var packageElement in packagesElements)
            {
                BootstrapperPackageModelItem package = new BootstrapperPackageModelItem(packageElement);
                packages.Add(package);
                // Every feature element needs a Package attribute, because Attribute returns null
                // when it is absent and .Value would throw. The empty parent id passed next
                // selects the top-level features.
                var packageFeatureInfoElements = featureInfoElements.Where(temp => temp.Attribute(@"Package").Value == package.Id).ToArray();
                package.AddFeatures(BuildFeature(packageFeatureInfoElements, String.Empty));
            }
        }

        /// <summary>
        /// Returns the children of the root element, or an empty sequence when the file is absent
        /// or fails to load; load errors are logged rather than thrown.
        /// </summary>
        private IEnumerable<XElement> ReadElements()
        {
            string filePath = Path.Combine(bootstrapperApplication.GetBootstrapperApplicationDirectory(), BootstrapperApplicationDataFileName);

            if (File.Exists(filePath))
            {
                try
                {
                    Logger.LogInformation("Read configuration file '{0}'.", filePath);
                    // XDocument.Load runs eagerly inside the try, so parse errors are caught here;
                    // only the walk over the loaded tree is deferred.
                    return XDocument.Load(filePath).Elements().Elements();
                }
                catch (Exception e)
                {
                    Logger.LogError("Failed to read configuration file '{0}': {1}.", filePath, e);
                }
            }

            return Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// Returns the features whose Parent equals parentId, treating a missing Parent as the
        /// empty string (top level), and fills each one's children by calling itself with that
        /// feature's Id. Example: A with no Parent, B with Parent A and C with Parent B give A
        /// containing B containing C. Each call scans the whole array, so the work grows with the
        /// square of the feature count.
        /// </summary>
        private static IReadOnlyCollection<IBootstrapperFeatureModelItem> BuildFeature(XElement[] featureInfoElements, string parentId)
        {
            List<IBootstrapperFeatureModelItem> result = new List<IBootstrapperFeatureModelItem>();
            foreach (var featureInfoElement in featureInfoElements)
            {
                var parentName = featureInfoElement.Attribute(@"Parent")?.Value ?? String.Empty;
                if (parentName == parentId)
                {
                    BootstrapperFeatureModelItem feature = new BootstrapperFeatureModelItem(featureInfoElement);
                    result.Add(feature);
                    feature.AddFeatures(BuildFeature(featureInfoElements, feature.Id));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads Id and DisplayName from the Package and DisplayName attributes on each access;
        /// they are null when the attribute is missing.
        /// </summary>
        private sealed class BootstrapperPackageModelItem : IBootstrapperPackageModelItem
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly XElement element;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly List<IBootstrapperFeatureModelItem> features = new List<IBootstrapperFeatureModelItem>();

            public BootstrapperPackageModelItem(XElement element)
            {
                this.element = element;
            }

            public string Id => element.Attribute(@"Package")?.Value;

            public string DisplayName => element.Attribute(@"DisplayName")?.Value;

            public IReadOnlyCollection<IBootstrapperFeatureModelItem> Features => features;

            /// <summary>
            /// FillPackages calls this once per package with its top-level features, each of which
            /// already carries its own subtree.
            /// </summary>
            public void AddFeatures(IEnumerable<IBootstrapperFeatureModelItem> childFeatures)
            {
                features.AddRange(childFeatures);
            }
        }

        /// <summary>
        /// Reads Id and Title from the Feature and Title attributes; child features are attached by
        /// BuildFeature.
        /// </summary>
        private sealed class BootstrapperFeatureModelItem : IBootstrapperFeatureModelItem
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly XElement element;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly List<IBootstrapperFeatureModelItem> features = new List<IBootstrapperFeatureModelItem>();

            public BootstrapperFeatureModelItem(XElement element)
            {
                this.element = element;
            }

            public string Id => element.Attribute(@"Feature")?.Value;

            public string Title => element.Attribute(@"Title")?.Value;

            public IReadOnlyCollection<IBootstrapperFeatureModelItem> Features => features;

            public void AddFeatures(IEnumerable<IBootstrapperFeatureModelItem> childFeatures)
            {
                features.AddRange(childFeatures);
            }
        }
    }
}
