/*
 * Holds the IO entries of an IOs element in document order and exposes them by index, count and
 * enumeration, and as the live list through the IO property. The XmlReader constructor builds one
 * IO for each IO element in the subtree, and each IO consumes its own subtree. The node-id
 * constructor starts empty; Device uses it when no IOs element was read. Writing emits the element
 * followed by each IO in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class IOs : AbstractBaseElement, IFdtFaIOs
    {
        public const string XmlElementTag = "IOs";

        /// <summary>
        /// Readonly, so the list object stays the same for the instance's lifetime; only its
        /// contents change.
        /// </summary>
        private readonly IList<IFdtFaIO> _ioList = new List<IFdtFaIO>();

        public IFdtFaIO this[int index]
        {
            get { return _ioList[index]; }
        }

        #region IEnumerable members

        public int Count
        {
            get { return _ioList.Count; }
        }

        public IEnumerator<IFdtFaIO> GetEnumerator()
        {
            return _ioList.GetEnumerator();
        }

        #region IEnumerable members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns the backing list itself, so changes made through it show up in Count, the
        /// indexer and the written XML.
        /// </summary>
        public IList<IFdtFaIO> IO
        {
            get { return _ioList; }
        }

        public IOs(ResourceManager resourceManager, String nodeId)
            : base(resourceManager, nodeId)
        {

        }

        public IOs(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            var xr = xmlReader.ReadSubtree();
            while (xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element) continue;

                // Compared with the qualified name, so only an unprefixed IO element is read and
                // other elements are ignored.
                if (xr.Name == "IO")
                {
                    var faIo = new IO(this.resourceManager, xr);
                    this._ioList.Add(faIo);
                }
            }
            xr.Close();
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);

            base.WriteBaseAttributes(xmlWriter, true);

            // Walks the backing list through this class's enumerator, keeping insertion order.
            foreach (var faIo in this)
            {
                faIo.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        #region ICloneable members

        public override object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
