/*
 * Wraps a DataSetFormats element holding at most one current format and any number of supported
 * formats, each kept as its own wrapper. The reading constructor walks the element's subtree and
 * builds a Current or Supported wrapper for each matching child. The copy constructor deep-clones
 * those children, and WriteInstanceToXml writes the current format first and the supported ones
 * after it. Current reads its dataSetID and description attributes and writes them back the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The data set formats of a device type: the current one and those it supports.
    /// </summary>
    [Serializable()]
    public class DataSetFormats : AbstractBaseElement, IDataSetFormats
    {
        /// <summary>
        /// Null until an fdt:Current element is read or copied. It stays null when the XML has
        /// none, and then nothing is written for it.
        /// </summary>
        private ICurrent current;
        /// <summary>
        /// Keeps supported formats in document order. The property hands out this same list, so
        /// changes made through it show up in the next write.
        /// </summary>
        private readonly List<ISupported> supporteds = new List<ISupported>();

        public ICurrent Current
        {
            get { return this.current; }
        }

        public IList<ISupported> Supporteds
        {
            get { return this.supporteds; }
        }

        public DataSetFormats(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The element tests below read the outer reader, which the subtree reader moves along
            // with it. The first Read lands on the DataSetFormats element itself, which matches
            // neither name.
            XmlReader childNodes = xmlReader.ReadSubtree();
            while (childNodes.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:Current")
                {
                    // Any fdt:Current in the subtree replaces an earlier one, so if there are two,
                    // only the last is kept.
                    this.current = new Current(this.resourceManager, xmlReader);
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:Supported")
                {
                    this.supporteds.Add(new Supported(this.resourceManager, xmlReader));
                }
            }
            // Closing the subtree reader leaves the outer reader on the end of this element, so
            // the caller can go on reading from there.
            childNodes.Close();
        }

        public DataSetFormats(DataSetFormats dataSetFormats)
            : base(dataSetFormats)
        {
            this.current = dataSetFormats.Current == null ? null : (ICurrent)dataSetFormats.Current.Clone();
            foreach (ISupported supported in dataSetFormats.Supporteds)
            {
                this.supporteds.Add((ISupported)supported.Clone());
            }
        }

        public override object Clone()
        {
            return new DataSetFormats(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "DataSetFormats", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            if (this.current != null)
            {
                this.current.WriteInstanceToXml(xmlWriter);
            }
            foreach (ISupported supported in this.supporteds)
            {
                supported.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
    }

    /// <summary>
    /// The data set format that the device type uses now.
    /// </summary>
    [Serializable()]
    public class Current : AbstractBaseElement, ICurrent
    {
        private Guid dataSetId;
        private string description;

        public Guid DataSetId
        {
            get { return this.dataSetId; }
        }

        public string Description
        {
            get { return this.description; }
        }

        public Current(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            string value = xmlReader.GetAttribute("dataSetID");
            if (!string.IsNullOrEmpty(value))
            {
                // Text that is not a valid Guid makes the Guid constructor throw. A missing or
                // empty attribute leaves the default Guid.
                this.dataSetId = new Guid(value);
            }
            this.description = xmlReader.GetAttribute("description");
        }

        public Current(Current current)
            : base(current)
        {
            this.dataSetId = current.DataSetId;
            this.description = current.Description;
        }

        public override object Clone()
        {
            return new Current(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "Current", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // Written every time, so a format read without dataSetID is written back with the
            // default Guid's text.
            xmlWriter.WriteAttributeString("dataSetID", this.dataSetId.ToString());
            if (this.description != null)
            {
                xmlWriter.WriteAttributeString("description", this.description);
            }
            xmlWriter.WriteEndElement();
        }
    }
}
