/*
 * Reads device identification data from a device type information XML text and matches
 * identifications against each other. DeviceIdentifications.CreateInstance finds an XSL
 * transformation file, turns the raw XML into a readable form, and builds a DeviceIdentifications
 * from its root element. That constructor creates one DeviceIdentification per prefixed
 * DeviceIdentification child, and each of those reads its own attribute and passes its child
 * elements to ProcessElement. Match and AutoMatch compare two identifications element by element
 * through MatchElement, with this instance supplying the expected value or the regular
 * expressions. Neither class can be written back to XML: WriteInstanceToXml throws in both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Runtime;
using System.Text;
using System.IO;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Resources;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    #region DeviceIdentification
    [Serializable]
    public class DeviceIdentification : BaseIdentification, IDeviceIdentification
    {
        #region Attributes
        // OPTIONAL idDTMSupportLevel attribute

        private System.Nullable<IdDtmSupportLevel> idDtmSupportLevel = null;
        /// <summary>
        /// Null when the ident:idDTMSupportLevel attribute is absent. The value is only set from
        /// XML or copied by the clone constructor; there is no setter.
        /// </summary>
        [LocalizedCategory("CategoryBaseIdentification", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameIdDtmSupportLevel", "LocDescriptionIdDtmSupportLevel", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Nullable<IdDtmSupportLevel> IdDtmSupportLevel
        {
            get { return this.idDtmSupportLevel; }
        }

        #endregion Attributes

        #region Constructor
        /// <summary>
        /// The reader must be positioned on the DeviceIdentification element. xmlnsPrefix is the
        /// bare prefix without a colon, and it is handed on unchanged to ProcessElement for every
        /// child element.
        /// </summary>
        public DeviceIdentification(ResourceManager resourceManager, XmlReader xmlReader, string xmlnsPrefix)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Attributes
                object idDTMSupportLevel = Syritia.Fdt.Container.XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "ident:idDTMSupportLevel", typeof(IdDtmSupportLevel), false);
                // When GetAttributeAsEnum returns null, idDtmSupportLevel keeps its null
                // initializer.
                if (idDTMSupportLevel != null)
                {
                    this.idDtmSupportLevel = (IdDtmSupportLevel)idDTMSupportLevel;
                }

                // Read child elements from subtree reader.
                XmlReader subTreeReader = xmlReader.ReadSubtree();
                // The subtree reader moves the underlying xmlReader too, so xmlReader.NodeType and
                // the reader passed to ProcessElement both refer to the subtree's current node.
                // The loop ends after the DeviceIdentification end tag.
                while (subTreeReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        ProcessElement(xmlReader, xmlnsPrefix);
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // The exception is logged and swallowed, so the object is still returned with
                // whatever was read before it.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }
        #endregion Constructor

        #region Clone support
        public DeviceIdentification(DeviceIdentification deviceIdentification)
            : base(deviceIdentification)
        {
            // A nullable enum is a value type, so the clone holds its own copy of the support
            // level.
            this.idDtmSupportLevel = deviceIdentification.IdDtmSupportLevel;
        }
        #endregion Clone support

        #region DeviceIdentification public methods

        /// <summary>
        /// Masterfunction to match a device, by using the regularities given in TypeIdentification.
        /// </summary>
        /// <param name="matchIdentification"></param>
        /// <returns></returns>
        public bool Match(IBaseIdentification matchIdentification)
        {
            // Check idManufacturer
            if (!DeviceIdentification.MatchElement(this.IdManufacturer, matchIdentification.IdManufacturer))
            {
                // Returns on the first mismatch. IdManufacturer is checked before IdTypeID, with
                // this instance's elements as the patterns and matchIdentification's elements as
                // the input. Both must match to return true.
                return false;
            }

            // Check idTypeId
            if (!DeviceIdentification.MatchElement(this.IdTypeID, matchIdentification.IdTypeID))
            {
                return false;
            }
            // Reached only when both IdManufacturer and IdTypeID matched.
            return true;
        }

        /// <summary>
        /// Masterfunction to match a device, by using the regularities given in TypeIdentification.
        /// </summary>
        /// <param name="matchIdentification"></param>
        /// <returns></returns>
        public bool AutoMatch(IBaseIdentification matchIdentification)
        {
            // Check idBusProtocolVersion
            if (!DeviceIdentification.MatchElement(this.IdBusProtocolVersion, matchIdentification.IdBusProtocolVersion))
            {
                // Works like Match, but compares IdBusProtocolVersion instead of IdManufacturer.
                // IdTypeID must match in both methods.
                return false;
            }

            // Check idTypeId
            if (!DeviceIdentification.MatchElement(this.IdTypeID, matchIdentification.IdTypeID))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Match these two identification elements. 
        /// </summary>
        /// <param name="regExprElement">i.e. DTM Identification element</param>
        /// <param name="matchElement">i.e. Device Identification element</param>
        /// <returns></returns>
        private static bool MatchElement(IIdElement regExprElement, IIdElement matchElement)
        {
            // Starts as true, so a non-empty RegExprList whose entries all have empty Match and
            // NoMatch strings counts as a match.
            bool result = true;
            try
            {
                // Without regular expressions the two Value strings must be exactly equal, using
                // an ordinal, case-sensitive comparison. For example, "0x1A" and "0x1a" do not
                // match.
                if ((regExprElement.RegExprList == null) || (regExprElement.RegExprList.Count == 0))
                {
                    if (regExprElement.Value.Equals(matchElement.Value))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    // Every RegExpr in the list must pass, so the list acts as an AND, and the
                    // first failing entry ends the loop. IsMatch finds the pattern anywhere in the
                    // value unless the pattern is anchored: Match "12" accepts "0123", while Match
                    // "^12$" accepts only "12".
                    foreach (IRegExpr regExpr in regExprElement.RegExprList)
                    {
                        // Match Id attribute of RegExpr element with input String
                        if (!string.IsNullOrEmpty(regExpr.Match) && !new Regex(regExpr.Match).IsMatch(matchElement.Value))
                        {
                            result = false;
                            break;
                        }

                        // NoMatch INVERTS output of above match
                        if (!string.IsNullOrEmpty(regExpr.NoMatch) && new Regex(regExpr.NoMatch).IsMatch(matchElement.Value))
                        {
                            // NoMatch rejects values it finds. For example, Match "^01" together
                            // with NoMatch "FF$" accepts "0123" but rejects "01FF".
                            result = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Ignore invalid expressions
                result = false;
            }

            // Any exception in the checks above is caught and turned into false. Examples are a
            // pattern the Regex constructor rejects, or a null Value on either side.
            return result;
        }
        #endregion DeviceIdentification public methods

        #region ICloneable Members

        /// <summary>
        /// Uses the copy constructor, which copies IdDtmSupportLevel itself and passes the rest to
        /// the base copy constructor.
        /// </summary>
        public override object Clone()
        {
            return new DeviceIdentification(this);
        }
        #endregion ICloneable Members

        #region Serialization
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Every call throws, so an identification tree containing this element cannot be
            // serialized.
            throw new NotImplementedException("DeviceIdentifications can not be written to XML.");
        }
        #endregion Serialization
    }
    #endregion DeviceIdentification

    #region DeviceIdentifications
    /// <summary>
    /// Implements IDeviceIdentifications interface.
    /// </summary>
    [Serializable]
    public class DeviceIdentifications : AbstractBaseElement, IDeviceIdentifications
    {
        #region Elements
        /// <summary>
        /// Filled only by the XML constructor, or copied by the clone constructor. The property
        /// returns this same list, so callers can change its contents in place.
        /// </summary>
        private readonly IList<IDeviceIdentification> deviceIdentificationList;

        [LocalizedCategory("CategoryDeviceIdentifications", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameDeviceIdentificationList", "LocDescriptionDeviceIdentificationList", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList<IDeviceIdentification> DeviceIdentificationList
        {
            get
            {
                // Each read of the property writes a verbose debug trace entry.
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "Property.deviceIdentificationList.Get", TraceEventType.Verbose);
                return this.deviceIdentificationList;
            }
        }
        #endregion Elements

        #region Attributes
        /// <summary>
        /// Either empty or the prefix followed by a colon, such as "ident:" for prefix "ident", so
        /// it can be put directly in front of an element name.
        /// </summary>
        private string namespacePrefix;
        #endregion Attributes

        #region Constructor
        /// <summary>
        /// Create a DeviceIdentifications instance from an XmlReader. The XmlReader must be positioned on the DeviceIdentifications element.
        /// </summary>
        /// <param name="resourceManager">ResourceManager instance</param>
        /// <param name="xmlReader">XmlReader instance.</param>
        /// <param name="xmlnsPrefix">XML namespace prefix to be displayed before element tags.</param>
        public DeviceIdentifications(ResourceManager resourceManager, XmlReader xmlReader, string xmlnsPrefix)
            : base(resourceManager, xmlReader)
        {
            try
            {
                if (string.IsNullOrEmpty(xmlnsPrefix))
                {
                    this.namespacePrefix = "";
                }
                else
                {
                    this.namespacePrefix = xmlnsPrefix + ":";
                }
                // Read child elements from subtree reader.
                this.deviceIdentificationList = new List<IDeviceIdentification>();
                // Only elements whose qualified name is exactly namespacePrefix plus
                // "DeviceIdentification" become list entries. With prefix "ident",
                // "ident:DeviceIdentification" is taken and an unprefixed DeviceIdentification is
                // not.
                XmlReader subTreeReader = xmlReader.ReadSubtree();
                while (subTreeReader.Read())
                {
                    // DeviceIdentification
                    if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name.CompareTo(this.namespacePrefix + "DeviceIdentification") == 0))
                    {
                        // The DeviceIdentification constructor reads its own subtree and leaves
                        // xmlReader on that element's end tag before this loop continues.
                        this.deviceIdentificationList.Add(new DeviceIdentification(this.resourceManager, xmlReader, xmlnsPrefix));
                    }
                }
                subTreeReader.Close();
            }
            catch (ArgumentNullException ex)
            {
                // After a logged ArgumentNullException, the list keeps the entries read so far,
                // and the object is still returned.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }
        #endregion Constructor

        #region Clone support
        /// <summary>
        /// Create a DeviceIdentifications instance from another DeviceIdentifications instance.
        /// </summary>
        /// <param name="deviceIdentifications">Instance to be cloned.</param>
        public DeviceIdentifications(DeviceIdentifications deviceIdentifications)
            : base(deviceIdentifications)
        {
            // The new list holds the same DeviceIdentification objects as the source. Adding or
            // removing entries on the clone leaves the source list unchanged, but the entries
            // themselves are shared.
            this.deviceIdentificationList = new List<IDeviceIdentification>(deviceIdentifications.DeviceIdentificationList);
        }
        #endregion Constructor

        #region ICloneable members

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>The clone of this object.</returns>
        public override object Clone()
        {
            return new DeviceIdentifications(this);
        }
        #endregion ICloneable members

        #region Serialization
        /// <summary>
        /// Since DeviceIdentifications results from transforming a special XML file into a readable file there will
        /// never be a need to write a readable file.
        /// </summary>
        /// <param name="xmlWriter"></param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            throw new NotImplementedException("DeviceIdentifications can not be written to XML.");
        }

        /// <summary>
        /// Create or return a fixed instance of DeviceIdentifications holding the contents of device type information file.
        /// Optionally validate file content.
        /// </summary>
        /// <param name="dtmDeviceTypeResponseXmlContent"></param>
        /// <param name="xmlSchemaDirectoryPath"></param>
        /// <param name="validate"></param>
        /// <returns></returns>
        public static IDeviceIdentifications CreateInstance(string dtmDeviceTypeResponseXmlContent, string xmlSchemaDirectoryPath, bool validate)
        {
            // Stays null when the input is empty, when no transformation file is found, or when
            // the reader cannot find the transformed root element.
            IDeviceIdentifications result = null;

            if (!String.IsNullOrEmpty(dtmDeviceTypeResponseXmlContent))
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                StringBuilder transformedDeviceTypeInfo = new StringBuilder();

                XmlReader reader = XmlReader.Create(new StringReader(dtmDeviceTypeResponseXmlContent));
                // Move read position to outer element
                reader.MoveToContent();
                // Find transformation file for DTM-type-ident-xml-file.
                string xmlns = reader.GetAttribute("xmlns");

                if (String.IsNullOrEmpty(xmlns))
                {
                    // When the root has no default namespace, the value of its xmlns:DevId
                    // namespace declaration is used instead. Both lookups act on the root element,
                    // because MoveToContent has positioned the reader there.
                    xmlns = reader.GetAttribute("DevId", "http://www.w3.org/2000/xmlns/");
                }

                string fileName = "";
                DirectoryInfo d = new DirectoryInfo(xmlSchemaDirectoryPath);
                // Any file in the directory whose full path contains "IdentTransformation.xsl"
                // qualifies. If several match, the last one listed by GetFiles wins.
                foreach (FileInfo f in d.GetFiles())
                {
                    if (f.FullName.Contains("IdentTransformation.xsl"))
                    {
                        fileName = f.FullName;
                    }
                }
                // Fallback: cut the directory at its last backslash to get the parent, and take
                // the file name from the namespace text with "DeviceTypeIdentSchema.xml" replaced
                // by "IdentTransformation.xsl". For example, directory "C:\x\y" and namespace
                // "DeviceTypeIdentSchema.xml" give "C:\x\IdentTransformation.xsl". A path without
                // a backslash makes Substring throw, and a null namespace makes Replace throw.
                if (!File.Exists(fileName))
                {
                    int cutOff = xmlSchemaDirectoryPath.LastIndexOf("\\");
                    xmlSchemaDirectoryPath = xmlSchemaDirectoryPath.Substring(0,cutOff);
                    fileName = Path.Combine(xmlSchemaDirectoryPath, xmlns.Replace("DeviceTypeIdentSchema.xml", "IdentTransformation.xsl"));

                    if (!File.Exists(fileName))
                    {
                        // No transformation file exists in either place, so the method returns
                        // null instead of throwing.
                        return null;
                    }
                }
                // Transform DTM-type-ident-xml-file into readable format.
                XslCompiledTransform transform = new XslCompiledTransform();
                // Exceptions from Load and Transform, such as an invalid style sheet, are not
                // caught here and reach the caller.
                transform.Load(fileName);
                // The transformed text goes into transformedDeviceTypeInfo, using the style
                // sheet's own output settings.
                XmlWriter writer = XmlWriter.Create(transformedDeviceTypeInfo, transform.OutputSettings);
                transform.Transform(reader, writer);

                // Create reader for DTM-type-ident-xml-file in readable format.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.Schemas = schemaSet;
                // This reader works on the transformed text, not the original, and skips
                // whitespace, comments and processing instructions.
                XmlReader deviceTypeInfoReader = XmlReader.Create(new StringReader(transformedDeviceTypeInfo.ToString()), settings);

                DeviceIdentifications deviceIdentifications;
                XmlDocument doc = new XmlDocument();
                // The transformed text is parsed a second time into an XmlDocument only to learn
                // the root element's qualified name and prefix.
                doc.LoadXml(transformedDeviceTypeInfo.ToString());
                // On a reader that has not been read yet, ReadToDescendant reads the first element
                // and accepts it if the name matches, so this call finds the root itself.
                if (deviceTypeInfoReader.ReadToDescendant(doc.DocumentElement.Name))
                {
                    // Stays on the found element, so the constructor's subtree covers all its
                    // children.
                    deviceTypeInfoReader.MoveToContent();
                    // A null ResourceManager is passed. The root's prefix becomes the namespace
                    // prefix the constructor expects on DeviceIdentification elements.
                    deviceIdentifications = new DeviceIdentifications(null, deviceTypeInfoReader, doc.DocumentElement.Prefix);
                    
                    result = deviceIdentifications;
                }
                deviceTypeInfoReader.Close();
            }
            return result;
        }
        #endregion Serialization
    }
    #endregion DeviceIdentifications
}
