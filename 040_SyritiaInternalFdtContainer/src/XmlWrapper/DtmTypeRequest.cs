/*
 * Wraps an FDT type request, an FDT root element holding one DTM device type, and converts it
 * between XML text and objects. CreateInstance turns text into a reader, optionally validated
 * against the type request schema, and passes the reader to the reading constructor once it is on
 * FDT. That constructor picks out the fdt:DtmDeviceType child. WriteInstanceToXml writes the FDT
 * element back. ToString wraps that output and swaps the bare root tag for one that declares the
 * schemas. Other constructors take an existing device type, build a new DtmDeviceType from parts,
 * or make a deep copy for Clone.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Resources;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.XPath;

	[Serializable]
	public class DtmTypeRequest: AbstractBaseDocumentElement
	{
		#region Properties

		private IDtmDeviceType dtmDeviceType;

		public IDtmDeviceType DtmDeviceType
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "Property.DtmDeviceType.Get", TraceEventType.Verbose);
				return this.dtmDeviceType;
			}
			// The setter accepts null, unlike the constructors; WriteInstanceToXml then writes an
			// FDT element with no device type child.
			set
			{
				TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "Property.DtmDeviceType.Set", TraceEventType.Verbose);
				this.dtmDeviceType = value;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// A null device type raises an ArgumentException, not an ArgumentNullException, so the
		/// catch below does not log it and it leaves the constructor.
		/// </summary>
		public DtmTypeRequest(ResourceManager resourceManager, string nodeId, IDtmDeviceType dtmDeviceType):
			base(resourceManager, nodeId)
		{
			try
			{
                this.dtmDeviceType = dtmDeviceType;
                if (this.dtmDeviceType == null)
                {
                    throw new ArgumentException("dtmDeviceType");
                }
			}
			catch (ArgumentNullException argumentNullException)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
			}
		}

		/// <summary>
	    /// This is a special constructor for the FDT container for easy generation of a DTM type request.
	    /// </summary>
        public DtmTypeRequest(ResourceManager resourceManager, string nodeId, string nodeIdDtmDeviceType, 
                              IVersionInformation versionInformation, ISupportedLanguages supportedLanguages):
			base(resourceManager, nodeId)
		{
            this.dtmDeviceType =new DtmDeviceType(resourceManager, nodeIdDtmDeviceType, versionInformation, supportedLanguages);
        }

        /// <summary>
        /// Passes null as both the request node id and the device type node id to the five-argument
        /// constructor.
        /// </summary>
        public DtmTypeRequest(ResourceManager resourceManager, 
                              IVersionInformation versionInformation, ISupportedLanguages supportedLanguages):
            this(resourceManager, null, null, versionInformation, supportedLanguages)
        {
        }

        public DtmTypeRequest(ResourceManager resourceManager, XmlReader xmlReader) :
			base (resourceManager, xmlReader)
		{
            // The reader must sit on the FDT element. The loop advances through the subtree reader
            // but tests xmlReader, which the subtree reader moves along with it. An
            // fdt:DtmDeviceType element becomes the device type, and every other element goes to
            // ReadBaseElements.
            XmlReader subtreeReader = xmlReader.ReadSubtree();
            
            while (subtreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "fdt:DtmDeviceType")
                    {
                        this.dtmDeviceType = new DtmDeviceType(this.resourceManager, xmlReader);
                    }
                    else
                    {
                        ReadBaseElements(xmlReader);
                    }
                }
            }
            subtreeReader.Close();

			// An FDT element with no fdt:DtmDeviceType child fails here with an ArgumentException,
			// which CreateInstance does not catch.
			if (this.dtmDeviceType == null)
			{
				throw new ArgumentException();
			}
		}
		#endregion

		#region Copy Constructor
		public DtmTypeRequest(DtmTypeRequest dtmTypeRequest) :
			base(dtmTypeRequest)
		{
			// The device type is deep copied through Clone rather than shared; a clone that is not
			// an IDtmDeviceType leaves the field null.
			if (dtmTypeRequest.dtmDeviceType != null)
			{
				this.dtmDeviceType = dtmTypeRequest.DtmDeviceType.Clone() as IDtmDeviceType;
			}
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return new DtmTypeRequest(this);
		}
		#endregion

		#region WriteInstanceToXml
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			// The root is written as plain FDT, and ToString depends on that when it replaces the
			// literal <FDT> tag.
			xmlWriter.WriteStartElement("FDT"); 
			WriteBaseAttributes(xmlWriter);

			if (this.dtmDeviceType != null)
			{
				this.dtmDeviceType.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();
		}
		#endregion

		#region ToString
		/// <summary>
		/// Overriden method to provide a string representation of this document element.
		/// </summary>
		/// <returns>A string representing the TypeRequest document element.</returns>
        public override string ToString()
		{
			// Serializes through WriteInstanceToXml with tab indentation and one attribute per
			// line, then edits the text. If an ArgumentNullException occurs, whatever the builder
			// holds at that point is returned.
			StringBuilder stringBuilder = new StringBuilder();

			try
			{
				XmlWriter writer;

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.IndentChars = "\t";
				settings.Encoding = Encoding.UTF8;
                settings.NewLineOnAttributes = true;

				writer = XmlWriter.Create(stringBuilder, settings);
				WriteInstanceToXml(writer);
				writer.Flush();
				writer.Close();

				// A writer over a StringBuilder declares utf-16 whatever the Encoding setting
				// says, so that attribute is cut from the declaration.
				stringBuilder.Replace(" encoding=\"utf-16\"", "");

                // The bare <FDT> start tag is replaced by the text
                // CreateFirstElementWithSchemaText builds from the root name, the type request
                // schema, the fdt prefix and the data types schema.
                string firstElement = CreateFirstElementWithSchemaText("FDT", "x-schema:TypeRequestSchema.xml",
                                                                             "fdt", 
                                                                             "x-schema:FDTDataTypesSchema.xml");
                stringBuilder.Replace("<FDT>", firstElement);
			}
			catch (ArgumentNullException argumentNullException)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", argumentNullException.Message, TraceEventType.Error);
			}

			return stringBuilder.ToString();
		}

        #endregion

        #region CreateInstance
        /// <summary>
        /// Returns null when the text is null or empty or has no FDT element; the empty case is
        /// only logged. Other failures, such as malformed XML, a validation error or a missing
        /// device type, propagate to the caller.
        /// </summary>
        public static DtmTypeRequest CreateInstance(string fdtXmlContent, string xmlSchemaDirectoryPath, bool validate)
		{
			DtmTypeRequest ret = null;

			try
			{
				XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();

				if (string.IsNullOrEmpty(fdtXmlContent))
				{
					throw new ArgumentNullException("fdtXmlContent");
				}

				string xmlTypeRequestSchemaFilename = "x-schema:TypeRequestSchema.xml";

				if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
				{
					StringBuilder xmlSchemaFilenameStringBuilder = new StringBuilder();
					xmlSchemaFilenameStringBuilder.Append(xmlSchemaDirectoryPath);
					xmlSchemaFilenameStringBuilder.Append("\\");
					// Substring(9) strips the x-schema: prefix, so directory C:\Schemas gives
					// C:\Schemas\TypeRequestSchema.xml, while the full x-schema name is passed as
					// the schema's target namespace.
					xmlSchemaFilenameStringBuilder.Append(xmlTypeRequestSchemaFilename.Substring(9));

					if (File.Exists(xmlSchemaFilenameStringBuilder.ToString()))
					{
						// A schema is only loaded when the file exists. The settings turn on
						// schema validation only when validate is set.
						xmlSchemaSet.Add(xmlTypeRequestSchemaFilename, xmlSchemaFilenameStringBuilder.ToString());
					}
				}

				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.IgnoreWhitespace = true;
				readerSettings.IgnoreComments = true;
				readerSettings.IgnoreProcessingInstructions = true;
				readerSettings.Schemas = xmlSchemaSet;
				if (validate)
				{
					readerSettings.ValidationType = ValidationType.Schema;
				}

				XmlReader xmlReader = XmlReader.Create(new StringReader(fdtXmlContent), readerSettings);
				
				// Moves to the first FDT element anywhere in the text; the request is then built
				// with a null resource manager.
				if (xmlReader.ReadToDescendant("FDT"))
				{
					ret = new DtmTypeRequest(null, xmlReader);
				}

				xmlReader.Close();
			}
			catch (ArgumentNullException argumentNullException)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", argumentNullException.Message, TraceEventType.Error);
			}

			return ret;
		}

        /// <summary>
        /// Parses without validation; a schema in the given directory is still loaded into the set.
        /// </summary>
        public static DtmTypeRequest CreateInstance(string fdtXmlContent, string xmlSchemaDirectoryPath)
        {
            return CreateInstance(fdtXmlContent, xmlSchemaDirectoryPath, false);
        }

        public static DtmTypeRequest CreateInstance(string fdtXmlContent)
        {
            return CreateInstance(fdtXmlContent, null, false);
        }
        #endregion
    }
}
