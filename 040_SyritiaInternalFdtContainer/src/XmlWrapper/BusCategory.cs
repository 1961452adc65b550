using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Defines which type of bus (communication type) is supported by a device and which physical layer is supported.
    /// </summary>
    [Serializable()]
    public class BusCategory : AbstractBaseElement, IBusCategory
    {
        /// <summary>
        /// Keeps whatever list the caller passed, so the caller and this object share it; may be
        /// null when built from the value constructor with null.
        /// </summary>
        private readonly IList<ICommunicationTypeEntry> communicationTypeEntries;
        private readonly IList<IPhysicalLayer> physicalLayers;
        /// <summary>
        /// Set only by the constructors; there is no setter, so a bus category keeps its GUID for
        /// its lifetime.
        /// </summary>
        private Guid busCategoryValue;
        private string busCategoryName;

        /// <summary>
        /// Gets the GUID of the bus category, which is defined in the FDT specification. 
        /// A GUID is a 128-Bit number that is unique.
        /// </summary>
        public Guid BusCategoryValue
        {
            get
            {
                return busCategoryValue;
            }
        }

        /// <summary>
        /// Gets or sets a user-defined name for the bus category. This can be used to easily identify the category of bus by the user.
        /// </summary>
        public string BusCategoryName
        {
            get
            {
                // Callers and the writer never see null from this getter, so an unset name reads
                // as an empty string.
                if (busCategoryName == null)
                {
                    return string.Empty;
                }
                return busCategoryName;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusCategoryName.Set", System.Diagnostics.TraceEventType.Verbose);
                busCategoryName = value;
            }
        }

        /// <summary>
        /// Gets the communication types this bus category supports or is required, 
        /// if any is present or the bus category supports any of them.
        /// </summary>
        public IList<ICommunicationTypeEntry> CommunicationTypeEntries
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.CommunicationTypeEntries.Get", System.Diagnostics.TraceEventType.Verbose);
                return communicationTypeEntries;
            }
        }

        /// <summary>
        /// Gets the physical layer supported by this bus category.
        /// </summary>
        public IList<IPhysicalLayer> PhysicalLayers
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.PhysicalLayer.Get", System.Diagnostics.TraceEventType.Verbose);
                return physicalLayers;
            }
        }

        /// <summary>
        /// Communication type required
        /// </summary>
        public bool Required
        {
            get
            {
                // Starts false so that a non-empty list with no Required entry reports false.
                bool required = false;

                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Required.Get", System.Diagnostics.TraceEventType.Verbose);

                // Every entry is cast to CommunicationTypeEntry, so an entry of another
                // ICommunicationTypeEntry implementation throws InvalidCastException here.
                if (communicationTypeEntries != null && communicationTypeEntries.Count > 0)
                {
                    foreach (ICommunicationTypeEntry communicationTypeEntry in communicationTypeEntries)
                    {
                        if (((CommunicationTypeEntry)communicationTypeEntry).CommunicationType == CommunicationType.Required)
                        {
                            required = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A null or empty list counts as required, while Supported reports false for
                    // the same case, so the two properties are not complements.
                    required = true;
                }
                return required;
            }
        }

        /// <summary>
        /// Communication type supported
        /// </summary>
        public bool Supported
        {
            get
            {
                bool supported = false;

                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Supported.Get", System.Diagnostics.TraceEventType.Verbose);

                // Unlike Required, a null or empty list yields false here.
                if (communicationTypeEntries != null && communicationTypeEntries.Count > 0)
                {
                    foreach (ICommunicationTypeEntry communicationTypeEntry in communicationTypeEntries)
                    {
                        if (((CommunicationTypeEntry)communicationTypeEntry).CommunicationType == CommunicationType.Supported)
                        {
                            supported = true;
                            break;
                        }
                    }
                }
                return supported;
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusCategory"/> object.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager which should be used.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="busCategoryValue">Uniquely identifies the bus category.</param>
        /// <param name="busCategoryName">User-defined name of the bus category.</param>
        /// <param name="communicationTypeEntries">List of supported/required communication types or null
        /// </param>
        /// <param name="physicalLayers">list of physicalLayers or null.</param>
        public BusCategory(ResourceManager resourceManager,
            string nodeId,
            Guid busCategoryValue,
            string busCategoryName,
            IList<ICommunicationTypeEntry> communicationTypeEntries,
            IList<IPhysicalLayer> physicalLayers)
            : base(resourceManager, nodeId)
        {
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "BusCategory.BusCategory", System.Diagnostics.TraceEventType.Verbose);
            this.busCategoryValue = busCategoryValue;
            this.busCategoryName = busCategoryName;

            this.communicationTypeEntries = communicationTypeEntries;
            this.physicalLayers = physicalLayers;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusCategory"/> object.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager which should be used.</param>
        /// <param name="xmlReader">Reader containing the xml-data for this bus category.</param>
        public BusCategory(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Lists are created before any check, so even a failed read leaves empty, non-null
                // lists rather than null ones.
                communicationTypeEntries = new List<ICommunicationTypeEntry>(5);
                physicalLayers = new List<IPhysicalLayer>(5);
                string busCategoryGUIDString = xmlReader.GetAttribute("busCategory");
                // A missing or empty busCategory attribute throws, which the catch below logs and
                // swallows, leaving the GUID at Guid.Empty and the name null.
                if (string.IsNullOrEmpty(busCategoryGUIDString))
                {
                    throw new ArgumentNullException("busCategoryValue");
                }
                else
                {
                    // A value that is not a valid GUID throws FormatException, which the catch
                    // below does not handle, so it reaches the caller.
                    busCategoryValue = new Guid(busCategoryGUIDString);
                    busCategoryName = xmlReader.GetAttribute("busCategoryName");
                    // The subtree reader confines the loop to this element, but NodeType and Name
                    // are read from the outer reader, which moves in step with it.
                    XmlReader subTreeReader = xmlReader.ReadSubtree();
                    while (subTreeReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            switch (xmlReader.Name)
                            {
                                case "fdt:CommunicationTypeEntry":
                                    // Child elements are matched by their prefixed name, so a
                                    // CommunicationTypeEntry written under another prefix is
                                    // skipped.
                                    communicationTypeEntries.Add(new CommunicationTypeEntry(this.resourceManager, xmlReader));
                                    break;
                                case "fdt:PhysicalLayer":
                                    physicalLayers.Add(new PhysicalLayer(this.resourceManager, xmlReader));
                                    break;
                            }
                        }
                    }
                    subTreeReader.Close();
                }
            }
            catch (ArgumentNullException ex)
            {
                // Only the missing-attribute case lands here; construction then completes with an
                // unset GUID instead of failing.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="buscategory">Bus category object to copy</param>
        public BusCategory(BusCategory buscategory)
            : base(buscategory)
        {
            // Round-trips the GUID through its string form; since Guid is a value type, the result
            // equals the source value.
            busCategoryValue = new Guid(GetClonedString(buscategory.BusCategoryValue.ToString()));
            busCategoryName = GetClonedString(buscategory.BusCategoryName);
            // The copy always gets non-null lists, even when the source holds null.
            communicationTypeEntries = new List<ICommunicationTypeEntry>();
            if (buscategory.CommunicationTypeEntries != null)
            {
                foreach (ICommunicationTypeEntry item in buscategory.CommunicationTypeEntries)
                {
                    // An entry that is not a CommunicationTypeEntry after cloning is added as null
                    // because of the as-cast.
                    communicationTypeEntries.Add(item.Clone() as CommunicationTypeEntry);
                }
            }
            physicalLayers = new List<IPhysicalLayer>();
            if (buscategory.PhysicalLayers != null)
            {
                foreach (IPhysicalLayer item in buscategory.PhysicalLayers)
                {
                    physicalLayers.Add(item.Clone() as IPhysicalLayer);
                }
            }
        }

        /// <summary>
        /// The method adds instance information to a XmlTextWriter.
        /// </summary>
        /// <param name="xmlTextWriter">XmlTextWriter, to which the instance information should be added.</param>
        [Obsolete()]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
        {
            base.AddInstanceAsXmlTo(xmlTextWriter);
            // Adds only the nodeId attribute after the base output; the GUID, name and children
            // are written only by WriteInstanceToXml.
            xmlTextWriter.WriteAttributeString("fdt:nodeId", nodeId);

        }

        /// <summary>
        /// The method returns the object as a memberwise clone or a deep copy.
        /// </summary>
        /// <returns>A deep copy of the bus category object as a clone.</returns>
        public override object Clone()
        {
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "BusCategory.Clone", System.Diagnostics.TraceEventType.Verbose);
            return new BusCategory(this);
        }

        /// <summary>
        /// Writes the xml representation of this object into the passed XmlWriter, representing the bus category.
        /// </summary>
        /// <param name="xmlWriter">Xmlwriter into which the xml representation should be written.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            // The prefix and namespace must match what the reader expects, since the reader
            // matches children by the "fdt:" prefixed name.
            xmlWriter.WriteStartElement("fdt", "BusCategory", "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter, true);
            // Always written, so a category read without the attribute is written back with the
            // all-zero GUID.
            xmlWriter.WriteAttributeString("busCategory", busCategoryValue.ToString());
            // An empty name is not written, so reading it back gives null, which the getter again
            // reports as empty.
            if (BusCategoryName != null && BusCategoryName.Length > 0)
            {
                xmlWriter.WriteAttributeString("busCategoryName", BusCategoryName);
            }
            if (communicationTypeEntries != null && communicationTypeEntries.Count > 0)
            {
                foreach (ICommunicationTypeEntry communicationTypeEntry in communicationTypeEntries)
                {
                    communicationTypeEntry.WriteInstanceToXml(xmlWriter);
                }
            }
            if (physicalLayers != null && physicalLayers.Count > 0)
            {
                foreach (IPhysicalLayer physicalLayer in physicalLayers)
                {
                    physicalLayer.WriteInstanceToXml(xmlWriter);
                }
            }
            xmlWriter.WriteEndElement();
        }
    }
}
