#region "Usings"

using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;

using IAbstractBaseElement = Syritia.Fdt.Container.XmlWrapper.IAbstractBaseElement;
using IBusInformation = Syritia.Fdt.Container.XmlWrapper.IBusInformation;
using IChannelReferences = Syritia.Fdt.Container.XmlWrapper.IChannelReferences;
using IDtmDevice = Syritia.Fdt.Container.XmlWrapper.IDtmDevice;
using IExportedVariables = Syritia.Fdt.Container.XmlWrapper.IExportedVariables;
using IInternalTopology = Syritia.Fdt.Container.XmlWrapper.IInternalTopology;

#endregion "Usings"

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{

    /// <summary>
    /// Representation of FDT XSD DtmDevice
    /// <para>
    /// a physical device supported by an FDT CommunicationServer.
    /// </para>
    /// <para>
    /// object criteria defined to maintain the correctness of the object-is always correct and
    /// not allowed to be set to null
    /// </para>
    /// </summary>
    [Serializable]
    public class DtmDevice : AbstractBaseReadWriteAccessElement, IDtmDevice
    {
        #region instance_variables
        /// <summary>
        /// backing fields for the list of bus informations
        /// </summary>
        private readonly IList<IBusInformation> busInformations;

        /// <summary>
        /// backing fields for channel references
        /// </summary>
        private IChannelReferences channelReferences;

        /// <summary>
        /// backing fields for internal topology
        /// </summary>
        private IInternalTopology internalTopology;

        /// <summary>
        /// backing fields for the list of exported variables
        /// </summary>
        private IExportedVariables exportedVariables;

        /// <summary>
        /// Mandatory tag attribute
        /// </summary>
        private string tag;

        /// <summary>
        /// Optional redundant attribute
        /// </summary>
        private bool? redundant;


        #endregion instance_variables

        #region auto_properties

        /// <summary>
        /// Mandatory list of zero or more elements for Bus information.
        /// </summary>
        public IList<IBusInformation> BusInformations
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusInformation.Get");
                return busInformations;
            }
        }

        /// <summary>
        /// Mandatory element for reference to the channels of the communication library.
        /// </summary>
        public IChannelReferences ChannelReferences
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelReferences.Get");
                return channelReferences;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelReferences.Set");
                channelReferences = value;
            }
        }

        /// <summary>
        /// optional element for the inner topology. More details are given in IInternalTopology .
        /// </summary>
        public IInternalTopology InternalTopology
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InternalTopology.Get");
                return internalTopology;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InternalTopology.Set");
                internalTopology = value;
            }
        }

        /// <summary>
        /// Flexible number of SignalExportedValue nodes under ExportedVariables Node. This can contain
        /// more than one Signal-Exported-Variables.  These should me iterated and the
        /// name is found by the SignalId associated with the each. 
        /// </summary>
        public IExportedVariables ExportedVariables
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ExportedVariables.Get");
                return exportedVariables;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ExportedVariables.Set");
                exportedVariables = value;
            }
        }

        /// <summary>
        /// Mandatory attribute.
        /// A uniqe number identifying the DTM instance. This number is allocated by the HostApplication.
        /// In case of a DTM objet in the catalog the tag represents the DTMs ClassID (CLSID).
        /// </summary>
        public string Tag
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Tag.Get");
                return tag;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Tag.Set");
                tag = value;
            }
        }

        /// <summary>
        /// Optional attribute set by DTM if starting in overwrite redundancy mode
        /// default = false
        /// </summary>
        public bool? Redundant
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Redundant.Get");
                return redundant;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Redundant.Set");
                redundant = value;
            }
        }

        #endregion auto_properties

        #region constructors

        /// <summary>
        /// Complete constructor
        /// </summary>
        /// <param name="resourceManager">all string constants are delivered via resource manager</param>
        /// <param name="nodeId">internal assigned node id - nodeId in a tree context </param>
        /// <param name="readAccess">optional attribute, defaults to true if value is unspecified</param>
        /// <param name="writeAccess">optional attribute, defaults to true if value is unspecified</param>
        /// <param name="tag">mandatory attribute</param>
        /// <param name="busInformations">optional list of bus informations</param>
        /// <param name="channelReferences">mandatory channel reference</param>
        /// <param name="internalTopology">optional internal topology</param>
        /// <param name="exportedVariables">optional exported variables</param>
        /// <param name="redundant">optional attribute</param>
        public DtmDevice(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess,
                         string tag, IList<IBusInformation> busInformations, IChannelReferences channelReferences,
                         IInternalTopology internalTopology, IExportedVariables exportedVariables, bool? redundant)
            : base(resourceManager, nodeId, readAccess, writeAccess)
        {
            // A null or empty tag is rejected here with a thrown exception. The XML constructor
            // only rejects a missing attribute.
            this.tag = tag;
            if ((this.tag == null) || (this.tag.Length < 1))
            {
                TraceWrapper.WriteMessageToLog
                    (traceSource, this.resourceManager, "ArgumentNullException.Tag");
                throw new ArgumentNullException("tag");
            }
            // The list and child objects are stored by reference, not copied, so later changes by
            // the caller are visible through this object. The shorter constructor passes null for
            // all of them, which leaves BusInformations null.
            this.busInformations = busInformations;
            this.channelReferences = channelReferences;
            this.internalTopology = internalTopology;
            this.exportedVariables = exportedVariables;
            this.redundant = redundant;
        }

        /// <summary>
        /// Constructor to only have mandatory information.
        /// </summary>
        /// <param name="resourceManager">all string constants are delivered via resource manager</param>
        /// <param name="nodeId">internal assigned node id - nodeId in a tree context </param>
        /// <param name="readAccess">optional attribute, defaults to true if value is unspecified</param>
        /// <param name="writeAccess">optional attribute, defaults to true if value is unspecified</param>
        /// <param name="tag">mandatory attribute</param>
        public DtmDevice(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess, string tag)
            : this(resourceManager, nodeId, readAccess, writeAccess,
                   tag, null, null, null, null, null)
        {

        }

        /// <summary>
        /// Constructor from xml
        /// </summary>
        /// <param name="resourceManager">all string constants are delivered via resource manager</param>
        /// <param name="xmlReader">xml reader from which this object will be serialized</param>
        public DtmDevice(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // The list is created before any attribute is read. This way BusInformations is
                // non-null for XML-built instances, even when parsing stops early. The capacity of
                // 5 is only a starting size.
                busInformations = new List<IBusInformation>(5);
                // The tag is looked up in the x-schema:FDTDataTypesSchema.xml namespace. A tag
                // without that namespace counts as missing, is logged, and skips redundant and all
                // child elements.
                tag = xmlReader.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");
                if (tag == null)
                {
                    throw new ArgumentNullException("tag");
                }
                string temp = xmlReader.GetAttribute("redundant");
                if (!string.IsNullOrEmpty(temp))
                {
                    // The value is parsed as a number, not as "true" or "false": "0" gives false
                    // and any other unsigned number gives true. Text such as "true" throws
                    // FormatException, which is not caught here.
                    redundant = Convert.ToBoolean(Convert.ToUInt32(temp));
                }
                // The subtree reader limits the loop to this element and its descendants, so
                // reading stops at this element's end tag.
                var xmlSubReader = xmlReader.ReadSubtree();
                while (xmlSubReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            // Only ChannelReferences is matched with the "fdt:" prefix. The other
                            // names are compared without a prefix, and elements with any other
                            // name are skipped.
                            case "fdt:ChannelReferences":
                                {
                                    channelReferences = new ChannelReferences(this.resourceManager, xmlReader);
                                    break;
                                }

                            case "BusInformation":
                                {
                                    // Every BusInformation element is added, so repeated elements
                                    // accumulate in document order. For the other child types, a
                                    // repeated element replaces the earlier one.
                                    busInformations.Add(new BusInformation(this.resourceManager, xmlReader));
                                    break;
                                }

                            case "InternalTopology":
                                {
                                    internalTopology = new InternalTopology(this.resourceManager, xmlReader);
                                    break;
                                }

                            case "ExportedVariables":
                                {
                                    exportedVariables = new ExportedVariables(this.resourceManager, xmlReader);
                                    break;
                                }
                        }
                    }
                }
                // Closing the subtree reader moves the outer reader to the end of this element,
                // ready for its next sibling.
                xmlSubReader.Close();
            }
            catch (ArgumentNullException argumentNullException)
            {
                TraceWrapper.WriteMessageToLog
                    (traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message);
                throw;
            }
        }

        /// <summary>
        /// <para> returns a deep-copy of the provided object </para>
        /// </summary>
        /// <param name="dtmDevice">
        /// <para> the object reference to be cloned and copied </para>
        /// </param>
        /// <returns>
        /// <para> deep-copy of the provided object is returned </para>
        /// </returns>
        public DtmDevice(DtmDevice dtmDevice)
            : base(dtmDevice)
        {
            // The tag is copied with GetClonedString rather than by sharing the reference.
            tag = GetClonedString(dtmDevice.Tag);
            IList<IBusInformation> temp = dtmDevice.BusInformations;
            int count;
            // A null source list leaves busInformations null in the copy, rather than creating an
            // empty list.
            if (temp != null)
            {
                count = temp.Count;
                busInformations = new List<IBusInformation>(count);
                for (int index = 0; index < count; index++)
                {
                    // Each element is cast to ICloneable, so an element that does not implement it
                    // throws InvalidCastException and the copy fails.
                    busInformations.Add((IBusInformation)temp[index].Clone());
                }
            }
            if (dtmDevice.ChannelReferences != null)
            {
                // The "as" cast gives null if Clone returns an object of another type. A null
                // source child stays null in the copy.
                channelReferences = dtmDevice.ChannelReferences.Clone() as IChannelReferences;
            }
            if (dtmDevice.InternalTopology != null)
            {
                internalTopology = dtmDevice.InternalTopology.Clone() as IInternalTopology;
            }
            if (dtmDevice.ExportedVariables != null)
            {
                exportedVariables = dtmDevice.ExportedVariables.Clone() as IExportedVariables;
            }
            redundant = dtmDevice.Redundant;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// <para> returns a deep-copy of this object </para>
        /// </summary>
        /// <returns>
        /// <para> deep-copy of the this object is returned </para>
        /// </returns>
        public override object Clone()
        {
            return new DtmDevice(this);
        }

        /// <summary>
        /// Write a XML representaion instance to the destination in the XML stream.
        /// </summary>
        /// <param name="xmlWriter"></param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter");
                throw new ArgumentNullException("xmlWriter");
            }
            xmlWriter.WriteStartElement("DtmDevice");
            WriteBaseAttributes(xmlWriter);
            // The tag is written with the "fdt" prefix in the same namespace the XML constructor
            // reads it from, so written output can be read back in.
            xmlWriter.WriteAttributeString("fdt", "tag", "x-schema:FDTDataTypesSchema.xml", this.tag);
            if (this.redundant != null)
            {
                // This writes 1 for true and 0 for false, which is the numeric form the XML
                // constructor expects. Nothing is written when the value is null.
                xmlWriter.WriteAttributeString("redundant", (Convert.ToUInt32(this.redundant)).ToString());
            }
            // Child elements are written in a fixed order: ChannelReferences, then every
            // BusInformation, then InternalTopology, then ExportedVariables. Null children and an
            // empty list produce no element.
            if (channelReferences != null)
                channelReferences.WriteInstanceToXml(xmlWriter);
            if ((busInformations != null) && (busInformations.Count > 0))
            {
                foreach (var vSection in busInformations)
                {
                    vSection.WriteInstanceToXml(xmlWriter);
                }
            }
            if (internalTopology != null)
            {
                internalTopology.WriteInstanceToXml(xmlWriter);
            }
            if (exportedVariables != null)
            {
                exportedVariables.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();

        }
        #endregion methods
    }
}
