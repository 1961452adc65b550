using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a module instance in the Profinet parameter set.
    /// </summary>
    [Serializable]
    public class ProfinetModule : AbstractBaseElement, IProfinetModule
    {
        private ushort                       slotNumber;
        private uint                         moduleIdentNumber;
        private ushort                       moduleProperties;
        private string                       name;
        private string                       descriptor;
        private IProfinetSubModuleList       subModuleList;

        /// <summary>
        /// Gets the slotNumber. Non-optional attribute.
        /// This attribute is of data type unsigned short.
        /// </summary>
        public ushort SlotNumber
        {
            get
            {
                return this.slotNumber;
            }
        }
		
        /// <summary>
        /// Gets the moduleIdentNumber. Non-optional attribute.
        /// This attribute is of data type unsigned int.
        /// </summary>
        public uint ModuleIdentNumber
        {
            get
            {
                return this.moduleIdentNumber;
            }
        }
		
        /// <summary>
        /// Gets the moduleProperties. The module properties specify the position of the module
        /// in the PROFINET configuration. Non-optional attribute.
        /// This attribute is of data type unsigned short.
        /// </summary>
        public ushort ModuleProperties
        {
            get
            {
                return this.moduleProperties;
            }
        }
		
        /// <summary>
        /// Gets the Name. Non-optional attribute.
        /// This attribute is of type <see cref="System.String"/>.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the descriptor. Optional attribute.
        /// This attribute is of type <see cref="System.String"/>.
        /// </summary>
        public string Descriptor
        {
            get
            {
                return this.descriptor;
            }
        }

        /// <summary>
        /// This element specify the SubmoduleList element.
        /// </summary>
        public IProfinetSubModuleList SubModuleList
        {
            get
            {
                return this.subModuleList;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetModule"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetModule (ResourceManager resourceManager, XmlReader xmlReader)
            : base (resourceManager, xmlReader)
        {
            // Any missing required attribute or child element is thrown as ArgumentNullException
            // and caught below, so parsing stops at the first gap and the instance stays partly
            // filled instead of failing the caller.
            try
            {
                // An absent attribute gives null and an empty one gives an empty string; both
                // count as missing here.
                string tempString = xmlReader.GetAttribute("slotNumber");
                if (string.IsNullOrEmpty(tempString))
                    throw new ArgumentNullException("slotNumber");
                // XmlConvert throws FormatException or OverflowException for text outside
                // 0..65535, and the catch below does not handle those, so they reach the caller.
                this.slotNumber = XmlConvert.ToUInt16(tempString);
                
                tempString = xmlReader.GetAttribute("moduleIdentNumber");
                if (string.IsNullOrEmpty(tempString))
                    throw new ArgumentNullException("moduleIdentNumber");
                this.moduleIdentNumber = XmlConvert.ToUInt32(tempString);
                
                tempString = xmlReader.GetAttribute("moduleProperties");
                if (string.IsNullOrEmpty(tempString))
                    throw new ArgumentNullException("moduleProperties");
                this.moduleProperties = XmlConvert.ToUInt16(tempString);
                
                // The prefixed name is matched as written, so the source must use the "fdt" prefix
                // and not some other prefix bound to the same namespace.
                this.name = xmlReader.GetAttribute("fdt:name");
                if (string.IsNullOrEmpty(this.name))
                    throw new ArgumentNullException("fdt:name");
                
                this.descriptor = xmlReader.GetAttribute("fdt:descriptor");
                // ReadSubtree limits the loop to this element and its descendants, and closing it
                // leaves the outer reader on this element's end tag.
                XmlReader xmlSubtree = xmlReader.ReadSubtree();
                while (xmlSubtree.Read())
                {
                    // The node type and name are read from the outer reader, which moves in step
                    // with the subtree reader.
                    if (xmlReader.NodeType == XmlNodeType.Element == true)
                    {
                        if (xmlReader.Name == "pnio:SubModuleList")
                        {                           
                            // If more than one SubModuleList occurs, the last one replaces any
                            // earlier one.
                            this.subModuleList = new ProfinetSubModuleList(this.resourceManager, xmlReader);
                        }
                    }
                }
                xmlSubtree.Close();
                // This runs only after the whole subtree has been scanned, because the list may
                // follow other child elements.
                if (this.subModuleList == null)
                    throw new ArgumentNullException("pnio:subModuleList");
            }
            catch (ArgumentNullException ane)
            {
                // Errors are only logged, so the constructor still returns an object with default
                // values in the fields that were not reached.
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
        }
		
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetModule"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="profinetModule">The instance to copy.</param>
        public ProfinetModule (ProfinetModule profinetModule)
            : base (profinetModule)
        {
            this.slotNumber = profinetModule.SlotNumber;
            this.moduleIdentNumber = profinetModule.ModuleIdentNumber;
            this.moduleProperties = profinetModule.ModuleProperties;
            this.name = profinetModule.Name;
            this.descriptor = profinetModule.Descriptor;
            // The submodule list is shared with the source and not cloned, so changes made through
            // one instance are seen in the copy.
            this.subModuleList = profinetModule.subModuleList;
        }
        /// <summary>
        /// Creates a new <see cref="ProfinetModule"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetModule"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone ()
        {
            return new ProfinetModule(this);
        }
        /// <summary>
        /// Writes an object to its XML representation.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> to write to.</param>
        /// <exception cref="ArgumentNullException">If presented with a
        /// <c>null</c> writer object the underlying string data the
        /// exception is thrown.</exception>
        public override void WriteInstanceToXml (XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("pnio", "Module", "x-schema:#FDTProfinetIOParameterSchema.xml");
            
            // Base attributes are written before this element's own attributes, which keeps the
            // attribute order on output.
            base.WriteBaseAttributes(xmlWriter);
            
            xmlWriter.WriteAttributeString("slotNumber", XmlConvert.ToString(this.slotNumber));
            xmlWriter.WriteAttributeString("moduleIdentNumber", XmlConvert.ToString(this.moduleIdentNumber));
            xmlWriter.WriteAttributeString("moduleProperties", XmlConvert.ToString(this.moduleProperties));
            // The name is written unconditionally, but after a failed parse it can be null.
            xmlWriter.WriteAttributeString("fdt", "name", "x-schema:FDTDataTypesSchema.xml", this.name);
            // The descriptor is optional, so an empty value is dropped rather than written as an
            // empty attribute.
            if (string.IsNullOrEmpty(this.descriptor) == false)
            {
                xmlWriter.WriteAttributeString("fdt", "descriptor", "x-schema:FDTDataTypesSchema.xml", this.descriptor);
            }
            // A null list can only come from a failed parse; it is skipped so that partial data
            // can still be written.
            if (this.subModuleList != null)
            {
                this.subModuleList.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        /// <summary>
        /// A new string representation of the current instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> object representing the current instance. The
        /// string is the formatted XML representation of the current instance.
        /// </returns>
        public override string ToString ()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.NewLineOnAttributes = true;
                XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
                this.WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
                // StringBuilder output always declares utf-16 whatever Encoding says, so that
                // declaration is removed from the text.
                builder.Replace(" encoding=\"utf-16\"", "");
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    null,
                    "ArgumentNullException.ToString",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
            return builder.ToString();
        }
    }
}
