/*
 * Represents a ReadCommand element: a required command number with optional Request, Reply and
 * ResponseCodes children. The properties are read-only, so the command number and the child
 * references are set only by the constructors. Those build an instance from values, parse it from
 * XML, or deep-copy it for Clone. WriteInstanceToXml emits the number as an attribute, then
 * whichever children are present, in the order request, reply, response codes.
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
    public class ReadCommand
      : AbstractBaseElement
      , IReadCommand
    {
        #region Attributes
        /// <summary/>
        private uint commandNumber;

        /// <summary/>
        private IRequest request = null;

        /// <summary/>
        private IReply reply = null;

        /// <summary/>
        private IResponseCodes responseCodes = null;

        #endregion
        #region Properties
        /// <summary/>
        public uint CommandNumber
        {
            // No setter: the number can only come from a constructor.
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.CommandNumber.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.commandNumber;
            }
        }

        /// <summary/>
        public IRequest Request
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Request.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.request;
            }
        }

        /// <summary/>
        public IReply Reply
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Reply.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.reply;
            }
        }

        /// <summary/>
        public IResponseCodes ResponseCodes
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ResponseCodes.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.responseCodes;
            }
        }

        #endregion
        #region Constructors
        /// <summary/>
        public ReadCommand(ResourceManager resourceManager,
                           String nodeId,
                           uint commandNumber,
                           IRequest request,
                           IReply reply,
                           IResponseCodes responseCodes)
          : base(resourceManager, nodeId)
        {
            // The children are stored as given and may be null; a null child is left out on write.
            this.commandNumber = commandNumber;

            this.request = request;
            this.reply = reply;
            this.responseCodes = responseCodes;
        }

        /// <summary/>
        public ReadCommand(ResourceManager resourceManager,
                           String nodeId,
                           uint commandNumber)
          : this(resourceManager,
                 nodeId,
                 commandNumber,
                 null,
                 null,
                 null)
        {
        }

        /// <summary/>
        public ReadCommand(ResourceManager resourceManager,
                           XmlReader xmlReader)
          : base(resourceManager, xmlReader)
        {
            String readCommandString = xmlReader.GetAttribute("commandNumber");

            // A missing or empty commandNumber throws ArgumentNullException straight to the
            // caller; this constructor has no catch, so nothing is logged.
            if (String.IsNullOrEmpty(readCommandString))
            {
                throw new System.ArgumentNullException("commandNumber");
            }

            // XmlConvert parses culture-independently, for example "3" gives 3, and a non-numeric
            // value throws FormatException.
            this.commandNumber = System.Xml.XmlConvert.ToUInt32(readCommandString);

            // The subtree reader confines the scan to this element's descendants.
            XmlReader reader = xmlReader.ReadSubtree();

            while (reader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Names are matched without a prefix, so a prefixed Request is skipped; a
                    // repeated child replaces the earlier one, and other elements are ignored.
                    switch (xmlReader.Name)
                    {
                        case "Request":
                            {
                                this.request = new Request(this.resourceManager, xmlReader);
                                break;
                            }
                        case "Reply":
                            {
                                this.reply = new Reply(this.resourceManager, xmlReader);
                                break;
                            }
                        case "ResponseCodes":
                            {
                                this.responseCodes = new ResponseCodes(this.resourceManager, xmlReader);
                                break;
                            }
                        default: break;
                    }
                }
            }

            // Closing the subtree reader moves the outer reader to the end of the ReadCommand
            // element, where the caller continues reading.
            reader.Close();
        }

        /// <summary/>
        public ReadCommand(ReadCommand readCommand)
          : base(readCommand)
        {
            this.commandNumber = readCommand.CommandNumber;

            // Each child that is present is cloned, so the copy and the source share no child
            // objects.
            if (readCommand.Request != null)
            {
                this.request = (IRequest)readCommand.Request.Clone();
            }

            if (readCommand.Reply != null)
            {
                this.reply = (IReply)readCommand.Reply.Clone();
            }

            if (readCommand.ResponseCodes != null)
            {
                this.responseCodes = (IResponseCodes)readCommand.ResponseCodes.Clone();
            }
        }
        #endregion
        #region Methods
        /// <summary/>
        public override Object Clone()
        {
            return new ReadCommand(this);
        }

        /// <summary/>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            // The commandNumber attribute must come before the child elements, because XmlWriter
            // does not accept attributes once element content has started.
            xmlWriter.WriteStartElement("ReadCommand");
            base.WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("commandNumber", System.Xml.XmlConvert.ToString(this.commandNumber));

            // Each child writes its own element, and an absent child is simply left out, so a
            // command built from a number alone writes an empty ReadCommand element.
            if (this.request != null)
            {
                this.request.WriteInstanceToXml(xmlWriter);
            }

            if (this.reply != null)
            {
                this.reply.WriteInstanceToXml(xmlWriter);
            }

            if (this.responseCodes != null)
            {
                this.responseCodes.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
