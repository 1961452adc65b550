/*
 * Reads and writes a DeviceStatus element, which holds at most one StatusRun and one StatusDiag
 * child. The XmlReader constructor walks the element's subtree and builds each child from the
 * sub-reader positioned on it. It then fills any missing child with an empty instance built from a
 * null node id, so after construction both properties are non-null. WriteInstanceToXml emits the
 * element and its base attributes, then always writes StatusRun before StatusDiag, whatever order
 * the input had.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class DeviceStatus : AbstractBaseElement, IFdtFaDeviceStatus
    {
        public const string XmlElementTag = "DeviceStatus";

        #region Public members

        /// <summary>
        /// StatusRun element.
        /// </summary>
        public IFdtFaStatusRun StatusRun { get; private set; }

        /// <summary>
        /// StatusDiag element.
        /// </summary>
        public IFdtFaStatusDiag StatusDiag { get; private set; }

        #endregion

        public DeviceStatus(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // ReadSubtree limits reading to this element and its descendants; closing it
                // leaves the caller's reader on this element's end tag, so the parent's loop
                // carries on after it.
                var xr = xmlReader.ReadSubtree();
                while (xr.Read())
                {
                    if (xr.NodeType != XmlNodeType.Element) continue;

                    // Matched on the qualified name, so a prefixed element would not match;
                    // unknown names are skipped, and a repeated child replaces the one read before
                    // it.
                    switch (xr.Name)
                    {
                        case "StatusRun":
                            this.StatusRun = new StatusRun(this.resourceManager, xr);
                            break;

                        case "StatusDiag":
                            this.StatusDiag = new StatusDiag(this.resourceManager, xr);
                            break;
                    }
                }

                xr.Close();
            }
            finally
            {
                // The finally block also runs when a child constructor throws, so the defaults are
                // set before the exception leaves.
                if (this.StatusRun == null) this.StatusRun = new StatusRun(resourceManager, (string)null);
                if (this.StatusDiag == null) this.StatusDiag = new StatusDiag(resourceManager, (string)null);
            }
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // A null writer is logged as an error before the ArgumentNullException is thrown.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            
            xmlWriter.WriteStartElement(XmlElementTag);

            base.WriteBaseAttributes(xmlWriter, true);

            if (this.StatusRun != null) this.StatusRun.WriteInstanceToXml(xmlWriter);
            if (this.StatusDiag != null) this.StatusDiag.WriteInstanceToXml(xmlWriter);
            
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
