/*
 * Copies schema and style sheet files from the folders named in configuration nodes into a
 * container schema folder, keeping the sub-folder tree. CheckSchemaPaths reads each node's
 * fdt:path and optional fdt:busCategory, then calls SynchronizeSchemas. SynchronizeSchemas
 * recurses through the source tree and copies any file that is missing at the destination or was
 * written later in the source. The version readers parse a version number out of XML or XSL files
 * so that two files can be compared by it.
 */
using Syritia.Fdt.Container;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// Holds only static methods; the private constructor prevents instances.
    /// </summary>
    internal class SchemaManager
    {
        #region Infrastructure

        // create trace source for the host
        private static readonly TraceSource traceSource = new TraceSource("SchemaManager", SourceLevels.Error);

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        private SchemaManager()
        {
        }

        #region Public methods

        /// <summary>
        /// Copies the schema files of the given schema paths into the container schema directory.
        /// </summary>
        public static void CheckSchemaPaths(XmlNodeList xmlNodeList, string containerSchemaPath)
        {
            // get all SchemaPaths
            try
            {
                // Nodes without fdt:path are skipped.
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    XmlAttribute schemaPathAttribute = xmlNode.Attributes["fdt:path"];
                    XmlAttribute busCategoryAttribute = xmlNode.Attributes["fdt:busCategory"];

                    if (schemaPathAttribute != null)
                    {
                        string containerSchemaPathSet = schemaPathAttribute.Value; // e.g C:\FdtStream\Applications\FDT1.0\IXML\Model\IXML_DataType\DataTypes
                        string currentContainerSchemaPath = containerSchemaPath;   // e.g C:\FdtStream\Components
                        string busCategory = busCategoryAttribute == null ? string.Empty : busCategoryAttribute.Value;

                        if (busCategoryAttribute != null)
                        {
                            // With a bus category the files go into a sub-folder named after it,
                            // e.g. category B under Components gives Components\B.
                            currentContainerSchemaPath = Path.Combine(currentContainerSchemaPath, busCategoryAttribute.Value);                            
                        }
                        // An empty subPath makes the first level copy straight from the given
                        // source folder into the destination.
                        SynchronizeSchemas(containerSchemaPathSet, "", currentContainerSchemaPath, containerSchemaPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops processing of the remaining nodes. It is logged and not
                // rethrown, so callers can't tell that copying stopped.
                TraceWrapper.WriteMessageToLog(traceSource, null, "CheckSchemaPaths.Failed", TraceEventType.Critical);
            }
        }

        /// <summary>
        /// </summary>
        private static void SynchronizeSchemas(string sourcePath, string subPath, string destinationPath, string containerSchemaPath)
        {
            // E.g. source S, subPath A and destination D give S\A and D\A.
            string tmpSourcePath = Path.Combine(sourcePath, subPath);
            string tmpDestinationPath = Path.Combine(destinationPath, subPath);

            // check if destination directory not exists, create it
            if (!Directory.Exists(tmpDestinationPath))
            {
                // The destination folder is created even when the source folder does not exist.
                Directory.CreateDirectory(tmpDestinationPath);
            }
            if (Directory.Exists(tmpSourcePath))
            {
                // The pattern picks up extensions such as .xml and .xsl. Only files in the current
                // folder are listed here; sub-folders are handled by the recursion below.
                foreach (string sourceFilePath in Directory.GetFiles(tmpSourcePath, "*.x?l"))
                {
                    string destinationFilePath = Path.Combine(tmpDestinationPath, Path.GetFileName(sourceFilePath));

                    // write all files into the container schema directory
                    if (!File.Exists(destinationFilePath))
                    {
                        File.Copy(sourceFilePath, destinationFilePath);
                        continue;
                    }

                    DateTime sourceFileName = File.GetLastWriteTimeUtc(sourceFilePath);
                    DateTime destinationFileName = File.GetLastWriteTimeUtc(destinationFilePath);

                    // An existing file is overwritten only when the source was written later. E.g.
                    // a source at 10:05 and a destination at 10:00 copy, while equal times do not.
                    if (sourceFileName.CompareTo(destinationFileName) > 0)
                    {
                        File.Copy(sourceFilePath, destinationFilePath, true);
                    }
                }
                foreach (string subDirectory in Directory.GetDirectories(tmpSourcePath))
                {
                    string subDirectoryName = Path.GetFileName(subDirectory);
                    // The current folder becomes the new source root and the child's name the
                    // subPath, so each level of the destination mirrors the source.
                    SynchronizeSchemas(tmpSourcePath, subDirectoryName, tmpDestinationPath, containerSchemaPath);
                }
            }
        }

        /// <summary>
        /// Returns true when the first file's version is greater than the second's, e.g. 2.1
        /// against 2.0. Files without a readable version count as 0.
        /// </summary>
        private static bool IsNewerVersion(string sourceFilePath, string destinationFilePath)
        {
            double sourceVersion = 0;
            double destinationVersion = GetVersion(sourceFilePath);
            sourceVersion = GetVersion(destinationFilePath);

            return destinationVersion > sourceVersion;
        }

        private static double GetVersion(string sourceFilePath)
        {
            // The comparison ignores case, and any extension other than .xml is read as XSL.
            if (Path.GetExtension(sourceFilePath).Equals(".xml", StringComparison.InvariantCultureIgnoreCase))
                return GetXmlVersion(sourceFilePath);
            else
                return GetXslVersion(sourceFilePath);
        }

        private static double GetXmlVersion(string sourceFilePath)
        {
            XmlDocument sourceDocument = new XmlDocument();
            // No resolver is set, so external DTDs and entities are not fetched while loading.
            sourceDocument.XmlResolver = null;
            sourceDocument.Load(sourceFilePath);
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(sourceDocument.NameTable);
            namespaceManager.AddNamespace("def", "urn:schemas-microsoft-com:xml-data");
            // Looks for a def:AttributeType directly under the root element with the name
            // schemaVersion; its default attribute holds the version.
            XmlNode attributeTypeNode = sourceDocument.DocumentElement.SelectSingleNode("def:AttributeType[attribute::name=\"schemaVersion\"]", namespaceManager);
            if (attributeTypeNode != null)
            {
                XmlAttribute defaultAttribute = attributeTypeNode.Attributes["default"];
                if (defaultAttribute != null && defaultAttribute.Value != null)
                {
                    double defaultValue = 0;
                    CultureInfo provider = CultureInfo.InvariantCulture;
                    // The invariant culture makes "1.5" parse as 1.5 whatever the thread culture,
                    // and an unparseable value leaves 0.
                    double.TryParse(defaultAttribute.Value, NumberStyles.Any, provider, out defaultValue);
                    return defaultValue;
                }
            }
            return 0;
        }

        private static double GetXslVersion(string sourceFilePath)
        {
            XmlDocument sourceDocument = new XmlDocument();
            sourceDocument.XmlResolver = null;
            sourceDocument.Load(sourceFilePath);
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(sourceDocument.NameTable);
            namespaceManager.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");
            // Looks for the xsl:number inside a top-level xsl:variable named FileVersion and reads
            // its value attribute.
            XmlNode variableNode = sourceDocument.DocumentElement.SelectSingleNode("xsl:variable[attribute::name=\"FileVersion\"]/xsl:number", namespaceManager);
            if (variableNode != null)
            {
                XmlAttribute defaultAttribute = variableNode.Attributes["value"];
                if (defaultAttribute != null && defaultAttribute.Value != null)
                {
                    double defaultValue = 0;
                    CultureInfo provider = CultureInfo.InvariantCulture;
                    double.TryParse(defaultAttribute.Value, NumberStyles.Any, provider, out defaultValue);
                    return defaultValue;
                }
            }
            return 0;
        }

        #endregion
    }
}
