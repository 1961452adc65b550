using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Xml;
using System.Xml.Schema;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents an FDT topology scan request document.
    /// </summary>
    [Serializable]
    public class FdtTopologyScanRequest : AbstractBaseDocumentElement
    {
        #region Members

        private IBusAddressRanges busAddressRanges;

        private IScanMode scanMode;        

        #endregion

        #region Properties

        public IBusAddressRanges BusAddressRanges
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.BusAddressRanges.Get", TraceEventType.Verbose);
                return busAddressRanges;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.BusAddressRanges.Set", TraceEventType.Verbose);
                busAddressRanges = value;
            }
        }

        public IScanMode ScanMode
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.ScanMode.Get", TraceEventType.Verbose);
                return scanMode;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.ScanMode.Set", TraceEventType.Verbose);
                scanMode = value;
            }
        }

        #endregion

        #region Constructors & Destructor
		
		/// <summary>
		/// Create instance of FdtTopologyScanRequest.
		/// </summary>
		/// <param name="resourceManager">IdentifierManager resource.</param>
		public FdtTopologyScanRequest(ResourceManager resourceManager, string nodeId, IScanMode scanMode)
			: base(resourceManager, nodeId)
		{
			try
			{
				this.scanMode = scanMode;
				// A null scan mode is rejected. The exception thrown is an ArgumentException,
				// which is not an ArgumentNullException, so it reaches the caller.
				if (this.scanMode == null)
				{
					throw new ArgumentException("scanMode");
				}
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
			}
		}

        /// <summary>
        /// Create instance of FdtTopologyScanRequest.
        /// </summary>
        /// <param name="resourceManager">IdentifierManager resource.</param>
        public FdtTopologyScanRequest(ResourceManager resourceManager, string nodeId, string nodeIdScanMode, System.Guid busCategory, Syritia.Fdt.Container.scanMode scanMode)
            : base(resourceManager, nodeId)
        {
            // The scan mode is always built here from the bus category and the mode value, under
            // its own node id.
            this.scanMode = new ScanMode(resourceManager, nodeIdScanMode, busCategory, scanMode);
        }		

        /// <summary>
        /// Create instance of FdtTopologyScanRequest.
        /// </summary>
        /// <param name="resourceManager">IdentifierManager resource.</param>
        public FdtTopologyScanRequest(ResourceManager resourceManager, System.Guid busCategory, Syritia.Fdt.Container.scanMode scanMode)
            : this(resourceManager, null, null, busCategory, scanMode)
        {
        }  
		
		/// <summary>
		/// Create instance of FdtTopologyScanRequest.
		/// </summary>
		/// <param name="resourceManager">IdentifierManager resource.</param>
		public FdtTopologyScanRequest(ResourceManager resourceManager, string nodeId, IBusAddressRanges busAddressRanges)
			: base(resourceManager, nodeId)
		{
			try
			{
				this.busAddressRanges = busAddressRanges;
				// A null range collection is rejected with an ArgumentException, which reaches the
				// caller.
				if (this.busAddressRanges == null)
				{
					throw new ArgumentException("busAddressRanges");
				}
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
			}
		}

        /// <summary>
        /// Create instance of FdtTopologyScanRequest.
        /// </summary>
        /// <param name="resourceManager">IdentifierManager resource.</param>
        public FdtTopologyScanRequest(ResourceManager resourceManager, string nodeId, IBusAddressRange busAddressRange)
            : base(resourceManager, nodeId)
        {
            try
            {
                // The list is created with a capacity of one, because this constructor takes a
                // single range.
                System.Collections.Generic.List<IBusAddressRange> tempRangeList = new System.Collections.Generic.List<IBusAddressRange>(1);
                if (busAddressRange == null)
                {
                    throw new ArgumentException("busAddressRange");
                }
                tempRangeList.Add(busAddressRange);
                this.busAddressRanges = new Syritia.Internal.Fdt.Container.XmlWrapper.BusAddressRanges(resourceManager, null, tempRangeList, Guid.Empty);
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Create instance of FdtTopologyScanRequest.
        /// </summary>
        /// <param name="resourceManager">IdentifierManager resource.</param>
        public FdtTopologyScanRequest(ResourceManager resourceManager, string nodeId, string nodeIdBusAddressRange, string busAddressBegin, string busAddressEnd)
            : base(resourceManager, nodeId)
        {
            try
            {
                // A null or empty begin address is rejected before any range is created.
                if (string.IsNullOrEmpty(busAddressBegin))
                {
                    throw new ArgumentException("busAddressBegin");
                }

                IBusAddressRange busAddressRange = new BusAddressRange(resourceManager, nodeIdBusAddressRange, busAddressBegin, busAddressEnd);
                System.Collections.Generic.List<IBusAddressRange> tempRangeList = new System.Collections.Generic.List<IBusAddressRange>(1);
                tempRangeList.Add(busAddressRange);
                this.busAddressRanges = new Syritia.Internal.Fdt.Container.XmlWrapper.BusAddressRanges(resourceManager, null, tempRangeList, Guid.Empty);
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Create instance of FdtTopologyScanRequest.
        /// </summary>
        /// <param name="resourceManager">IdentifierManager resource.</param>
        public FdtTopologyScanRequest(ResourceManager resourceManager, string busAddressBegin)
            : this(resourceManager, null, null, busAddressBegin, null)
        {
        }
		
		/// <summary>
		/// Create instance of FdtTopologyScanRequest.
		/// </summary>
		/// <param name="resourceManager">IdentifierManager resource.</param>
		/// <param name="xmlReader">XmlReader.</param>
		/// <exception cref="System.ArgumentException">
		/// If XmlReader contains a wrong schema.
		/// </exception>
		public FdtTopologyScanRequest(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{

            XmlReader newXmlReader;
			int countEntries = 0;

            // The subtree reader limits the loop to the children of the current FDT element. The
            // element checks and the child readers are given the outer reader, which advances
            // together with the subtree.
            newXmlReader = xmlReader.ReadSubtree();

            while (newXmlReader.Read())
			{
                if (xmlReader.NodeType == XmlNodeType.Element)
				{
					switch (xmlReader.Name)
					{
						case "BusAddressRanges":
							busAddressRanges = new Syritia.Internal.Fdt.Container.XmlWrapper.BusAddressRanges(this.resourceManager, xmlReader);
							break;
						case "ScanMode":
							scanMode = new Syritia.Internal.Fdt.Container.XmlWrapper.ScanMode(this.resourceManager, xmlReader);
							break;
						default:
							// Any element other than BusAddressRanges or ScanMode is passed to the
							// base class, which reads the shared elements.
							base.ReadBaseElements(xmlReader);
							break;
					}
				}
			}
            newXmlReader.Close();
			if (busAddressRanges != null)
			{
				countEntries++;
			}
			if (scanMode != null)
			{
				countEntries++;
			}

			// A request may carry bus address ranges or a scan mode, but not both. If the XML
			// holds both elements, the error is logged and an ArgumentException is thrown after
			// the subtree has been fully read.
			if (countEntries > 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ToManyVariablesIntialized", TraceEventType.Error);
				throw new ArgumentException();
			}
		}		
		
		/// <summary>
		/// Create instance of FdtTopologyScanRequest.
		/// </summary>
		/// <param name="fdtTopologyScanRequest">Copy constructor.</param>
		public FdtTopologyScanRequest(FdtTopologyScanRequest fdtTopologyScanRequest)
			: base(fdtTopologyScanRequest)
		{
			// The copy takes clones of the ranges and the scan mode where they are present, so the
			// copy and the source share no child elements.
			if (fdtTopologyScanRequest.BusAddressRanges != null)
			{
				busAddressRanges = fdtTopologyScanRequest.BusAddressRanges.Clone() as IBusAddressRanges;
			}
			if (fdtTopologyScanRequest.ScanMode != null)
			{
				scanMode = fdtTopologyScanRequest.ScanMode.Clone() as IScanMode;
			}
		}
		
		#endregion
		
		#region Methods and Functions IBaseElement
		
		/// <summary>
		/// Returns this object cloned
		/// </summary>
		public override object Clone()
		{
			return new FdtTopologyScanRequest(this);
		}
		
		#endregion
		
		#region Methods and Functions AbstractBaseDocumentElement
		
		/// <summary>
		/// Writes this instance of FdtTopologyScanRequest to a xmlWriter
		/// </summary>
		/// <param name="xmlWriter">XMLWriter.</param>
		/// <exception cref="System.ArgumentNullException">
		/// If XmlWriter was null.
		/// </exception>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("FDT");
			base.WriteBaseAttributes(xmlWriter);

			// Ranges are written before the scan mode. Elements that are null are omitted.
			if (busAddressRanges != null)
			{
				busAddressRanges.WriteInstanceToXml(xmlWriter);
			}
			if (scanMode != null)
			{
				scanMode.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
		
		#endregion

		#region Methods and Functions Object

		/// <summary>
		/// Gets the value of this object as string.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder xmlContent = new System.Text.StringBuilder();

			try
			{
				XmlWriter xmlWriter;
				XmlWriterSettings xmlSettings = new XmlWriterSettings();
				xmlSettings.Indent = true;
				xmlSettings.IndentChars = "\t";
                xmlSettings.Encoding = System.Text.Encoding.UTF8;
				xmlSettings.NewLineOnAttributes = true;

				xmlWriter = XmlWriter.Create(xmlContent, xmlSettings);

				WriteInstanceToXml(xmlWriter);

				xmlWriter.Flush();
				xmlWriter.Close();

				// A writer over a StringBuilder declares utf-16 in the XML declaration. That
				// attribute is stripped, so the text carries no encoding claim that would conflict
				// with a later UTF-8 encoding.
				xmlContent.Replace(" encoding=\"utf-16\"", "");

				String firstElementText = CreateFirstElementWithSchemaText("FDT", "x-schema:FDTTopologyScanRequestSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
				// The plain "<FDT>" start tag is replaced by one that declares the
				// FDTTopologyScanRequestSchema and FDTDataTypesSchema namespaces. The replacement
				// only takes effect where the root start tag appears in the text exactly as
				// "<FDT>".
				xmlContent.Replace("<" + "FDT" + ">", firstElementText);

			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", e.Message, TraceEventType.Error);
			}

			return xmlContent.ToString();
		}
		
		#endregion
		
		#region Static Methods and Functions

		/// <summary>
		/// Create an instance of a FdtTopologyScanRequest from a string.
		/// </summary>
		/// <param name="fdtXmlContent">XML content</param>
		/// <param name="xmlSchemaDirectoryPath">Directory path of the xsd files</param>
		/// <param name="validate">if true XML will be validated.</param>
		/// <exception cref="System.ArgumentException">
		/// If XML content is incorrect
		/// </exception>
		public static FdtTopologyScanRequest CreateInstance(string fdtXmlContent, string xmlSchemaDirectoryPath, bool validate)
		{
			FdtTopologyScanRequest fdtTopologyScanRequest = null;

			try
			{
				XmlReader xmlReader;
				XmlReaderSettings xmlReaderSettings;
				XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// Null or empty content is reported as ArgumentNullException, caught below and
				// logged, so the caller receives null rather than an exception.
				if (String.IsNullOrEmpty(fdtXmlContent))
				{
					throw new ArgumentNullException("fdtXmlContent");
				}

				// The schema is added only when the path is non-empty, the directory exists and
				// the schema file exists. Otherwise the reader runs with an empty schema set.
				if ((!String.IsNullOrEmpty(xmlSchemaDirectoryPath)) && (Directory.Exists(xmlSchemaDirectoryPath)))
				{
                    sb.Append(xmlSchemaDirectoryPath);
                    sb.Append("\\");
                    // Substring(9) drops the "x-schema:" prefix, so
                    // "x-schema:FDTTopologyScanRequestSchema.xml" becomes the file name
                    // "FDTTopologyScanRequestSchema.xml" inside the schema directory.
                    sb.Append("x-schema:FDTTopologyScanRequestSchema.xml".Substring(9));
                    if (File.Exists(sb.ToString()))
                    {
						xmlSchemaSet.Add("x-schema:FDTTopologyScanRequestSchema.xml", sb.ToString());
					}
				}

				xmlReaderSettings = new XmlReaderSettings();
				xmlReaderSettings.IgnoreWhitespace = true;
				xmlReaderSettings.IgnoreComments = true;
				xmlReaderSettings.IgnoreProcessingInstructions = true;
				xmlReaderSettings.Schemas = xmlSchemaSet;
				if (validate)
				{
					xmlReaderSettings.ValidationType = ValidationType.Schema;
				}
				xmlReader = XmlReader.Create(new StringReader(fdtXmlContent), xmlReaderSettings);

				// If the text contains no FDT element, no instance is built and the method returns
				// null. The resource manager passed in is null.
				if (xmlReader.ReadToDescendant("FDT"))
				{
					fdtTopologyScanRequest = new FdtTopologyScanRequest(null, xmlReader);
				}
				xmlReader.Close();
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", e.Message, TraceEventType.Error);
			}
			return fdtTopologyScanRequest;
		}
		
		/// <summary>
		/// Create an instance of a FdtTopologyScanRequest from a string.
		/// </summary>
		/// <param name="fdtXmlContent">XML content</param>
		/// <param name="xmlSchemaDirectoryPath">Directory path of the xsd files</param>
		/// <exception cref="System.ArgumentException">
		/// If XML content is incorrect
		/// </exception>
		public static FdtTopologyScanRequest CreateInstance(string fdtXmlContent, string xmlSchemaDirectoryPath)
		{
			return CreateInstance(fdtXmlContent, xmlSchemaDirectoryPath, false);
		}
		
		/// <summary>
		/// Create an instance of a FdtTopologyScanRequest from a string.
		/// </summary>
		/// <param name="fdtXmlContent">XML content</param>
		/// <exception cref="System.ArgumentException">
		/// If XML content is incorrect
		/// </exception>
		public static FdtTopologyScanRequest CreateInstance(string fdtXmlContent)
		{
			return CreateInstance(fdtXmlContent, null, false);
		}
		
		#endregion

    }

    /// <summary>
    /// Represents the channel parameters of a HART channel.
    /// </summary>
    [Serializable]
    public class FdtHartChannelParameters : FdtChannelParameters
    {
        #region Constructors & Destructor

        /// <summary>
        /// Create instance of FdtHartChannelParameters.
        /// </summary>
		/// <param name="resourceManager">resource Manager.</param>
		/// <param name="processChannelProxy">ProcessChannelProxy.</param>
        /// <param name="fdtHartChannel">FdtHartChannel.</param>
        public FdtHartChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType, IFdtHartChannel fdtHartChannel, uint? schemaVersion)
            : base(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtHartChannel, ChannelType.Hart, schemaVersion)
        {
        }
		
		/// <summary>
		/// Create instance of FdtHartChannelParameters.
		/// </summary>
		/// <param name="resourceManager">resource Manager.</param>
		/// <param name="processChannelProxy">ProcessChannelProxy.</param>
		/// <param name="fdtHartChannel">FdtHartChannel.</param>
		public FdtHartChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType, IFdtHartChannel fdtHartChannel)
			: this(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtHartChannel, null)
		{
		}
        
        /// <summary>
        /// Create instance of FdtHartChannelParameters.
        /// </summary>
        /// <param name="resourceManager">resource Manager.</param>
        /// <param name="xmlReader">Reader.</param>
        /// <param name="processChannelProxy">ProcessChannelProxy.</param>
        public FdtHartChannelParameters(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            // ChannelType is set to Hart before the children are read, because the base reader
            // does not receive the channel type.
            ChannelType = ChannelType.Hart; 

            XmlReader newXmlReader = xmlReader.ReadSubtree();

            while (newXmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "FDTChannel")
                    {
						// The FDTChannel element is parsed as a HART channel. The continue skips
						// the base reader so that this element is not read a second time.
						this.FdtChannelData = new FdtHartChannel(this.resourceManager, xmlReader, processChannelProxy);
						continue;
                    }
					ReadBaseElements(xmlReader);
                }
            }

            newXmlReader.Close();
        }

        /// <summary>
        /// Create instance of FdtHartChannelParameters.
        /// </summary>
        /// <param name="fdtHartChannelParameters">Copy constructor.</param>
        public FdtHartChannelParameters(FdtHartChannelParameters fdtHartChannelParameters)
            : base(fdtHartChannelParameters)
        {
        }

        #endregion

        #region Methods and Functions ICloneable

        /// <summary>
        /// Returns this object cloned
        /// </summary>
        public override object Clone()
        {
            return new FdtHartChannelParameters(this);
        }
        #endregion

        #region Methods and Functions IBaseElement

        /// <summary>
        /// Writes this instance of FdtHartChannelParameters to a xmlWriter
        /// </summary>
        /// <param name="xmlWriter">XMLWriter.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If XmlWriter was null.
        /// </exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("FDT");
            base.WriteBaseAttributes(xmlWriter);

            base.WriteBaseElements(xmlWriter);
            ((FdtHartChannel)this.FdtChannelData).WriteInstanceToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        #endregion

        #region Methods and Functions Object

        /// <summary>
        /// Gets the value of this object as string.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder xmlContent = new System.Text.StringBuilder();

            try
            {
                XmlWriter xmlWriter;
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.Indent = true;
                xmlSettings.IndentChars = "\t";
                xmlSettings.Encoding = System.Text.Encoding.UTF8;
                xmlSettings.NewLineOnAttributes = true;

                xmlWriter = XmlWriter.Create(xmlContent, xmlSettings);

                WriteInstanceToXml(xmlWriter);

                xmlWriter.Flush();
                xmlWriter.Close();

                xmlContent.Replace(" encoding=\"utf-16\"", "");

                // The root is declared against the HART channel parameter schema and the FDT data
                // types schema.
                String firstElementText = CreateFirstElementWithSchemaText("FDT", "x-schema:FDTHARTChannelParameterSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
                xmlContent.Replace("<" + "FDT" + ">", firstElementText);
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", e.Message, TraceEventType.Error);
            }

            return xmlContent.ToString();
        }
        #endregion

        #region Static Methods and Functions

        /// <summary>
        /// Create an instance of a FdtHartChannelParameters from a string.
        /// </summary>
        /// <param name="processChannelProxy">ProcessChannelProxy.</param>
        /// <param name="xmlSchemaDirectoryPath">Path of the Xml Schema directory.</param>
        /// <param name="fdtChannelTypeInformation">FdtChannelTypeInformation.</param>
        /// <param name="validate">if true XML will be validated.</param>
        /// <exception cref="System.ArgumentException">
        /// If XML content is incorrect
        /// </exception>
        public static FdtHartChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation, bool validate)
        {
            FdtHartChannelParameters fdtHartChannelParameters = null;

            try
            {
                XmlReader xmlReader;
                XmlReaderSettings xmlReaderSettings;
                XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                // A missing proxy or missing channel type information is logged, and the method
                // returns null.
                if (processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }

                if (fdtChannelTypeInformation == null)
                {
                    throw new ArgumentNullException("fdtChannelTypeInformation");
                }

                // Both the schema name and the ChannelParameters text must be non-empty for a
                // schema to be loaded. The XML itself is always read from ChannelParameters.
                if ((!String.IsNullOrEmpty(xmlSchemaDirectoryPath)) &&
                    (Directory.Exists(xmlSchemaDirectoryPath)) &&
                    (!String.IsNullOrEmpty(fdtChannelTypeInformation.FdtXXXChannelSchema)) &&
                    (!String.IsNullOrEmpty(fdtChannelTypeInformation.ChannelParameters)))
                {
                    sb.Append(xmlSchemaDirectoryPath);
                    sb.Append("\\");
                    // FdtXXXChannelSchema is expected to start with the nine-character "x-schema:"
                    // prefix. A shorter name throws ArgumentOutOfRangeException, which the handler
                    // below does not catch.
                    sb.Append(fdtChannelTypeInformation.FdtXXXChannelSchema.Substring(9));
                    if (File.Exists(sb.ToString()))
                    {
                        xmlSchemaSet.Add(fdtChannelTypeInformation.FdtXXXChannelSchema, sb.ToString());
                    }
                }

                xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                xmlReaderSettings.Schemas = xmlSchemaSet;
                xmlReader = XmlReader.Create(new StringReader(fdtChannelTypeInformation.ChannelParameters), xmlReaderSettings);

                if (xmlReader.ReadToDescendant("FDT"))
                {
                    fdtHartChannelParameters = new FdtHartChannelParameters(null, xmlReader, processChannelProxy);
                }
                xmlReader.Close();
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", e.Message, TraceEventType.Error);
            }
            return fdtHartChannelParameters;
        }

        /// <summary>
        /// Create an instance of a FdtHartChannelParameters from a string.
        /// </summary>
        /// <param name="processChannelProxy">ProcessChannelProxy.</param>
        /// <param name="xmlSchemaDirectoryPath">Path of the Xml Schema directory.</param>
        /// <param name="fdtChannelTypeInformation">FdtChannelTypeInformation.</param>
        /// <exception cref="System.ArgumentException">
        /// If XML content is incorrect
        /// </exception>
        public static FdtHartChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation)
            {
                return CreateInstance(processChannelProxy, xmlSchemaDirectoryPath, fdtChannelTypeInformation, false);
             }
    #endregion
    }

    /// <summary>
    /// Represents a HART channel.
    /// </summary>
    [Serializable]
    public class FdtHartChannel : FdtChannelData, IFdtHartChannel
    {

        #region Members

        private uint byteLength;

        private IReadCommand readCommand;

        private IWriteCommand writeCommand;
        
        #endregion

        #region Properties

        public uint ByteLength
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.ByteLength.Get", TraceEventType.Verbose);
                return byteLength;
            }
        }
		
		public IReadCommand ReadCommand
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.ReadCommand.Get", TraceEventType.Verbose);
				return readCommand;
			}
		}
		
		public IWriteCommand WriteCommand
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.WriteCommand.Get", TraceEventType.Verbose);
				return writeCommand;
			}
		}

        public override SignalAddress Address
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, @"Property.InterbusAddress.Get", TraceEventType.Verbose);
                // A HART channel never exposes a signal address; this getter always returns null.
                return null;
            }
        }

		#endregion

        #region Constructors & Destructor

        /// <summary>
        /// Create instance of FdtHartChannel.
        /// </summary>
		/// <param name="resourceManager">resource Manager.</param>
		/// <param name="processChannelProxy">ProcessChannelProxy.</param>
        /// <param name="tag">Unique tag of the FdtHartChannel within the IdentifierManager.</param>
        /// <param name="id">HART command ID.</param>
        /// <param name="byteLength">Length of the HART command.</param>
        /// <param name="dataType">DataType.</param>
        /// <param name="signalType">Type of signal.</param>
        /// <param name="descriptor">Defines the utilization of the FdtChannel.</param>
        /// <param name="frameApplicationTag">Used for CFF</param>
        /// <param name="applicationID">ID of the application. (WINIOCtrl)</param>
        /// <param name="deadBand">DeadBand.</param>
        public FdtHartChannel(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, string tag, string id, bool protectedByChannelAssignment, uint byteLength, DataType dataType, SignalType signalType, string descriptor, string frameApplicationTag, ApplicationID? applicationID, System.Collections.Generic.IList<ISemanticInformation> sematicInformations, IBitEnumeratorEntries bitEnumeratorEntries, IEnumeratorEntries enumeratorEntries, IUnit unit, IReadCommand readCommand, IWriteCommand writeCommand, IAlarms alarms, IRanges ranges, ISubstituteValue substituteValue, IDeadBand deadBand)
            : base(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, dataType, signalType, descriptor, frameApplicationTag, applicationID, sematicInformations, bitEnumeratorEntries, enumeratorEntries, unit, alarms, ranges, substituteValue, deadBand)
		{
            try
            {
                this.byteLength = byteLength;
                // HART byte lengths above 255 are rejected. The check runs after the value has
                // been stored, and the exception is caught and logged below.
                if (this.byteLength > 255)
                {
                    // An ArgumentNullException is thrown so that the range error is handled by the
                    // same handler, which logs it under the OutOfRange message key.
                    throw new ArgumentNullException("byteLength");
                }
				this.readCommand = readCommand;
				this.writeCommand = writeCommand;
				SetIecTypeAndUsedBandwith();
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException.OutOfRange", e.Message, TraceEventType.Error);
			}
        }
		
		
		/// <summary>
		/// Create instance of FdtHartChannel.
		/// </summary>
		/// <param name="resourceManager">resource Manager.</param>
		/// <param name="processChannelProxy">ProcessChannelProxy.</param>
		/// <param name="tag">Unique tag of the FdtHartChannel within the IdentifierManager.</param>
		/// <param name="id">HART command ID.</param>
		/// <param name="byteLength">Length of the HART command.</param>
		/// <param name="dataType">DataType.</param>
		/// <param name="signalType">Type of signal.</param>
		/// <param name="descriptor">Defines the utilization of the FdtChannel.</param>
		/// <param name="frameApplicationTag">Used for CFF</param>
		/// <param name="applicationID">ID of the application. (WINIOCtrl)</param>
		/// <param name="deadBand">DeadBand.</param>
		public FdtHartChannel(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, string tag, string id, bool protectedByChannelAssignment, uint byteLength, DataType dataType, SignalType signalType, string descriptor, string frameApplicationTag, ApplicationID? applicationID, System.Collections.Generic.IList<ISemanticInformation> sematicInformations, IBitEnumeratorEntries bitEnumeratorEntries, IEnumeratorEntries enumeratorEntries, IUnit unit, IAlarms alarms, IRanges ranges, ISubstituteValue substituteValue, IDeadBand deadBand)
			: this(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, byteLength, dataType, signalType, descriptor, frameApplicationTag, applicationID, sematicInformations, bitEnumeratorEntries, enumeratorEntries, unit, null, null, alarms, ranges, substituteValue, deadBand)
		{
		}     
        
        /// <summary>
        /// Create instance of FdtHartChannel.
        /// </summary>
        /// <param name="resourceManager">resource Manager.</param>
        /// <param name="xmlReader">Reader.</param>
        /// <param name="processChannelProxy">ProcessChannelProxy.</param>
        /// <exception cref="System.ArgumentException">
        /// If XmlReader contains a wrong schema.
        /// </exception>
        public FdtHartChannel(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            XmlReader newXmlReader;
            try
            {
				newXmlReader = xmlReader.ReadSubtree();

				// byteLength is a required attribute of FDTChannel. It is read before the subtree
				// is walked, while the reader still sits on that element.
				string hartLength = xmlReader.GetAttribute("byteLength");
				if (String.IsNullOrEmpty(hartLength))
				{
					throw new ArgumentNullException("byteLength");
				}

				// XmlConvert throws FormatException or OverflowException on non-numeric, negative
				// or oversized text. These are not handled here.
				this.byteLength = XmlConvert.ToUInt32(hartLength);
				if (this.byteLength > 255)
				{
					throw new ArgumentNullException("byteLength");
				}

				while (newXmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch (xmlReader.Name)
						{
							case "ReadCommand":
								this.readCommand = new Syritia.Internal.Fdt.Container.XmlWrapper.ReadCommand(this.resourceManager, xmlReader);
								break;
							case "WriteCommand":
								this.writeCommand = new Syritia.Internal.Fdt.Container.XmlWrapper.WriteCommand(this.resourceManager, xmlReader);
								break;
							default:
								// Elements other than ReadCommand and WriteCommand go to the base
								// channel reader.
								ReadBaseElements(xmlReader);
								break;
						}
					}
				}
				newXmlReader.Close();
				// Runs only after byteLength and the commands are known.
				SetIecTypeAndUsedBandwith();
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", e.Message, TraceEventType.Error);
			}
        }

        /// <summary>
        /// Create instance of FdtHartChannel.
        /// </summary>
        /// <param name="fdtHartChannel">Copy constructor.</param>
        public FdtHartChannel(FdtHartChannel fdtHartChannel)
            : base(fdtHartChannel)
        {
            // The commands are cloned when present; byteLength is a value type and is copied
            // directly.
            this.byteLength = fdtHartChannel.ByteLength;
			if (fdtHartChannel.ReadCommand != null)
			{
				this.readCommand = fdtHartChannel.ReadCommand.Clone() as IReadCommand;
			}
			if (fdtHartChannel.WriteCommand != null)
			{
				this.writeCommand = fdtHartChannel.WriteCommand.Clone() as IWriteCommand;
			}
        }

        #endregion

        #region Methods and Functions ICloneable

        /// <summary>
        /// Returns this object cloned
        /// </summary>
        public override object Clone()
        {
            return new FdtHartChannel(this);
        }
        #endregion

        #region Methods and Functions IBaseElement

        /// <summary>
        /// Writes this instance of FdtHartChannel to a xmlWriter
        /// </summary>
        /// <param name="xmlWriter">XMLWriter.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If XmlWriter was null.
        /// </exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("FDTChannel");

			base.WriteBaseAttributes(xmlWriter);

            // byteLength is written after the base attributes and before any child element, as XML
            // requires for attributes.
            xmlWriter.WriteAttributeString("byteLength", XmlConvert.ToString(this.byteLength));

            base.WriteBaseElements(xmlWriter);

			// The read command is written before the write command. Commands that are null are
			// omitted.
			if (this.readCommand != null)
			{
				this.readCommand.WriteInstanceToXml(xmlWriter);
			}
			if (this.writeCommand != null)
			{
				this.writeCommand.WriteInstanceToXml(xmlWriter);
			}

            xmlWriter.WriteEndElement();
        }
        #endregion

        #region Methods and Functions FdtHartChannel
         
        /// <summary>
        /// Sets the standardized IEC type and UsedBandwith.
        /// </summary>
        private void SetIecTypeAndUsedBandwith()
        {
        }


        #endregion

		#region Methods and Functions IFdtChannelData

        /// <summary>
        /// Convert the FDT signalType, dataType and byteLength to IEC type and used bandwidth.
        /// </summary>
        /// <param name="dataType">DataType</param>
        /// <param name="bitLength">BitLength</param>
        internal override void ConvertFdtChannelDataToIecType(DataType dataType, uint bitLength)
        {
            // usedBitWidth is reset to 0 before the base conversion runs with the given data type
            // and bit length.
            this.usedBitWidth = 0;
            base.ConvertFdtChannelDataToIecType(dataType, bitLength);
        }
		#endregion
		
	}

    /// <summary>
    /// Represents the FDT version element.
    /// </summary>
   	public class FdtVersion : AbstractBaseElement, IFdtVersion
    {
		#region Members

		private String major;

		private String minor;

		private String release;

		#endregion

		#region Properties

		public string Major
		{
			get
			{
				return this.major;
			}
		}

		public string Minor
		{
			get
			{
				return this.minor;
			}
		}

		public string Release
		{
			get
			{
				return this.release;
			}
		}

		#endregion

    	#region Constructors & Destructor
		
		/// <summary>
		/// Create instance of FdtVersion.
		/// </summary>
		/// <param name="resourceManager">resource Manager.</param>
		/// <param name="major">Major version.</param>
		/// <param name="minor">Minor version.</param>
		/// <param name="release">Release version.</param>	
		public FdtVersion(ResourceManager resourceManager, string nodeId, String major, String minor, String release)
            : base(resourceManager, nodeId)
		{
			this.major = major;
			this.minor = minor;
			this.release = release;
		}
		
    	#endregion

    	#region Methods and Functions IBaseElement

		/// <summary>
		/// Writes this instance of FdtVersion to a xmlWriter.
		/// </summary>
		/// <param name="xmlWriter">XMLWriter.</param>
 		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("FDTVersion");
			base.WriteBaseAttributes(xmlWriter);

			xmlWriter.WriteAttributeString("major", this.major);
			xmlWriter.WriteAttributeString("minor", this.minor);
			// release is optional and is written only when it is non-empty. major and minor are
			// always written, even when null.
			if (!String.IsNullOrEmpty(this.release))
			{
				xmlWriter.WriteAttributeString("release", this.release);
			}
			
			xmlWriter.WriteEndElement();
		}
		#endregion
		
		#region Methods and Functions ICloneable

        /// <summary>
        /// Cloning is not supported.
        /// </summary>
		public override object Clone()
		{
			// FdtVersion cannot be cloned; any call throws.
			throw new NotImplementedException();
		}
		#endregion

    }
    
    /// <summary>
    /// Represents the wrapper for the XSD element idElement.
    /// </summary>
    [Serializable]
    public class IdElement : AbstractBaseElement, IIdElement
    {

        #region Members

        /// <summary>
        /// Protocol specific address of available data (value-string attribute).
        /// </summary>
        private readonly string value;
        
        private readonly string protocolSpecificName;

        /// <summary>
        /// Specifies how the data (value_strings) passed to the idElement in the CFF file should be interpreted.
        /// </summary>
        private readonly System.Collections.Generic.IList<IRegExpr> regExprList;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Value.
        /// </summary>
        public string Value
        {
            get {
                return this.value;
            }
        }

        /// <summary>
        /// Gets the ProtocolSpecificName.
        /// </summary>
        public string ProtocolSpecificName
        {
            get {
                return this.protocolSpecificName;
            }
        }

        /// <summary>
        /// Gets the RegExprList.
        /// </summary>
        public System.Collections.Generic.IList<IRegExpr> RegExprList
        {
            get {
                return this.regExprList;
            }
        }
        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Create instance of IdElement.
        /// </summary>
        /// <param name="resourceManager">IdentifierManager resource.</param>
        /// <param name="xmlReader">Reader.</param>
        /// <exception cref="System.ArgumentException">
        /// If XmlReader contains a wrong schema.
        /// </exception>
        public IdElement(ResourceManager resourceManager, XmlReader xmlReader, bool valueRequired)
			: base(resourceManager, xmlReader)
		{
			try
			{
				// The value attribute is optional unless valueRequired is true. When absent and
				// optional, it becomes an empty string.
				this.value = xmlReader.GetAttribute("ident:value");
				if (this.value == null)
				{
					if (valueRequired)
					{
						throw new ArgumentNullException("value");
					}
					this.value = String.Empty;
				}

				// protocolSpecificName is mandatory. Its absence is logged through the handler
				// below instead of reaching the caller.
				this.protocolSpecificName = xmlReader.GetAttribute("ident:protocolSpecificName");
				if (this.protocolSpecificName == null)
				{
					throw new ArgumentNullException("protocolSpecificName");
				}

				XmlReader newXmlReader = xmlReader.ReadSubtree();
				this.regExprList = new System.Collections.Generic.List<IRegExpr>();
				while (newXmlReader.Read())
				{
					// Only ident:RegExpr children are collected, in document order. Other elements
					// in the subtree are ignored.
					if ((xmlReader.NodeType == XmlNodeType.Element) &&
						(xmlReader.Name == "ident:RegExpr"))
					{
						this.regExprList.Add(new RegExpr(resourceManager, xmlReader));
					}
				}
				newXmlReader.Close();
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
			}
        }

        /// <summary>
        /// Create instance of IdElement.
        /// </summary>
        /// <param name="idElement">Copy constructor.</param>
        public IdElement(IdElement idElement)
			: base(idElement)
		{
            this.value = GetClonedString(idElement.Value);
			this.protocolSpecificName = GetClonedString(idElement.ProtocolSpecificName);
			// The list is new, but it holds the same IRegExpr objects as the source, so the
			// entries are shared with it.
			this.regExprList = new System.Collections.Generic.List<IRegExpr>(idElement.RegExprList);
        }

        #endregion

        #region Methods and Functions ICloneable

        /// <summary>
        /// Returns this object cloned
        /// </summary>
        public override object Clone()
        {
            return new IdElement(this);
        }
        #endregion

        #region Methods and Functions IBaseElement
        /// <summary>
        /// Writing an IdElement to XML is not supported.
        /// </summary>
        /// <param name="xmlWriter">XMLWriter.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // IdElement can only be read from XML; writing it always throws.
            throw new NotImplementedException("ScanIdentifications can not be written to XML.");
        }
        #endregion


    }
}
