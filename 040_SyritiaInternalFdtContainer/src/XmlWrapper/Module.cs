/*
 * Models a module element of the container's XML, made of a numeric module id and a required
 * version-information child. It also carries an optional type id, slot, redundancy flag and
 * configuration bytes, and optional channel-reference and exported-variable children. Instances
 * are built from explicit values, parsed from an XmlReader positioned on the element, or
 * deep-copied through Clone, and WriteInstanceToXml writes them back as a Module element. Optional
 * attributes are written only when set and read back as unset when absent, so nulls survive a
 * round trip, except configuration data, which reads back as an empty array rather than null.
 * Every property access is traced at verbose level, and the setters store values without checks.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary/>
    [Serializable]
    public class Module
      : AbstractBaseReadWriteAccessElement
      , IModule
    {

        #region Attributes

        /// <summary/>
        private IVersionInformation versionInformation = null;

        /// <summary/>
        private IChannelReferences channelReferences = null;

        /// <summary/>
        private IExportedVariables exportedVariables = null;

        /// <summary/>
        private uint moduleId;

        /// <summary/>
        private uint? moduleTypeId;

        /// <summary/>
        private uint? slot;

        /// <summary/>
        private byte[] configurationData;

        /// <summary/>
        private bool? redundant;

        #endregion

        #region Properties

        /// <summary/>
        public IVersionInformation VersionInformation
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VersionInformation.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.versionInformation;
            }
            // The setter stores null without checking, but WriteInstanceToXml and the copy
            // constructor call members on this value, so it must be non-null before either of them
            // runs.
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VersionInformation.Set", System.Diagnostics.TraceEventType.Verbose);
                this.versionInformation = value;
            }
        }

        /// <summary/>
        public IChannelReferences ChannelReferences
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelReferences.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.channelReferences;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelReferences.Set", System.Diagnostics.TraceEventType.Verbose);
                this.channelReferences = value;
            }
        }

        /// <summary/>
        public IExportedVariables ExportedVariables
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ExportedVariables.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.exportedVariables;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ExportedVariables.Set", System.Diagnostics.TraceEventType.Verbose);
                this.exportedVariables = value;
            }
        }

        /// <summary/>
        public uint ModuleId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModuleId.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.moduleId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModuleId.Set", System.Diagnostics.TraceEventType.Verbose);
                this.moduleId = value;
            }
        }

        /// <summary/>
        public uint? ModuleTypeId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModuleTypeId.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.moduleTypeId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModuleTypeId.Set", System.Diagnostics.TraceEventType.Verbose);
                this.moduleTypeId = value;
            }
        }

        /// <summary/>
        public uint? Slot
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Slot.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.slot;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Slot.Set", System.Diagnostics.TraceEventType.Verbose);
                this.slot = value;
            }
        }

        /// <summary/>
        public byte[] ConfigurationData
        {
            // Returns the array reference itself, so a caller changing its bytes changes this
            // module's data; only the copy constructor copies the bytes.
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ConfigurationData.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.configurationData;
            }
            // Stores the caller's array as is, so the caller and this module share it afterwards.
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ConfigurationData.Set", System.Diagnostics.TraceEventType.Verbose);
                this.configurationData = value;
            }
        }

        /// <summary/>
        public bool? Redundant
        {
            // Null means the redundant attribute is left out on write; true or false is written as
            // text.
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Redundant.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.redundant;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Redundant.Set", System.Diagnostics.TraceEventType.Verbose);
                this.redundant = value;
            }
        }

        #endregion
        #region Constructors

        /// <summary/>
        public Module(ResourceManager resourceManager,
                      String nodeId,
                      Boolean readAccress,
                      Boolean writeAcces,
                      IVersionInformation versionInformation,
                      uint moduleId,
                      IChannelReferences channelReferences,
                      IExportedVariables exportedVariables,
                      uint? moduleTypeId,
                      uint? slot,
                      byte[] configurationData,
                      bool? redundant)
          : base(resourceManager, nodeId, readAccress, writeAcces)
        {
            // Only versionInformation is validated here; any other reference or nullable argument
            // may be null and is then left out of the XML on write.
            this.versionInformation = versionInformation;

            if (this.versionInformation == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.VersionInformation", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("versionInformation");
            }
            
            this.moduleId = moduleId;
            this.channelReferences = channelReferences;
            this.exportedVariables = exportedVariables;
            this.moduleTypeId = moduleTypeId;
            this.slot = slot;
            this.configurationData = configurationData;
            this.redundant = redundant;
        }

        /// <summary/>
        public Module(ResourceManager resourceManager,
                      String nodeId,
                      Boolean readAccress,
                      Boolean writeAcces,
                      IVersionInformation versionInformation,
                      uint moduleId)
          : base(resourceManager, nodeId, readAccress, writeAcces)
        {
            // Leaves channel references, exported variables, type id, slot, redundant flag and
            // configuration data null, so WriteInstanceToXml writes only the base attributes,
            // moduleId and the version information.
            this.versionInformation = versionInformation;

            if (this.versionInformation == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource,this.resourceManager, "ArgumentNullException.VersionInformation", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("versionInformation");
            }
            
            this.moduleId = moduleId;
        }

        /// <summary/>
        public Module(ResourceManager resourceManager,
                      XmlReader xmlReader)
          : base(resourceManager, xmlReader)
        {
            // Reads a module element: attributes first, then the child elements inside its
            // subtree. Only ArgumentNullException is caught, so a missing moduleId or
            // VersionInformation is logged and then rethrown; a
            // malformed number still propagates as a FormatException or OverflowException from
            // Convert.
            try
            {
                String moduleIdString = xmlReader.GetAttribute("moduleId");

                // IsNullOrEmpty makes moduleId="" count as missing in the same way as an absent
                // attribute.
                if (String.IsNullOrEmpty(moduleIdString))
                {
                    throw new System.ArgumentNullException("moduleId");
                }

                // Convert.ToUInt32 parses with the current culture: "42" gives 42, while
                // "4294967296" throws OverflowException.
                this.moduleId = Convert.ToUInt32(moduleIdString);

                // The same local is reused for each optional attribute below; an absent or empty
                // one leaves its nullable field null.
                moduleIdString = xmlReader.GetAttribute("moduleTypeId");

                if (!String.IsNullOrEmpty(moduleIdString))
                {
                    this.moduleTypeId = Convert.ToUInt32(moduleIdString);
                }

                moduleIdString = xmlReader.GetAttribute("slot");

                if (!String.IsNullOrEmpty(moduleIdString))
                {
                    this.slot = Convert.ToUInt32(moduleIdString);
                }

                moduleIdString = xmlReader.GetAttribute("redundant");

                if (!String.IsNullOrEmpty(moduleIdString))
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case, which
                    // matches what WriteInstanceToXml writes; a value such as "1" or "yes" throws
                    // FormatException.
                    this.redundant = Convert.ToBoolean(moduleIdString);
                }

                moduleIdString = xmlReader.GetAttribute("configurationData");

                // Here only an absent attribute counts as missing: an empty value is still passed
                // to XmlConvertAdvanced.ToByteArray. An absent attribute gives an empty array, not
                // null.
                if (moduleIdString != null)
                {
                    this.configurationData = XmlConvertAdvanced.ToByteArray(moduleIdString);
                }
                else
                {
                    this.configurationData = new byte[0];
                }

                // ReadSubtree confines the loop to this element and its descendants, so scanning
                // stops at the module's end instead of running into sibling elements.
                XmlReader reader = xmlReader.ReadSubtree();

                while (reader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Names are compared with their prefix, so the first two children match
                        // only as fdt:-prefixed elements and ExportedVariables only without a
                        // prefix. Any other element is skipped, and a repeated child replaces the
                        // one read before it.
                        switch (xmlReader.Name)
                        {
                            case "fdt:VersionInformation":
                                {
                                    this.versionInformation = new VersionInformation(this.resourceManager, xmlReader);
                                    break;
                                }
                            case "fdt:ChannelReferences":
                                {
                                    this.channelReferences = new ChannelReferences(this.resourceManager, xmlReader);
                                    break;
                                }
                            case "ExportedVariables":
                                {
                                    this.exportedVariables = new ExportedVariables(this.resourceManager, xmlReader);
                                    break;
                                }
                            default: break;
                        }
                    }
                }

                // Closing the subtree reader moves the outer reader to the end of the module
                // element, where the caller continues reading.
                reader.Close();

                // The version information must arrive as a child element. A module without one
                // fails here, after its attributes and other children have already been read.
                if (this.versionInformation == null)
                {
                    throw new System.ArgumentNullException("versionInformation");
                }
            }
            catch (System.ArgumentNullException exception)
            {   
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        /// <summary/>
        public Module(Module module)
          : base(module)
        {
            // Cloned without a null check, so the source module must have a version information.
            this.versionInformation = (IVersionInformation)module.VersionInformation.Clone();
            this.moduleId = module.ModuleId;

            // Children are cloned rather than shared, so editing the copy's children leaves the
            // source untouched; children absent in the source stay null.
            if (module.ChannelReferences != null)
            {
                this.channelReferences = (IChannelReferences)module.ChannelReferences.Clone();
            }

            if (module.exportedVariables != null)
            {
                this.exportedVariables = (IExportedVariables)module.ExportedVariables.Clone();
            }

            byte[] moduleConfigurationDAta = module.ConfigurationData;

            // The bytes go into a new array so the two modules do not share it. A null source
            // array stays null here, whereas the XmlReader path never produces null.
            if (moduleConfigurationDAta != null)
            {
                this.configurationData = new byte[moduleConfigurationDAta.Length];

                for (int i = 0; i < moduleConfigurationDAta.Length; i++)
                {
                    this.configurationData[i] = moduleConfigurationDAta[i];
                }
            }

            // These are nullable value types, so assignment already gives an independent copy.
            this.moduleTypeId = module.ModuleTypeId;
            this.slot = module.Slot;
            this.redundant = module.Redundant;
        }
        #endregion
        #region Methods
        /// <summary/>
        public override Object Clone()
        {
            // Returns a deep copy built by the copy constructor.
            return new Module(this);
        }

        /// <summary/>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            // All attributes are written before any child element, because XmlWriter does not
            // accept an attribute once element content has started.
            xmlWriter.WriteStartElement("Module");
            base.WriteBaseAttributes(xmlWriter);
            // moduleId is always written, for example 7 as "7".
            xmlWriter.WriteAttributeString("moduleId", moduleId.ToString());

            if (this.moduleTypeId.HasValue)
            {
                // ToString on a nullable that has a value gives the plain number, for example 3 as
                // "3".
                xmlWriter.WriteAttributeString("moduleTypeId", this.moduleTypeId.ToString());
            }

            if (this.slot.HasValue)
            {
                xmlWriter.WriteAttributeString("slot", this.slot.ToString());
            }

            if (this.redundant.HasValue)
            {
                // Writes "True" or "False", which Convert.ToBoolean in the XmlReader constructor
                // reads back.
                xmlWriter.WriteAttributeString("redundant", this.redundant.ToString());
            }

            // Null and empty arrays are both left out, and both read back as an empty array.
            if ((this.configurationData != null) && (this.configurationData.Length > 0))
            {
                xmlWriter.WriteAttributeString("configurationData", XmlConvertAdvanced.ToString(this.configurationData));
            }

            // Called without a null check, so versionInformation must be set. The reading loop
            // accepts the children in any order, not only the order written here.
            this.versionInformation.WriteInstanceToXml(xmlWriter);

            if (this.channelReferences != null)
            {
                this.channelReferences.WriteInstanceToXml(xmlWriter);
            }

            if (this.exportedVariables != null)
            {
                this.exportedVariables.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
