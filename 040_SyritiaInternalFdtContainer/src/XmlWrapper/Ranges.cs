using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary> 
    /// Class <c>Ranges</c> 
    /// </summary>
    [Serializable]
    public class Ranges : AbstractBaseReadWriteAccessElement ,IRanges
    {
        #region PrivateFields
        /// <summary>
        /// Never null: the value constructor rejects null and the other two constructors always
        /// build a new list.
        /// </summary>
        private readonly IList<IRange> rangeList;
        #endregion

        #region PublicProperties
        /// <summary>
        /// Returns a list with ranges.
        /// </summary>
        public IList<IRange> RangeList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.RangeList.Get",
                    TraceEventType.Verbose);
                return this.rangeList;
            }
        }       
        #endregion

        #region Constructor
        /// <summary>
        ///  Default constructor, pico constructor.
        /// </summary>
        public Ranges(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess, IList<IRange> rangeList)
            : base(resourceManager, nodeId, readAccess, writeAccess)
        {
            // Traces the read and write access flags before the null check, so they are logged
            // even when the constructor then throws.
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Ranges.Ranges", readAccess.ToString(), "Ranges.Ranges", writeAccess.ToString(), TraceEventType.Verbose);

            this.rangeList = rangeList;

            // The null check comes after the assignment, but construction fails either way, so no
            // instance ever holds a null list. An empty list is accepted here, unlike the XML
            // constructor.
            if (this.rangeList == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.RangeList", TraceEventType.Error);
                throw new ArgumentNullException("rangeList");
            }
        }        

        /// <summary>
        /// Creates the ranges element based on information parsed from XML.
        /// </summary>
        /// <remarks>
        /// When Ranges object is created, then it is assumed that when the method is called, that the <see cref="System.Xml.XmlReader"/>
        /// is positioned on start element ranges element. When a method has returned control to its caller the <see cref="System.Xml.XmlReader"/>
        /// on end element of ranges element.
        /// </remarks>
        public Ranges(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.rangeList = new List<IRange>(5);

            // The subtree reader and xmlReader share one position. That is why the loop tests
            // xmlReader and passes it to Range, which then reads the current fdt:Range element.
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                // The name is compared literally, including the "fdt" prefix. A Range element in
                // the same namespace under another prefix is skipped.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:Range")
                {
                    this.rangeList.Add(new Range(this.resourceManager, xmlReader));
                }
            }
            subTreeReader.Close();

            // The XML form needs at least one Range. An empty Ranges element is rejected with
            // ArgumentNullException, even though no null is involved.
            if(this.rangeList.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Range", TraceEventType.Error);
                throw new ArgumentNullException("rangeList");                
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <remarks>
        /// <para>Need to clone ReadAccess and WriteAccess since it has these member</para>
        /// </remarks> 
        public Ranges(Ranges ranges)
            : base(ranges)
        {
            this.rangeList = new List<IRange>();

            foreach (Range range in ranges.RangeList)
            {
                this.rangeList.Add(range.Clone() as IRange);
            }
        }
        #endregion

        #region Methods
        #region ICloneable members
        /// <summary>
        /// Implements <see cref="System.ICloneable"/>. 
        /// </summary>
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new Ranges(this);
        }
        #endregion

        #region write to xml stuff        
        /// <summary>
        /// Writes this instance and its nested elements as xml to the supplied <c>XmlWriter</c>.
        /// </summary>        
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("fdt", "Ranges", "x-schema:FDTDataTypesSchema.xml");

            // The base attributes are written before the child elements, because XmlWriter only
            // accepts attributes while the start tag is still open.
            base.WriteBaseAttributes(xmlWriter, true);            
            
            foreach(IRange range in rangeList)
            {
                range.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
        #endregion


        #endregion

    }
}
