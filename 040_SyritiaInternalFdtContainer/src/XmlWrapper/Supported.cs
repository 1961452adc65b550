/*
 * Holds one FDT "Supported" entry (a data set GUID, an optional description and a level of
 * support) and converts it to and from an fdt:Supported XML element. Instances are built either
 * from values, where the level defaults to Full, or from an XmlReader positioned on the element.
 * Clone goes through the copy constructor, and WriteInstanceToXml writes the element back. After
 * construction the three fields can only be read, never changed, and each getter emits a verbose
 * trace message.
 */
using System;
using System.Xml;
using Syritia.Fdt.Container;
using readFdt = Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class Supported : AbstractBaseElement, readFdt.ISupported, readFdt.IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Set to Full both by the four-argument constructor and by the XML constructor when no
        /// level can be read.
        /// </summary>
        private LevelOfSupport levelOfSupport;                      // Attribute
        /// <summary>
        /// Required in XML. If it is missing, the XML constructor leaves this and the other fields
        /// at their defaults.
        /// </summary>
        private Guid dataSetId;                                     // Attribute
        /// <summary>
        /// Optional. It may stay null, and it is only written out when it holds at least one
        /// character.
        /// </summary>
        private string description;                                 // Attribute
        #region --- Properties ---
        public LevelOfSupport LevelOfSupport
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.LevelOfSupport.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.levelOfSupport;
            }
        }
        public Guid DataSetId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.DataSetId.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.dataSetId;
            }
        }
        public string Description
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Description.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.description;
            }
        }
        #endregion

        /// <summary>
        /// Main value constructor. The other value constructor delegates here, and no argument is
        /// validated.
        /// </summary>
        public Supported(System.Resources.ResourceManager resourceManager, string nodeId, Guid dataSetId, string description, LevelOfSupport levelOfSupport)
            : base(resourceManager, nodeId)
        {
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Supported.Supported", nodeId, System.Diagnostics.TraceEventType.Verbose);
            this.dataSetId = dataSetId;
            this.description = description;
            this.levelOfSupport = levelOfSupport;
        }

        /// <summary>
        /// Same as the main constructor, but with the level of support fixed to Full.
        /// </summary>
        public Supported(System.Resources.ResourceManager resourceManager, string nodeId, Guid dataSetId, string description)
            : this(resourceManager, nodeId, dataSetId, description, LevelOfSupport.Full)
        {
        }

        /// <summary>
        /// Reads the attributes of the current element without moving the reader. The order
        /// matters: dataSetID is read first, so when it is absent the thrown exception skips the
        /// level and description reads, and all three fields keep their defaults.
        /// </summary>
        public Supported(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                object o;
                string s;

                // An absent or empty attribute throws ArgumentNullException, which the catch below
                // logs instead of passing on. A malformed GUID makes new Guid throw
                // FormatException, which is not caught here.
                s = xmlReader.GetAttribute("dataSetID");
                if (string.IsNullOrEmpty(s))
                    throw new System.ArgumentNullException("dataSetID");
                this.dataSetId = new Guid(s);

                // The attribute is looked up by its prefixed name, while WriteInstanceToXml writes
                // it unprefixed. A null result means no enum value was obtained, and Full is used
                // instead.
                o = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "fdt:levelOfSupport", typeof(LevelOfSupport), false);
                if (o != null)
                    this.levelOfSupport = (LevelOfSupport)o;
                else
                    this.levelOfSupport = LevelOfSupport.Full;

                // GetAttribute returns null when the attribute is absent, so the description stays
                // null.
                this.description = xmlReader.GetAttribute("description");
            }
            catch (System.ArgumentNullException ane)
            {
                // Logged with a null resource manager and not rethrown, so the object is still
                // created, with default field values.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy Constructor which initializes the class with the value of <code>Supported</code>.
        /// </summary>
        /// <param name="supported">a instance of <code>Supported</code></param>
        public Supported(Supported supported)
            :
            base(supported)
        {
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Supported.Supported", nodeId, System.Diagnostics.TraceEventType.Verbose);

            // Guid and enum are value types, so plain assignment copies them. Only the description
            // string is copied through Clone, and it is left null when the source is null.
            this.dataSetId = supported.DataSetId;                   // Guid: no clone necessary
            if (supported.Description != null)
                this.description = supported.Description.Clone() as string;
            this.levelOfSupport = supported.LevelOfSupport;         // enum: no clone necessary
        }
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // Deep copy through the copy constructor.
            return new Supported(this);
        }

        /// <summary>
        /// Writes the start element, the base attributes, then dataSetID, levelOfSupport and, when
        /// present, description, and closes the element. A null writer is logged and then rethrown
        /// as ArgumentNullException.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // start the root element "Supported"
            xmlWriter.WriteStartElement("fdt", "Supported", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);

            // Guid.ToString() gives the hyphenated 32-digit form; it is lowered here so the output
            // is always lowercase.
            xmlWriter.WriteAttributeString("dataSetID", this.dataSetId.ToString().ToLower());
            // Writes the enum member name, for example "Full".
            xmlWriter.WriteAttributeString("levelOfSupport", this.levelOfSupport.ToString());
            // An empty description is left out, so reading it back gives null rather than an empty
            // string.
            if (this.description != null && this.description.Length > 0) // do not serialize a empty description
                xmlWriter.WriteAttributeString("description", this.description);

            // end the root element "Supported"
            xmlWriter.WriteEndElement();
        }
    }
}
