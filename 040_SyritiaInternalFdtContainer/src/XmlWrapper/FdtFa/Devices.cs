/*
 * Holds the Device entries of a Devices element in document order and exposes them by index, count
 * and enumeration, and as the live list through DeviceList. The XmlReader constructor builds a
 * Device from each Device element it meets. Each Device consumes its own subtree, so nested Device
 * elements under another Device end up in that device's own Devices rather than here. The node-id
 * constructor starts with an empty list. Writing emits the element and then each device in list
 * order, so reading and then writing keeps device order.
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
    public class Devices : AbstractBaseElement, IFdtFaDevices
    {
        public const string XmlElementTag = "Devices";

        /// <summary>
        /// Readonly, so the list object is never replaced; it grows only through the XmlReader
        /// constructor or through callers using DeviceList.
        /// </summary>
        private readonly IList<IFdtFaDevice> _deviceList = new List<IFdtFaDevice>();

        #region Public members

        public IFdtFaDevice this[int index]
        {
            // An index outside 0..Count-1 throws from the underlying list.
            get { return _deviceList[index]; }
        }

        #region IEnumerable<IFdtFaDevice> members

        public int Count
        {
            get { return _deviceList.Count; }
        }

        public IEnumerator<IFdtFaDevice> GetEnumerator()
        {
            return _deviceList.GetEnumerator();
        }

        #region IEnumerable members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns the backing list itself, so a caller's additions or removals change what Count,
        /// the indexer and WriteInstanceToXml see.
        /// </summary>
        public IList<IFdtFaDevice> DeviceList
        {
            get { return _deviceList; }
        }
        #endregion

        /// <summary>
        /// Leaves the list empty; writing such an instance gives a Devices element with no
        /// children.
        /// </summary>
        public Devices(ResourceManager resourceManager, String nodeId)
            : base(resourceManager, nodeId)
        {

        }

        public Devices(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            var xr = xmlReader.ReadSubtree();
            while (xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element) continue;

                // Only elements named exactly Device are read; any other element in the subtree is
                // passed over.
                if (xr.Name == Device.XmlElementTag)
                {
                    var faDevice = new Device(this.resourceManager, xr);
                    this._deviceList.Add(faDevice);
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

            // Uses this class's enumerator, which walks the backing list in order.
            foreach (var faDevice in this)
            {
                faDevice.WriteInstanceToXml(xmlWriter);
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
