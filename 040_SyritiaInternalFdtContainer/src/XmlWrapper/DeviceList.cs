/*
 * Holds a DTM device list: optional error and user-interface attributes plus a list of Device
 * entries. The list is read from or written to an XML document whose FDT root wraps one DeviceList
 * element. CreateInstance parses the transfer text, can validate it against a local schema file,
 * moves the reader onto the element below FDT, and hands it to the XML constructor. That
 * constructor reads the attributes and creates one Device per Device child. WriteInstanceToXml
 * produces the same FDT and DeviceList structure, and ToString reuses it to render indented text
 * for debugging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using System.Resources;
using System.Diagnostics;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implements IDeviceList interface.
    /// </summary>
    [Serializable]
    public class DeviceList : AbstractBaseDocumentElement, IDeviceList
    {
        #region Attributes
        /// <summary>
        /// Null when the errorInfo attribute is absent. The attribute is written only when this
        /// field holds a value.
        /// </summary>
        private readonly ErrorInfo? errorInfo = null;
        [LocalizedCategory("CategoryDeviceList", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameErrorInfo", "LocDescriptionErrorInfo", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ErrorInfo? ErrorInfo { get => errorInfo; }

        /// <summary>
        /// Null when the attribute is absent in XML. It is written only when it is not null or
        /// empty.
        /// </summary>
        private readonly string errorDescription;
        [LocalizedCategory("CategoryDeviceList", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameErrorDescription", "LocDescriptionErrorDescription", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ErrorDescription { get => errorDescription; }

        /// <summary>
        /// Set by the programmatic constructors and optional in XML. It is written as the enum
        /// member name only when it holds a value.
        /// </summary>
        private readonly ShowUserInterface? showUserInterface = null;
        [LocalizedCategory("CategoryDeviceList", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameShowUserInterface", "LocDescriptionShowUserInterface", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ShowUserInterface? ShowUserInterface { get => showUserInterface; }
        #endregion Attributes

        #region Elements
        // list of Device elements
        private readonly IList<IDevice> devices;
        /// <summary>
        /// Returns the live list, so devices added by callers are written by WriteInstanceToXml.
        /// That method casts every entry to Device.
        /// </summary>
        [LocalizedCategory("CategoryDeviceList", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameDevices", "LocDescriptionDevices", typeof(ContainerResources))]
        public IList<IDevice> Devices { get => devices; }
        #endregion Elements

        #region Constructor
        /// <summary>
        /// A device list without a node id.
        /// </summary>
        public DeviceList(ResourceManager resourceManager, ShowUserInterface showUserInterface)
            : this(resourceManager, showUserInterface, null)
        {
        }

        /// <summary>
        /// Starts with an empty device list and no error attributes.
        /// </summary>
        public DeviceList(ResourceManager resourceManager, ShowUserInterface showUserInterface, string nodeId)
            : base(resourceManager, nodeId)
        {
            this.showUserInterface = showUserInterface;
            this.devices = new List<IDevice>();
        }
        #endregion Constructor

        #region Constructor
        public DeviceList(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // A null result from GetAttributeAsEnum leaves errorInfo at its null initializer.
                // showUserInterface below is handled the same way.
                object errorInfo = Syritia.Fdt.Container.XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "errorInfo", typeof(ErrorInfo), false);
                if (errorInfo != null)
                {
                    this.errorInfo = (ErrorInfo)errorInfo;
                }

                this.errorDescription = xmlReader.GetAttribute("errorDescription");

                object showUserInterface = Syritia.Fdt.Container.XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "showUserInterface", typeof(ShowUserInterface), false);
                if (showUserInterface != null)
                {
                    this.showUserInterface = (ShowUserInterface)showUserInterface;
                }

                // Create empty lists
                this.devices = new List<IDevice>();

                // Read child elements from subtree reader.
                XmlReader subTreeReader = xmlReader.ReadSubtree();
                // The subtree reader moves xmlReader too, so the Name test sees the current node.
                // Only unprefixed Device elements are taken.
                while (subTreeReader.Read())
                {
                    // Device elements
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Device")
                    {
                        // Device's XML constructor rethrows an ArgumentNullException when
                        // fdt:systemTag is missing. The catch below logs it, so the list keeps the
                        // devices read before that one, and the rest of the subtree is not read.
                        this.devices.Add(new Device(this.resourceManager, xmlReader));
                    }
                }
                subTreeReader.Close();
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }
        #endregion Constructor

        #region Clone support
        public DeviceList(DeviceList deviceList)
            : base(deviceList)
        {
            // The nullable fields are copied only when they hold a value; otherwise they keep
            // their null initializers.
            if (deviceList.ErrorInfo.HasValue)
            {
                this.errorInfo = new ErrorInfo?(deviceList.ErrorInfo.Value);
            }
            this.errorDescription = AbstractBaseElement.GetClonedString(deviceList.ErrorDescription);
            if (deviceList.ShowUserInterface.HasValue)
            {
                this.showUserInterface = new ShowUserInterface?(deviceList.ShowUserInterface.Value);
            }
            // Creates a new list over the same Device objects. Adding or removing devices on the
            // clone does not affect the source, but the entries themselves are shared.
            this.devices = new List<IDevice>(deviceList.Devices);
        }

        //
        // ICloneable members
        //
        public override object Clone()
        {
            return new DeviceList(this);
        }
        #endregion Clone support

        #region ToString
        // For debugging purposes
        public override string ToString()
        {
            StringBuilder sourceContent = new StringBuilder();
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.Encoding = System.Text.Encoding.UTF8;
                // Uses tab indentation and puts each attribute on its own line. With a
                // StringBuilder target the Encoding setting is not applied, and the declaration
                // reports utf-16, which is removed below.
                settings.NewLineOnAttributes = true;

                XmlWriter writer = XmlWriter.Create(sourceContent, settings);
                // Exceptions other than ArgumentNullException leave ToString uncaught, for example
                // an InvalidCastException from a device that is not a Device.
                WriteInstanceToXml(writer);
                writer.Flush();
                writer.Close();

                // Remove redundant encoding information
                sourceContent.Replace(" encoding=\"utf-16\"", "");

                // Replace start tag of synthetically contructed XML-DTDL file
                string newFirstElement = AbstractBaseDocumentElement.CreateFirstElementWithSchemaText("FDT", "x-schema:DTMDeviceListSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
                // Any literal "<FDT>" text is replaced by the start tag that
                // CreateFirstElementWithSchemaText builds with both schema namespaces.
                sourceContent.Replace("<FDT>", newFirstElement);
            }
            catch (ArgumentNullException ex)
            {
                // On ArgumentNullException the method returns whatever was written so far.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }
            return sourceContent.ToString();
        }
        #endregion ToString

        #region Serialization
        // IXmlSerialization methods
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
        {
            // Writes an FDT element in the default namespace x-schema:DTMDeviceListSchema.xml,
            // which also declares the fdt prefix. Inside it goes a DeviceList element with its
            // attributes and one Device per entry. DeviceList is written without a namespace
            // argument, so it takes the default namespace declared on FDT.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // write first element
            xmlWriter.WriteStartElement("", "FDT", "x-schema:DTMDeviceListSchema.xml");

            // write second namespace
            xmlWriter.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");

            // write root element
            xmlWriter.WriteStartElement("DeviceList");

            // Write base attributes
            base.WriteBaseAttributes(xmlWriter, false);

            // Write DeviceList attributes
            if (this.errorInfo.HasValue)
            {
                // The nullable's ToString gives the enum member name.
                xmlWriter.WriteAttributeString("errorInfo", this.errorInfo.ToString());
            }
            if (!string.IsNullOrEmpty(this.errorDescription))
            {
                xmlWriter.WriteAttributeString("errorDescription", this.errorDescription);
            }
            if (this.showUserInterface.HasValue)
            {
                xmlWriter.WriteAttributeString("showUserInterface", this.showUserInterface.ToString());
            }

            // write Devices element
            foreach (IDevice device in this.devices)
            {
                ((Device)device).WriteInstanceToXml(xmlWriter);
            }

            // write end of XML-DTDL document
            xmlWriter.WriteEndElement();
            // The two end calls close DeviceList first and then FDT.
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a DeviceList from the XML transfer file content.
        /// </summary>
        /// <param name="dtmDeviceListXmlContent">Content of transfer XML file.</param>
        /// <param name="xmlSchemaDirectoryPath">Directory of XML schema files.</param>
        /// <param name="validate">True if validation of XML file content is to be perfomed.</param>
        /// <returns>IDeviceList instance if successful.</returns>
        public static DeviceList CreateInstance(string dtmDeviceListXmlContent, string xmlSchemaDirectoryPath, bool validate)
        {
            // Stays null when the content is empty, when no FDT element is found, or after a
            // logged ArgumentNullException.
            DeviceList deviceList = null;
            try
            {
                StringBuilder dtmDeviceListSchemaPath = new StringBuilder();
                // Gets a schema only when the local file exists; the validate argument decides
                // whether the reader validates against it.
                XmlSchemaSet schemaSet = new XmlSchemaSet();

                if (string.IsNullOrEmpty(dtmDeviceListXmlContent))
                {
                    // This exception is caught by the catch block below, so empty or null content
                    // makes the method return null instead of throwing.
                    throw new ArgumentNullException("dtmDeviceListXmlContent");
                }

                // Create local schema path if possible
                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
                {
                    dtmDeviceListSchemaPath.Append(xmlSchemaDirectoryPath);
                    dtmDeviceListSchemaPath.Append("\\");
                    // Substring(9) removes the nine characters of "x-schema:". For example,
                    // directory "C:\s" gives "C:\s\DTMDeviceListSchema.xml".
                    dtmDeviceListSchemaPath.Append("x-schema:DTMDeviceListSchema.xml".Substring(9));

                    if (System.IO.File.Exists(dtmDeviceListSchemaPath.ToString()))
                    {
                        // The schema is registered under the x-schema namespace used by the FDT
                        // root.
                        schemaSet.Add("x-schema:DTMDeviceListSchema.xml", dtmDeviceListSchemaPath.ToString());
                    }
                }

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.Schemas = schemaSet;
                if (validate)
                {
                    // With validation on, schema errors raise XmlSchemaValidationException while
                    // reading. The catch below does not handle it, so it reaches the caller.
                    settings.ValidationType = ValidationType.Schema;
                }

                XmlReader reader = XmlReader.Create(new StringReader(dtmDeviceListXmlContent), settings);
                // Finds FDT even when it is the root element, because ReadToDescendant on an
                // unread reader checks the first element itself.
                if (reader.ReadToDescendant("FDT"))
                {
                    // Read steps from FDT to its next node. Whitespace is ignored, so this is the
                    // first child element, which is passed on as the DeviceList element.
                    reader.Read();
                    // A null ResourceManager is passed.
                    deviceList = new DeviceList(null, reader);
                }
                reader.Close();
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }
            return deviceList;
        }

        public static DeviceList CreateInstance(string dtmDeviceListXmlContent, string xmlSchemaDirectoryPath)
        {
            // Validation is turned off.
            return CreateInstance(dtmDeviceListXmlContent, xmlSchemaDirectoryPath, false);
        }

        public static DeviceList CreateInstance(string dtmDeviceListXmlContent)
        {
            // No schema directory is given, so no schema is loaded and validation is off.
            return CreateInstance(dtmDeviceListXmlContent, null, false);
        }
        #endregion Serialization
    }
}
