/*
 * Holds version metadata for an FDT element: a required name plus an optional vendor, version,
 * descriptor and date, alongside the read and write access flags handled by its base type. It can
 * be built from explicit values, from the attributes of the current XML element, or as a copy of
 * another instance. WriteInstanceToXml writes the same attributes back as an
 * fdt:VersionInformation element. The date is read and written with the same yyyy-MM-dd pattern,
 * so only the calendar day survives a round trip.
 */
using System;
using System.Resources;
using System.Xml;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable()]
    public class VersionInformation :
        AbstractBaseReadWriteAccessElement,
        IVersionInformation
    {

        #region Attributes

        /// <summary>
        /// Null means there is no date attribute; when set, only its day part is ever written out.
        /// </summary>
        private DateTime? date;
        private string name;
        private string vendor;
        private string version;
        private string descriptor;

        #endregion Attributes

        #region Properties

        public DateTime? Date
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Time.Get", TraceEventType.Verbose);
                return date;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Time.Set", TraceEventType.Verbose);
                date = value;
            }
        }

        /// <summary>
        /// Only the constructors require a non-empty name; this setter stores any value, including
        /// null.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Set", TraceEventType.Verbose);
                this.name = value;
            }
        }

        public string Vendor
        {
            get
            {
                return this.vendor;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Vendor.Set", TraceEventType.Verbose);
                this.vendor = value;
            }
        }

        public string Version
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Version.Get", TraceEventType.Verbose);
                return version;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Version.Set", TraceEventType.Verbose);
                version = value;
            }
        }

        public string Descriptor
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Get", TraceEventType.Verbose);
                return descriptor;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Set", TraceEventType.Verbose);
                descriptor = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Throws ArgumentNullException for an empty name as well as a null one; the remaining
        /// values are optional and stored as given.
        /// </summary>
        public VersionInformation(
            ResourceManager resourceManager,
            string nodeId,
            bool readAccess,
            bool writeAccess,
            string name,
            string vendor,
            string version,
            string descriptor,
            DateTime? date) : base(resourceManager, nodeId, readAccess, writeAccess)
        {
            this.name = name;
            if ((this.name == null) || (this.name.Length < 1))
                throw new ArgumentNullException("name");
            this.vendor = vendor;
            this.version = version;
            this.descriptor = descriptor;
            this.date = date;
        }

        public VersionInformation(
            ResourceManager resourceManager,
            XmlReader xmlReader) : base(resourceManager, xmlReader)
        {
            // Reads attributes of the current element only; no child nodes are read here.
            this.name = xmlReader.GetAttribute("name");
            if ((this.name == null) || (this.name.Length < 1))
                throw new ArgumentNullException("name");
            this.vendor = xmlReader.GetAttribute("vendor");
            this.version = xmlReader.GetAttribute("version");
            string dateAsString = xmlReader.GetAttribute("date");
            // XmlConvert.ToDateTime with an exact pattern throws FormatException for any other
            // layout, such as a value that includes a time part.
            if (!String.IsNullOrEmpty(dateAsString))
                date = XmlConvert.ToDateTime(dateAsString, "yyyy-MM-dd");
            this.descriptor = xmlReader.GetAttribute("descriptor");
        }

        /// <summary>
        /// Copy constructor: base(versionInformation) copies the access data first, and each
        /// optional field is copied only when the source holds a value, leaving the rest null.
        /// </summary>
        public VersionInformation(
            VersionInformation versionInformation) : base(versionInformation)
        {
            this.name = versionInformation.Name.Clone() as string;
            if (versionInformation.Vendor != null)
                vendor = versionInformation.Vendor.Clone() as string;
            if (versionInformation.Version != null)
                version = versionInformation.Version.Clone() as string;
            if (versionInformation.Descriptor != null)
                descriptor = versionInformation.Descriptor.Clone() as string;
            if (versionInformation.Date.HasValue)
                date = new DateTime(versionInformation.Date.Value.Ticks);
        }
        #endregion Constructors

        #region methods

        public override object Clone()
        {
            return new VersionInformation(this);
        }

        /// <summary>
        /// Writes name every time and each optional attribute only when it has content, so empty
        /// strings and missing values produce the same output.
        /// </summary>
        public override void WriteInstanceToXml(
            XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            xmlWriter.WriteStartElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter,true);
            xmlWriter.WriteAttributeString("name", name);
            if ((vendor != null) && (vendor.Length > 0))
                xmlWriter.WriteAttributeString("vendor", vendor);
            if ((version != null) && (version.Length > 0))
                xmlWriter.WriteAttributeString("version", version);
            if (date.HasValue)
                xmlWriter.WriteAttributeString("date", XmlConvert.ToString(date.Value, "yyyy-MM-dd"));
            if ((descriptor != null) && (descriptor.Length > 0))
                xmlWriter.WriteAttributeString("descriptor", descriptor);
            xmlWriter.WriteEndElement();
        }

        #endregion methods
    }
}
