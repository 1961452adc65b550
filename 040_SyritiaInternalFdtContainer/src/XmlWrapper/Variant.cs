/*
 * Wraps a single FDT variant value that can hold one of seven payload kinds (string, number, time,
 * enumerator, bit enumerator, binary or structured data), together with a data type, an optional
 * byte length and a display format. The variantEntry field records which payload slot is the
 * active one. The seven typed constructors set it along with their payload, the XML constructor
 * sets it from the child elements it meets, and the copy constructor carries it over.
 * WriteInstanceToXml uses that field to choose the one payload it serializes, so replacing
 * payloads through the property setters does not change what gets written.
 */
using System;
using System.Linq;
using System.Xml;
using System.Resources;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Serializable element type; the traceSource and resourceManager used by every trace and error
    /// log below come from AbstractBaseElement, since this class declares neither.
    /// </summary>
    [Serializable()]
    public class Variant :
        AbstractBaseElement,
        IVariant
    {

        #region Attributes

        /// <summary>
        /// Payload slots, one per kind; a typed constructor fills exactly one, while the XML
        /// constructor can fill several when the input repeats payload elements.
        /// </summary>
        private IStringData stringData;
        private INumberData numberData;
        private ITimeData timeData;
        private IEnumeratorVariable enumeratorVariable;
        private IBitEnumeratorVariable bitEnumeratorVariable;
        private IBinaryVariable binaryVariable;
        private IStructuredVariable structuredVariable;
        /// <summary>
        /// Written back as the dataType attribute; nothing here checks it against the payload kind,
        /// so any combination of data type and payload is stored as given.
        /// </summary>
        private DataType dataType;
        /// <summary>
        /// Names the active payload slot; it has no setter, so only the constructors decide which
        /// slot WriteInstanceToXml emits.
        /// </summary>
        private VariantEntry variantEntry;
        private string displayFormat;
        /// <summary>
        /// Null means no byte length was given, and WriteInstanceToXml then leaves the byteLength
        /// attribute out.
        /// </summary>
        private uint? byteLength;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Every property below writes a verbose trace message keyed by its name before returning
        /// or storing its field.
        /// </summary>
        public IStringData StringData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StringData.Get", TraceEventType.Verbose);
                return stringData;
            }

            // Storing a payload leaves VariantEntry as it was; for example, assigning NumberData
            // on a variant built with StringData still serializes the string payload.
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StringData.Set", TraceEventType.Verbose);
                stringData = value;
            }
        }

        public INumberData NumberData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.NumberData.Get", TraceEventType.Verbose);
                return numberData;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.NumberData.Set", TraceEventType.Verbose);
                numberData = value;
            }
        }

        public ITimeData TimeData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.TimeData.Get", TraceEventType.Verbose);
                return timeData;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.TimeData.Set", TraceEventType.Verbose);
                timeData = value;
            }
        }

        public IEnumeratorVariable EnumeratorVariable
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorVariable.Get", TraceEventType.Verbose);
                return enumeratorVariable;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorVariable.Set", TraceEventType.Verbose);
                enumeratorVariable = value;
            }
        }

        public IBitEnumeratorVariable BitEnumeratorVariable
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitEnumeratorVariable.Get", TraceEventType.Verbose);
                return bitEnumeratorVariable;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitEnumeratorVariable.Set", TraceEventType.Verbose);
                bitEnumeratorVariable = value;
            }
        }

        public IBinaryVariable BinaryVariable
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BinaryVariable.Get", TraceEventType.Verbose);
                return binaryVariable;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BinaryVariable.Set", TraceEventType.Verbose);
                binaryVariable = value;
            }
        }

        public IStructuredVariable StructuredVariable
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StructuredVariable.Get", TraceEventType.Verbose);
                return structuredVariable;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StructuredVariable.Set", TraceEventType.Verbose);
                structuredVariable = value;
            }
        }

        /// <summary>
        /// Holds the dataType attribute; on output, enum names containing _EnumMember are shortened
        /// before they are written.
        /// </summary>
        public DataType DataType
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataType.Get", TraceEventType.Verbose);
                return dataType;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataType.Set", TraceEventType.Verbose);
                dataType = value;
            }
        }

        /// <summary>
        /// Read-only view of the slot chosen at construction time.
        /// </summary>
        public VariantEntry VariantEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VariantEntry.Get", TraceEventType.Verbose);
                return variantEntry;
            }
        }

        /// <summary>
        /// Null or empty both cause WriteInstanceToXml to omit the displayFormat attribute.
        /// </summary>
        public string DisplayFormat
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DisplayFormat.Get", TraceEventType.Verbose);
                return displayFormat;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DisplayFormat.Set", TraceEventType.Verbose);
                displayFormat = value;
            }
        }

        public uint? ByteLength
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ByteLength.Get", TraceEventType.Verbose);
                return byteLength;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ByteLength.Set", TraceEventType.Verbose);
                byteLength = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Each typed constructor follows the same steps: it stores its payload, logs and throws
        /// ArgumentNullException if that payload is null, marks the slot active, then stores
        /// dataType, byteLength and displayFormat unchecked.
        /// </summary>
        public Variant(
            ResourceManager resourceManager,
            string nodeId,
            IStringData stringData,
            DataType dataType,
            uint? byteLength,
            string displayFormat) : base(resourceManager, nodeId)
        {
            this.stringData = stringData;
            if (this.stringData == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.StringData", TraceEventType.Error);
                throw new ArgumentNullException("stringData");
            }
            // Without this the slot would stay at the enum default and WriteInstanceToXml would
            // not emit the string payload.
            this.variantEntry = VariantEntry.StringData;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;
        }
        /// <summary>
        /// Number payload variant; the null check comes before variantEntry is set, so a failed
        /// call never reaches the other assignments.
        /// </summary>
        public Variant(
            ResourceManager resourceManager,
            string nodeId,
            INumberData numberData,
            DataType dataType,
            uint? byteLength,
            string displayFormat) : base(resourceManager, nodeId)
        {
            this.numberData = numberData;
            if (this.numberData == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.NumberData", TraceEventType.Error);
                throw new ArgumentNullException("numberData");
            }
            this.variantEntry = VariantEntry.NumberData;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;

        }
        /// <summary>
        /// Time payload variant; byteLength and displayFormat may be null here, and the output then
        /// simply lacks those attributes.
        /// </summary>
        public Variant(
                    ResourceManager resourceManager,
                    string nodeId,
                    ITimeData timeData,
                    DataType dataType,
                    uint? byteLength,
                    string displayFormat) : base(resourceManager, nodeId)
        {
            this.timeData = timeData;
            if (this.timeData == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.TimeData", TraceEventType.Error);
                throw new ArgumentNullException("timeData");
            }
            this.variantEntry = VariantEntry.TimeData;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;

        }
        /// <summary>
        /// Enumerator payload variant, built the same way as the string one.
        /// </summary>
        public Variant(
            ResourceManager resourceManager,
            string nodeId,
            IEnumeratorVariable enumeratorVariable,
            DataType dataType,
            uint? byteLength,
            string displayFormat) : base(resourceManager, nodeId)
        {
            this.enumeratorVariable = enumeratorVariable;
            if (this.enumeratorVariable == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.EnumeratorVariable", TraceEventType.Error);
                throw new ArgumentNullException("enumeratorVariable");
            }
            this.variantEntry = VariantEntry.EnumeratorVariable;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;
        }
        /// <summary>
        /// Bit enumerator payload variant, built the same way as the string one.
        /// </summary>
        public Variant(
            ResourceManager resourceManager,
            string nodeId,
            IBitEnumeratorVariable bitEnumeratorVariable,
            DataType dataType,
            uint? byteLength,
            string displayFormat) : base(resourceManager, nodeId)
        {
            this.bitEnumeratorVariable = bitEnumeratorVariable;
            if (this.bitEnumeratorVariable == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BitEnumeratorVariable", TraceEventType.Error);
                throw new ArgumentNullException("bitEnumeratorVariable");
            }
            this.variantEntry = VariantEntry.BitEnumeratorVariable;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;
        }
        /// <summary>
        /// Binary payload variant, built the same way as the string one.
        /// </summary>
        public Variant(
            ResourceManager resourceManager,
            string nodeId,
            IBinaryVariable binaryVariable,
            DataType dataType,
            uint? byteLength,
            string displayFormat) : base(resourceManager, nodeId)
        {
            this.binaryVariable = binaryVariable;
            if (this.binaryVariable == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BinaryVariable", TraceEventType.Error);
                throw new ArgumentNullException("binaryVariable");
            }
            this.variantEntry = VariantEntry.BinaryVariable;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;

        }
        /// <summary>
        /// Structured payload variant, built the same way as the string one.
        /// </summary>
        public Variant(
                    ResourceManager resourceManager,
                    string nodeId,
                    IStructuredVariable structuredVariable,
                    DataType dataType,
                    uint? byteLength,
                    string displayFormat) : base(resourceManager, nodeId)
        {
            this.structuredVariable = structuredVariable;
            if (this.structuredVariable == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.StructuredVariable", TraceEventType.Error);
                throw new ArgumentNullException("structuredVariable");
            }
            this.variantEntry = VariantEntry.StructuredVariable;

            this.dataType = dataType;
            this.byteLength = byteLength;
            this.displayFormat = displayFormat;
        }
        /// <summary>
        /// Builds the variant from the element the reader is on: first its dataType, byteLength and
        /// displayFormat attributes, then the payload elements found among its descendants.
        /// </summary>
        public Variant(
            ResourceManager resourceManager,
            XmlReader xmlReader) : base(resourceManager, xmlReader)
        {

            // ArgumentNullException and ArgumentException raised in this block, including the
            // count check, are logged and not rethrown, so construction completes; other exception
            // types, such as those from the byteLength conversion, reach the caller.
            try
            {
                int count = 0;
                XmlReader subTreeReader;
                string attributeValue;

                // A null result leaves dataType at its enum default.
                object attributeAsDataTypeEnum = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "dataType", typeof(DataType), false);
                if (attributeAsDataTypeEnum != null)
                    dataType = (DataType)attributeAsDataTypeEnum;
                attributeValue = xmlReader.GetAttribute("byteLength");
                // Convert.ToUInt32 throws OverflowException for text like "-1" or "4294967296" and
                // FormatException for "abc"; neither is caught by the handlers below.
                if (!String.IsNullOrEmpty(attributeValue))
                    byteLength = Convert.ToUInt32(attributeValue);
                // GetAttribute returns null when the attribute is missing, which
                // WriteInstanceToXml treats the same as an empty format.
                displayFormat = xmlReader.GetAttribute("displayFormat");
                subTreeReader = xmlReader.ReadSubtree();            // Read all successor elements
                // The subtree reader bounds the loop to this element and its content; the node
                // type and name are then read from xmlReader, the same reader the payload
                // constructors consume.
                while (subTreeReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Names are matched as qualified text, so payload elements must carry the
                        // fdt prefix; any other name falls to default and is skipped.
                        switch (xmlReader.Name)
                        {
                            case "fdt:StringData":
                                stringData = new StringData(this.resourceManager, xmlReader);
                                // When several payload elements appear, each is parsed and the
                                // last one sets variantEntry: StringData followed by NumberData
                                // leaves both slots filled with NumberData active, and the count
                                // check then reaches 2 and throws.
                                variantEntry = VariantEntry.StringData;
                                break;
                            case "fdt:NumberData":
                                numberData = new NumberData(this.resourceManager, xmlReader);
                                variantEntry = VariantEntry.NumberData;
                                break;
                            case "fdt:TimeData":
                                timeData = new TimeData(this.resourceManager, xmlReader);
                                variantEntry = VariantEntry.TimeData;
                                break;
                            case "fdt:EnumeratorVariable":
                                enumeratorVariable = new EnumeratorVariable(this.resourceManager, xmlReader);
                                variantEntry = VariantEntry.EnumeratorVariable;
                                break;
                            case "fdt:BitEnumeratorVariable":
                                bitEnumeratorVariable = new BitEnumeratorVariable(this.resourceManager, xmlReader);
                                variantEntry = VariantEntry.BitEnumeratorVariable;
                                break;
                            case "fdt:BinaryVariable":
                                binaryVariable = new BinaryVariable(this.resourceManager, xmlReader);
                                variantEntry = VariantEntry.BinaryVariable;
                                break;
                            case "fdt:StructuredVariable":
                                structuredVariable = new StructuredVariable(this.resourceManager, xmlReader);
                                variantEntry = VariantEntry.StructuredVariable;
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Closing the subtree reader leaves xmlReader on the end tag of the Variant
                // element, so the caller can keep reading from there.
                subTreeReader.Close();
                //
                // Check only a single variant entry is set
                //
                if (stringData != null)
                    count++;
                if (numberData != null)
                    count++;
                if (timeData != null)
                    count++;
                if (enumeratorVariable != null)
                    count++;
                if (bitEnumeratorVariable != null)
                    count++;
                if (binaryVariable != null)
                    count++;
                if (structuredVariable != null)
                    count++;
                // With no payload element, count stays 0, no exception is raised and variantEntry
                // keeps its default; with exactly one, count is 1 and the check passes.
                if (count > 1)
                    throw new ArgumentException("ToManyVariablesIntialized");
            }
            catch (System.ArgumentNullException argumentNullException)
            {
                // This handler must precede the ArgumentException one, because
                // ArgumentNullException derives from ArgumentException; in the reverse order the
                // C# compiler rejects the second catch as unreachable.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
            }
            catch (System.ArgumentException argumentException)
            {
                // Logs the exception message, which for the count check is the text passed to the
                // exception above.
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException", argumentException.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor: base(variant) copies the shared element data first, then each non-null
        /// payload is cloned; a Clone result that does not implement the expected interface becomes
        /// null through the as cast.
        /// </summary>
        public Variant(
            Variant variant) : base(variant)
        {
            this.dataType = variant.DataType;
            if (variant.StringData != null)
                this.stringData = variant.StringData.Clone() as IStringData;
            if (variant.NumberData != null)
                this.numberData = variant.NumberData.Clone() as INumberData;
            if (variant.TimeData != null)
                this.timeData = variant.TimeData.Clone() as ITimeData;
            if (variant.EnumeratorVariable != null)
                this.enumeratorVariable = variant.EnumeratorVariable.Clone() as IEnumeratorVariable;
            if (variant.BitEnumeratorVariable != null)
                this.bitEnumeratorVariable = variant.BitEnumeratorVariable.Clone() as IBitEnumeratorVariable;
            if (variant.BinaryVariable != null)
                this.binaryVariable = variant.BinaryVariable.Clone() as IBinaryVariable;
            if (variant.StructuredVariable != null)
                this.structuredVariable = variant.StructuredVariable.Clone() as IStructuredVariable;
            // Copied unchanged, so the copy serializes the same payload slot as the source.
            this.variantEntry = variant.VariantEntry;
            // uint? is a value type, so plain assignment gives the copy its own value.
            this.byteLength = variant.ByteLength;
            this.displayFormat = AbstractBaseElement.GetClonedString(variant.DisplayFormat);
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Delegates to the copy constructor, so the clone gets its own payload objects from each
        /// payload's Clone.
        /// </summary>
        public override object Clone()
        {
            return new Variant(this);
        }

        /// <summary>
        /// Writes an fdt:Variant element containing the base attributes, dataType, the optional
        /// byteLength and displayFormat, and then the active payload as its only child element.
        /// </summary>
        public override void WriteInstanceToXml(
            XmlWriter xmlWriter)
        {
            // Checked before anything is written, so a null writer leaves no partial element
            // behind.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            // Uses the fdt prefix, which matches the fdt: names the XML constructor switches on,
            // so written output can be read back.
            xmlWriter.WriteStartElement("fdt", "Variant", "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter,true);
            var dt = dataType.ToString();
            // Such names are cut at the first underscore: a member named ab_EnumMember writes
            // "ab", and one named a_b_EnumMember writes only "a".
            if (dt.Contains("_EnumMember"))
            {
                string[] dtValues = dt.Split(new char[] { '_' });
                dt = dtValues[0];
            }
            xmlWriter.WriteAttributeString("dataType", dt);
            if (byteLength.HasValue)
                xmlWriter.WriteAttributeString("byteLength", byteLength.ToString());
            if ((displayFormat != null) && (displayFormat.Length > 0))
                xmlWriter.WriteAttributeString("displayFormat", displayFormat);
            // Only the slot named by variantEntry is written; any other filled slots are left out,
            // and a value matching no case writes no child element.
            switch (variantEntry)
            {
                case VariantEntry.StringData:
                    stringData.WriteInstanceToXml(xmlWriter);
                    break;
                case VariantEntry.NumberData:
                    numberData.WriteInstanceToXml(xmlWriter);
                    break;
                case VariantEntry.TimeData:
                    timeData.WriteInstanceToXml(xmlWriter);
                    break;
                case VariantEntry.EnumeratorVariable:
                    enumeratorVariable.WriteInstanceToXml(xmlWriter);
                    break;
                case VariantEntry.BitEnumeratorVariable:
                    bitEnumeratorVariable.WriteInstanceToXml(xmlWriter);
                    break;
                case VariantEntry.BinaryVariable:
                    binaryVariable.WriteInstanceToXml(xmlWriter);
                    break;
                case VariantEntry.StructuredVariable:
                    structuredVariable.WriteInstanceToXml(xmlWriter);
                    break;
                default:
                    break;
            }
            xmlWriter.WriteEndElement();
        }

        #endregion Methods

    }
}
