/*
 * Models an Interbus channel's FDT parameters as objects that are read from XML, edited, copied
 * and written back to XML. CreateInstance validates the text against a schema when asked, finds
 * the FDT element and builds an FdtInterbusChannelParameters from it. That object builds an
 * FdtInterbusChannel from the FDTChannel child. The channel in turn reads its ProcessAddress,
 * PcpAddress and StatusInformation children, and sends every other element to the base reader.
 * Writing walks the same tree in the same nesting. ToString adds schema references to the root
 * tag. The channel's address and IEC type come from its process address first, and from its PCP
 * address only when there is no process address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;
using System.Reflection;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary />
    [Serializable]
    public class FdtChannelStatusInformation : AbstractBaseElement, IFdtChannelStatusInformation, ICloneable
    {
        /// <summary>
        /// Set from the required logic attribute when read from XML, and always written back out.
        /// </summary>
        private Logic logic;
        /// <summary>
        /// The three nullable bit fields mean "attribute absent" when null: the reader leaves them
        /// null when the attribute is missing or empty, and the writer omits them.
        /// </summary>
        private UInt32? invalidBit;
        private UInt32? simulationBit;
        private UInt32? substituteValueBit;

        /// <summary />
        public Logic Logic
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Logic.Get", TraceEventType.Verbose); return this.logic; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Logic.Set", TraceEventType.Verbose); this.logic = value; }
        }

        /// <summary />
        public UInt32? InvalidBit
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InvalidBit.Get", TraceEventType.Verbose); return this.invalidBit; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InvalidBit.Set", TraceEventType.Verbose); this.invalidBit = value; }
        }

        /// <summary />
        public UInt32? SimulationBit
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SimulationBit.Get", TraceEventType.Verbose); return this.simulationBit; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SimulationBit.Set", TraceEventType.Verbose); this.simulationBit = value; }
        }

        /// <summary />
        public UInt32? SubstituteValueBit
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteValueBit.Get", TraceEventType.Verbose); return this.substituteValueBit; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteValueBit.Set", TraceEventType.Verbose); this.substituteValueBit = value; }
        }

        /// <summary />
        public FdtChannelStatusInformation(ResourceManager resourceManager, String nodeId, Logic logic, UInt32? invalidBit, UInt32? simulationBit, UInt32? substituteValueBit)
            : base(resourceManager, nodeId)
        {
            // Values are stored as given, with no range check; a null bit value later suppresses
            // that attribute on output.
            this.logic = logic;
            this.invalidBit = invalidBit;
            this.simulationBit = simulationBit;
            this.substituteValueBit = substituteValueBit;
        }

        /// <summary />
        public FdtChannelStatusInformation(ResourceManager resourceManager, String nodeId, Logic logic)
            : this(resourceManager, nodeId, logic, null, null, null)
        {
        }

        /// <summary />
        public FdtChannelStatusInformation(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // A missing logic attribute throws inside this try and is only logged, so the object
            // is still built: logic keeps its default value and none of the three bit attributes
            // are read.
            try
            {
                Object attributeAsEnumObject;
                String attributeAsString;
                // The final false argument is handed to the helper as given; a null result means
                // no usable logic value was found and is treated as a missing attribute.
                attributeAsEnumObject = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "logic", typeof(Logic), false);
                if (attributeAsEnumObject == null)
                {
                    throw new ArgumentNullException("logic");
                }
                this.logic = (Logic)attributeAsEnumObject;
                // An empty attribute counts as absent, so invalidBit="" leaves the field null
                // rather than failing in XmlConvert.
                attributeAsString = xmlReader.GetAttribute("invalidBit");
                if (!String.IsNullOrEmpty(attributeAsString))
                {
                    // XmlConvert.ToUInt32 parses the text as an unsigned decimal, so "7" gives 7.
                    // Text such as "-1" or "abc" throws OverflowException or FormatException,
                    // which the catch below does not handle, so it escapes the constructor.
                    this.invalidBit = XmlConvert.ToUInt32(attributeAsString);
                }
                attributeAsString = xmlReader.GetAttribute("simulationBit");
                if (!String.IsNullOrEmpty(attributeAsString))
                {
                    this.simulationBit = XmlConvert.ToUInt32(attributeAsString);
                }
                attributeAsString = xmlReader.GetAttribute("substituteValueBit");
                if (!String.IsNullOrEmpty(attributeAsString))
                {
                    this.substituteValueBit = XmlConvert.ToUInt32(attributeAsString);
                }
            }
            catch (ArgumentNullException ex)
            {
                // Only the ArgumentNullException from a missing logic attribute ends up here; the
                // message is logged at Error level and construction carries on.
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary />
        public FdtChannelStatusInformation(FdtChannelStatusInformation fdtChannelStatusInformation)
            : base(fdtChannelStatusInformation)
        {
            // Logic is an enum and the bit fields are nullable value types, so the copy shares no
            // state with the source.
            this.logic = fdtChannelStatusInformation.Logic;
            this.invalidBit = fdtChannelStatusInformation.InvalidBit;
            this.simulationBit = fdtChannelStatusInformation.SimulationBit;
            this.substituteValueBit = fdtChannelStatusInformation.SubstituteValueBit;
        }

        /// <summary />
        public override Object Clone()
        {
            // Clone goes through the copy constructor, so copying follows the rules set there.
            return new FdtChannelStatusInformation(this);
        }
        
        /// <summary />
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // A null writer is logged and then rejected before anything is written, so no
            // half-open element can be left behind.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("StatusInformation");
            }
            
            // The element name is StatusInformation, in the document's default namespace like
            // its sibling address elements, matching the name the reader looks for.
            xmlWriter.WriteStartElement("StatusInformation");
            this.WriteBaseAttributes(xmlWriter);
            // The enum is written by name, which is the form the constructor's enum lookup reads
            // back.
            xmlWriter.WriteAttributeString("logic", this.logic.ToString());
            if (this.invalidBit != null)
            {
                // Nullable ToString writes the decimal value, for example 7 becomes
                // invalidBit="7", which XmlConvert.ToUInt32 parses back when the element is read
                // again.
                xmlWriter.WriteAttributeString("invalidBit", this.invalidBit.ToString());
            }
            if (this.simulationBit != null)
            {
                xmlWriter.WriteAttributeString("simulationBit", this.simulationBit.ToString());
            }
            if (this.substituteValueBit != null)
            {
                xmlWriter.WriteAttributeString("substituteValueBit", this.substituteValueBit.ToString());
            }
            xmlWriter.WriteEndElement();
        }
    }


    /// <summary />
    [Serializable]
    public class FdtInterbusChannel : FdtChannelData, IFdtInterbusChannel
    {
        /// <summary>
        /// Each of the three child objects is optional. A null one is skipped when writing and
        /// copying. The two addresses also decide Address and the IEC type conversion.
        /// </summary>
        private IProcessAddress processAddress;
        private IPcpAddress pcpAddress;
        private IFdtChannelStatusInformation statusInformation;

        /// <summary />
        public IProcessAddress ProcessAddress
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProcessAddress.Get", TraceEventType.Verbose); return this.processAddress; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProcessAddress.Set", TraceEventType.Verbose); this.processAddress = value; }
        }

        /// <summary />
        public IPcpAddress PcpAddress
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PcpAddress.Get", TraceEventType.Verbose); return this.pcpAddress; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.PcpAddress.Set", TraceEventType.Verbose); this.pcpAddress = value; }
        }

        /// <summary />
        public IFdtChannelStatusInformation StatusInformation
        {
            get { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusInformation.Get", TraceEventType.Verbose); return this.statusInformation; }
            set { TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusInformation.Set", TraceEventType.Verbose); this.statusInformation = value; }
        }

        /// <summary>
        /// Virtual property of FdtChannelData; returns the interbus address location of a Fieldbus IO signal channel item within the process image;
        /// </summary>
        /// <example>
        /// If a Fieldbus signal resides at location for example 16.xxxx, where xxxx is the offset within the data block,
        /// the virtual property will return a value of 16. 
        /// </example>
        public override SignalAddress Address
        {
            get 
            { 
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InterbusAddress.Get", TraceEventType.Verbose);
                // When both addresses are set, the process address wins and the PCP address is not
                // looked at.
                if (this.processAddress != null)
                {
                    return new SignalAddress(this.processAddress.BitPosition);
                }
                else if (this.pcpAddress != null)
                {
                    // The PCP bit position is nullable. Without it no address is produced, even
                    // though a PCP address exists.
                    if (this.pcpAddress.BitPosition != null)
                    {
                        // The nullable position is cast to Int64 for SignalAddress. A PCP position
                        // of 32, for example, yields SignalAddress(32).
                        return new SignalAddress((Int64)this.pcpAddress.BitPosition);
                    }
                }
                return null; // Default address, i.e. without final location in slave device at process initialization.	
            }
        }

        /// <summary>
        /// Override of the abstract property Name
        /// </summary>
        [Obfuscation(Exclude = true)]
        public override String Name { get { return this.Parent.FdtChannelType.VersionInformation.Name; } }

        /// <summary />
        public FdtInterbusChannel(ResourceManager resourceManager,
                                   String nodeId,
                                   IProcessChannelProxy processChannelProxy,
                                   String tag,
                                   String id,
                                   Boolean protectedByChannelAssignment,
                                   Syritia.Fdt.Container.DataType dataType,
                                   Syritia.Fdt.Container.SignalType signalType,
                                   String descriptor,
                                   String frameApplicationTag,
                                   ApplicationID? applicationID,
                                   IList<ISemanticInformation> sematicInformations,
                                   IBitEnumeratorEntries bitEnumeratorEntries,
                                   IEnumeratorEntries enumeratorEntries, 
                                   IUnit unit, 
                                   IProcessAddress processAddress, 
                                   IPcpAddress pcpAddress, 
                                   IFdtChannelStatusInformation statusInformation, 
                                   IAlarms alarms, 
                                   IRanges ranges, 
                                   ISubstituteValue substituteValue, 
                                   IDeadBand deadBand)
            : base(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, dataType, signalType, descriptor, frameApplicationTag, applicationID, sematicInformations, bitEnumeratorEntries, enumeratorEntries, unit, alarms, ranges, substituteValue, deadBand)
        {
            // The three objects are stored by reference, not cloned, so later changes the caller
            // makes to them show up in this channel.
            this.processAddress = processAddress;
            this.pcpAddress = pcpAddress;
            this.statusInformation = statusInformation;

            // Runs only after the address fields are set, because the IEC conversion reads the bit
            // length from them.
            this.SetIecTypeAndUsedBandwith();
        }

        /// <summary />
        public FdtInterbusChannel(ResourceManager resourceManager,
                                  String nodeId,
                                  IProcessChannelProxy processChannelProxy,
                                  String tag,
                                  String id,
                                  Boolean protectedByChannelAssignment,
                                  Syritia.Fdt.Container.DataType dataType,
                                  Syritia.Fdt.Container.SignalType signalType)
            : this(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, dataType, signalType, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary />
        public FdtInterbusChannel(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            try
            {
                XmlReader childXmlReader;
                // The subtree reader walks this FDTChannel element and its descendants and moves
                // the same underlying position, so the checks below read xmlReader at the node the
                // loop has reached.
                childXmlReader = xmlReader.ReadSubtree();
                while (childXmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Known child elements become typed objects; each gets the shared reader
                        // positioned on its element. A repeated element replaces the earlier one.
                        switch (xmlReader.Name)
                        {
                            case "ProcessAddress":
                                this.processAddress = new ProcessAddress(this.resourceManager, xmlReader);
                                break;
                            case "PcpAddress":
                                this.pcpAddress = new PcpAddress(this.resourceManager, xmlReader);
                                break;
                            case "StatusInformation":
                                this.statusInformation = new FdtChannelStatusInformation(this.resourceManager, xmlReader);
                                break;
                            default:
                                // Every other element is given to the base class, which reads the
                                // common channel data such as ranges, alarms and units.
                                base.ReadBaseElements(xmlReader);
                                break;
                        }
                    }
                }
                // Closing the subtree reader leaves the outer reader at the end of this element,
                // so the parameters reader can carry on after it.
                childXmlReader.Close();
                // Done only after the whole subtree is read, since either address may appear
                // anywhere among the children.
                this.SetIecTypeAndUsedBandwith();
            }
            catch (ArgumentNullException ex)
            {
                // If a nested constructor throws ArgumentNullException, the rest of the subtree is
                // not read and the IEC conversion above is skipped. The error is logged without a
                // resource manager.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary />
        public FdtInterbusChannel(FdtInterbusChannel fdtInterbusChannel)
            : base(fdtInterbusChannel)
        {
            // Unlike the main constructor, copying clones each child object, so the copy and the
            // source can be edited apart from each other.
            if (fdtInterbusChannel.ProcessAddress != null)
            {
                // The "as" cast gives null when a clone is not a ProcessAddress, so the copy would
                // then carry no process address.
                this.processAddress = fdtInterbusChannel.ProcessAddress.Clone() as ProcessAddress;
            }
            if (fdtInterbusChannel.PcpAddress != null)
            {
                this.pcpAddress = fdtInterbusChannel.PcpAddress.Clone() as PcpAddress;
            }
            if (fdtInterbusChannel.StatusInformation != null)
            {
                this.statusInformation = fdtInterbusChannel.StatusInformation.Clone() as IFdtChannelStatusInformation;
            }
        }

        /// <summary />
        public override Object Clone()
        {
            // Clone uses the copy constructor, so the addresses and status information are deep
            // copies.
            return new FdtInterbusChannel(this);
        }


        /// <summary />
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // FDTChannel is the element name the parameters reader matches to build this class, so
            // the two must stay in step.
            xmlWriter.WriteStartElement("FDTChannel");
            this.WriteBaseAttributes(xmlWriter);
            // Child order on output is the base elements, then process address, PCP address and
            // status information. The reader takes these three by name, so it does not rely on
            // this order.
            this.WriteBaseElements(xmlWriter);
            if (this.processAddress != null)
            {
                this.processAddress.WriteInstanceToXml(xmlWriter);
            }
            if (this.pcpAddress != null)
            {
                this.pcpAddress.WriteInstanceToXml(xmlWriter);
            }
            if (this.statusInformation != null)
            {
                this.statusInformation.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Picks the bit length for the IEC conversion. With a process address, its BitLength is
        /// used. With only a PCP address, its BitLength is used if set. Otherwise no conversion
        /// runs and the IEC type stays as the base class left it.
        /// </summary>
        private void SetIecTypeAndUsedBandwith()
        {
            if (this.processAddress != null)
            {
                this.ConvertFdtChannelDataToIecType(this.dataType, this.processAddress.BitLength);
            }
            else if (this.pcpAddress != null)
            {
                if (this.pcpAddress.BitLength != null)
                {
                    // Cast from the nullable PCP bit length, which the check above has already
                    // shown is not null.
                    this.ConvertFdtChannelDataToIecType(this.dataType, (UInt32)this.pcpAddress.BitLength);
                }
            }
        }

        /// <summary />
        internal override void ConvertFdtChannelDataToIecType(Syritia.Fdt.Container.DataType dataType, UInt32 bitLength)
        {
            // usedBitWidth is set to zero before each conversion, so the base conversion always
            // starts from zero for this channel.
            this.usedBitWidth = 0;
            base.ConvertFdtChannelDataToIecType(dataType, bitLength);
        }
    }

    /// <summary />
    [Serializable]
    public class FdtInterbusChannelParameters : FdtChannelParameters
    {
        /// <summary />
        public FdtInterbusChannelParameters(ResourceManager resourceManager,
                                            String nodeId,
                                            IProcessChannelProxy processChannelProxy,
                                            IFdtChannelType fdtChannelType,
                                            IFdtInterbusChannel fdtInterbusChannel,
                                            UInt32? schemaVersion)
            : base(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtInterbusChannel, ChannelType.Interbus, schemaVersion)
        {
        }

        /// <summary />
        public FdtInterbusChannelParameters(ResourceManager resourceManager,
                                            String nodeId,
                                            IProcessChannelProxy processChannelProxy,
                                            IFdtChannelType fdtChannelType,
                                            IFdtInterbusChannel fdtInterbusChannel)
            : this(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtInterbusChannel, null)
        {
        }


        /// <summary />
        public FdtInterbusChannelParameters(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            // The XML constructor of the base class takes no channel type, so the Interbus type is
            // set here, before the child elements are read.
            this.ChannelType = ChannelType.Interbus;

            XmlReader subtreeXmlReader;
            subtreeXmlReader = xmlReader.ReadSubtree();
            // Walks the FDT element's subtree. The position is shared with xmlReader, and that is
            // why the checks use xmlReader directly.
            while (subtreeXmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "FDTChannel")
                    {
                        // An FDTChannel element becomes the channel data. If there are several,
                        // the last one read replaces the earlier ones.
                        this.FdtChannelData = new FdtInterbusChannel(this.resourceManager, xmlReader, processChannelProxy);
                    }
                    else
                    {
                        // Any other element goes to the base reader for the common parameter data.
                        this.ReadBaseElements(xmlReader);
                    }
                }
            }
            // Closing the subtree reader moves the outer reader past the FDT element, which
            // CreateInstance relies on before closing its own reader.
            subtreeXmlReader.Close();
        }

        /// <summary />
        public FdtInterbusChannelParameters(FdtInterbusChannelParameters fdtInterbusChannelParameters)
            : base(fdtInterbusChannelParameters)
        {
        }

        /// <summary />
        public override Object Clone()
        {
            return new FdtInterbusChannelParameters(this);
        }

        /// <summary />
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            xmlWriter.WriteStartElement("FDT");
            this.WriteBaseAttributes(xmlWriter);
            this.WriteBaseElements(xmlWriter);
            // The cast needs FdtChannelData to be an FdtInterbusChannel; any other channel type
            // throws InvalidCastException here.
            FdtInterbusChannel fdtChannelData = (FdtInterbusChannel)this.FdtChannelData;
            fdtChannelData.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Converts instance data to text.
        /// </summary>
        /// <returns>the resulting XML text /></returns>
        public override String ToString()
        {
            // The text is built in memory with tab indentation and each attribute on its own line.
            StringBuilder builder = new StringBuilder();
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.NewLineOnAttributes = true;
                // A writer over a StringBuilder writes UTF-16 text whatever Encoding is set to, so
                // its XML declaration names utf-16.
                XmlWriter xmlWriter = XmlWriter.Create(builder, xmlWriterSettings);

                this.WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                // Close flushes the last buffered output, and the text fix-ups below work on the
                // finished string.
                xmlWriter.Close();

                // replace declaration encoding=utf-16 with nothing
                builder.Replace(" encoding=\"utf-16\"", "");

                // add inlineSchemas to requested xml text
                String createFirstElementWithSchemaText = CreateFirstElementWithSchemaText("FDT", "x-schema:FDTInterbusChannelParameterSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
                // Only a bare "<FDT>" start tag matches. When base attributes are written, the tag
                // reads "<FDT" followed by attributes, and the schema text is not put in.
                builder.Replace("<FDT>", createFirstElementWithSchemaText);
            }
            catch (ArgumentNullException ex)
            {
                // On ArgumentNullException the method still returns, giving whatever text had been
                // written so far, which may be empty.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Factory method to create a FdtInterbusChannelParameters instance from an XML file. A new
        /// instance is returned (or null). 
        /// </summary>
        /// <param name="fdtChannelTypeInformation">the data ready to map into the new instance /></param>
        /// <param name="validate">true for validation or false /></param>
        /// <returns></returns>
        public static new FdtInterbusChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, String xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation, Boolean validate)
        {
            // Stays null unless an FDT element is found and parsed, so callers must expect null
            // for bad arguments or missing content.
            FdtInterbusChannelParameters result = null;
            try
            {
                XmlReader baseInterbusChannelParametersReader;
                XmlReaderSettings xmlReaderSettings;
                XmlSchemaSet schemaSet = new System.Xml.Schema.XmlSchemaSet();
                StringBuilder sb = new StringBuilder();
                // Both null checks throw into this method's own catch, so a null argument is
                // logged and null is returned, not thrown to the caller.
                if (processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }
                if (fdtChannelTypeInformation == null)
                {
                    throw new ArgumentNullException("fdtChannelTypeInformation");
                }
                // A schema is added only when the directory exists and both the schema reference
                // and the parameter text are non-empty. Otherwise the schema set stays empty.
                if (!String.IsNullOrEmpty(xmlSchemaDirectoryPath) &&
                    System.IO.Directory.Exists(xmlSchemaDirectoryPath) &&
                    !String.IsNullOrEmpty(fdtChannelTypeInformation.FdtXXXChannelSchema) &&
                    !String.IsNullOrEmpty(fdtChannelTypeInformation.ChannelParameters))
                {
                    sb.Append(xmlSchemaDirectoryPath);
                    sb.Append("\\");
                    // For a reference such as "x-schema:FDTDataTypesSchema.xml" this keeps
                    // "FDTDataTypesSchema.xml", giving the path directory\FDTDataTypesSchema.xml.
                    // A reference shorter than nine characters makes Substring throw
                    // ArgumentOutOfRangeException, which the catch does not handle.
                    sb.Append(fdtChannelTypeInformation.FdtXXXChannelSchema.Substring(9));   // remove 'x-schema:' prefix
                    if (System.IO.File.Exists(sb.ToString()))
                    {
                        // The file is added only if it exists, under the full x-schema string as
                        // its target namespace.
                        schemaSet.Add(fdtChannelTypeInformation.FdtXXXChannelSchema, sb.ToString());
                    }
                }

                // FDT Interbus channel parameters
                xmlReaderSettings = new XmlReaderSettings();
                // Whitespace, comments and processing instructions are skipped, so the element
                // loops in the constructors see only elements and content.
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                xmlReaderSettings.Schemas = schemaSet;
                if (validate)
                {
                    // With no validation event handler set, a schema error throws
                    // XmlSchemaValidationException while the text is read. That exception is not
                    // caught here, so it reaches the caller.
                    xmlReaderSettings.ValidationType = ValidationType.Schema;
                }
                // The input is the XML text held in ChannelParameters, read through a StringReader
                // rather than from a file.
                baseInterbusChannelParametersReader = XmlReader.Create(new System.IO.StringReader(fdtChannelTypeInformation.ChannelParameters), xmlReaderSettings);
                // Moves to the first FDT element. If there is none, the reader is closed and null
                // is returned.
                if (baseInterbusChannelParametersReader.ReadToDescendant("FDT"))
                {
                    // No resource manager is passed to the new instance, so it is built with a
                    // null one.
                    result = new FdtInterbusChannelParameters(null, baseInterbusChannelParametersReader, processChannelProxy);
                }
                // The reader is closed only on this normal path; when an exception is thrown
                // above, this line is not reached.
                baseInterbusChannelParametersReader.Close();
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }
            return result;
        }

        /// <summary>
        /// Factory method to create a FdtInterbusChannelParameters instance from an XML file. A new
        /// instance is returned (or null). 
        /// </summary>
        /// <param name="fdtChannelTypeInformation">the data ready to map into the new instance /></param>
        /// <returns></returns>
        public static new FdtInterbusChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, String xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation)
        {
            // This overload is the same call with validate set to false, so no schema validation
            // is done.
            return CreateInstance(processChannelProxy, xmlSchemaDirectoryPath, fdtChannelTypeInformation, false);
        }
    }
}
