/*
 * Holds the program name of an OpenWith element. It is built from a value, read from the
 * programName attribute through an XmlReader, or copied through Clone, and WriteInstanceToXml
 * writes it back after the base attributes.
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
    public class OpenWith
      : AbstractBaseElement
      , IOpenWith
    {
        #region Attributes

        /// <summary/>
        String programName;

        #endregion
        #region Properties

        /// <summary/>
        public String ProgramName
        {
            // Traced at verbose level like every property in these classes; the setter accepts
            // null or empty names.
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProgramName.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.programName;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProgramName.Set", System.Diagnostics.TraceEventType.Verbose);
                this.programName = value;
            }
        }

        #endregion
        #region Constructors

        /// <summary/>
        public OpenWith(ResourceManager resourceManager,
                        String nodeId,
                        String programName)
          : base(resourceManager, nodeId)
        {
            this.programName = programName;
        }

        /// <summary/>
        public OpenWith(ResourceManager resourceManager,
                        XmlReader xmlReader)
          : base(resourceManager, xmlReader)
        {
            // GetAttribute returns null when programName is absent, and the constructor accepts
            // that without an error.
            this.programName = xmlReader.GetAttribute("programName");
        }

        /// <summary/>
        public OpenWith(OpenWith openWith)
          : base(openWith)
        {
            // The copy constructor takes the name through AbstractBaseElement.GetClonedString
            // rather than assigning the reference directly.
            this.programName = AbstractBaseElement.GetClonedString(openWith.ProgramName);
        }

        #endregion
        #region Methods
        /// <summary/>
        public override Object Clone()
        {
            return new OpenWith(this);
        }

        /// <summary/>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("OpenWith");
            base.WriteBaseAttributes(xmlWriter);

            // A null or empty name is left out, so an object holding programName="" reads back
            // with a null name, not an empty string.
            if ((this.programName != null) && (this.programName.Length > 0))
            {
                xmlWriter.WriteAttributeString("programName", this.programName);
            }

            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
