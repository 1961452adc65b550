namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System.Collections.Generic;
    using System.Resources;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Trace = Syritia.Fdt.Container.TraceWrapper;
    using System;
    using System.Xml;

    /// <summary>
    /// FDT Xml element that describes the information needed for showing a user message dialog.
    /// </summary>
    [Serializable()]
    public class FdtUserMessage : AbstractBaseElement, IFdtUserMessage
    {

        #region Fields

        /// <summary>
        /// A collection of texts.
        /// </summary>
        private IList<ITextLine> textLines;

        /// <summary>
        /// A collection of variable marked texts. These texts will be parsed by the DTM with the given parameters.
        /// </summary>
        private IList<IDtmVariable> dtmVariables;

        /// <summary>
        /// Describes the type of the message.
        /// </summary>
        private MessageType messageType;

        /// <summary>
        /// Describes which buttons the dialog shall have.
        /// </summary>
        private MessageButtons messageButtons;

        /// <summary>
        /// Describes which button shall get the default focus.
        /// </summary>
        private MessageDefault messageDefault;

        /// <summary>
        /// The result that message returns.
        /// </summary>
        private ResultMessage? resultMessage;

        /// <summary>
        /// The result that status returns.
        /// </summary>
        private ResultStatus? resultStatus;

        /// <summary>
        /// The title of the message can be overridden with this value.
        /// </summary>
        private string title;

        /// <summary>
        /// Optional filename of a help file to override the DTM standard value.
        /// </summary>
        private string helpFile;

        /// <summary>
        /// Optional context id that overrides the DTM standard value.
        /// </summary>
        private double? helpContext;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets a collection of texts.
        /// </summary>
        /// <value>The strings.</value>
        public IList<ITextLine> TextLines
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.TextLines.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.textLines;
            }
        }

        /// <summary>
        /// Gets a collection of variable marked texts. These texts will 
        /// be parsed by the DTM with the given parameters.
        /// </summary>
        /// <value>The DTM variables.</value>
        public IList<IDtmVariable> DtmVariables
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmVariables.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.dtmVariables;
            }
        }

        /// <summary>
        /// Gets the message type.
        /// </summary>
        /// <value>The message type.</value>
        public MessageType MessageType
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.MessageType.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.messageType;
            }
        }

        /// <summary>
        /// Gets the message buttons.
        /// </summary>
        /// <value>The message buttons.</value>
        public MessageButtons MessageButtons
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.MessageButtons.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.messageButtons;
            }
        }

        /// <summary>
        /// Gets the message default.
        /// </summary>
        /// <value>The message default.</value>
        public MessageDefault MessageDefault
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.MessageDefault.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.messageDefault;
            }
        }

        /// <summary>
        /// Gets or sets the result message.
        /// </summary>
        /// <value>The result message.</value>
        public ResultMessage? ResultMessage
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ResultMessage.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.resultMessage;
            }
            // Only the two result fields can be set after construction, so the dialog outcome is
            // filled in on an existing message.
            set
            {
                Trace.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.ResultMessage.Set", System.Diagnostics.TraceEventType.Verbose);
                this.resultMessage = value;
            }
        }

        /// <summary>
        /// Gets or sets the result status.
        /// </summary>
        /// <value>The result status.</value>
        public ResultStatus? ResultStatus
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ResultStatus.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.resultStatus;
            }
            set
            {
                Trace.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.ResultStatus.Set", System.Diagnostics.TraceEventType.Verbose);
                this.resultStatus = value;
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Title.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.title;
            }
        }

        /// <summary>
        /// Gets the name of the help file.
        /// </summary>
        /// <value>The name of the help file.</value>
        public string HelpFile
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.HelpFile.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.helpFile;
            }
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <value>The help context.</value>
        public double? HelpContext
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.HelpContext.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.helpContext;
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserMessage"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="nodeId">The node identifier.</param>
        /// <param name="messageType">Type of the message.</param>
        /// <param name="messageButtons">The message buttons.</param>
        /// <param name="messageDefault">The message default.</param>
        /// <param name="title">The title.</param>
        /// <param name="helpFile">The help file.</param>
        /// <param name="helpContext">The help context.</param>
        /// <param name="textLines">The texts.</param>
        /// <param name="dtmVariables">The variable marked texts.</param>
        /// <param name="resultMessage">The result message.</param>
        /// <param name="resultStatus">The result status.</param>
        public FdtUserMessage(
            ResourceManager resourceManager,
            string nodeId,
            MessageType messageType,
            MessageButtons messageButtons,
            MessageDefault messageDefault,
            string title,
            string helpFile,
            double? helpContext,
            IList<ITextLine> textLines,
            IList<IDtmVariable> dtmVariables,
            ResultMessage? resultMessage,
            ResultStatus? resultStatus) : base(resourceManager, nodeId)
        {
            // An empty title is rejected like null here, while the XML constructor accepts an
            // empty title attribute.
            if (title == null || title.Length < 1)
            {
                Trace.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Title", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("title");
            }
            this.title = title;

            this.messageType = messageType;
            this.messageButtons = messageButtons;
            this.messageDefault = messageDefault;
            this.helpFile = helpFile;
            this.helpContext = helpContext;
            // The lists are kept by reference, not copied, so later changes by the caller show
            // through this instance; passing null makes WriteInstanceToXml throw.
            this.textLines = textLines;
            this.dtmVariables = dtmVariables;
            this.resultMessage = resultMessage;
            this.resultStatus = resultStatus;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserMessage"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="xmlReader">The _xml reader.</param>
        public FdtUserMessage(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
        {
            // A missing required attribute ends the whole read at that point; the exception is
            // logged, not rethrown, so the object is returned half-filled with the fields read so
            // far.
            try
            {
                // The lists are created first so that even a read that stops early leaves them
                // non-null.
                this.textLines = new List<ITextLine>(3);
                this.dtmVariables = new List<IDtmVariable>(3);

                object obj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "messageType", typeof(MessageType), false);
                if (obj == null)
                {
                    throw new ArgumentNullException("messageType");
                }
                this.messageType = (MessageType)obj;

                obj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "messageButtons", typeof(MessageButtons), false);
                if (obj == null)
                {
                    throw new ArgumentNullException("messageButtons");
                }
                this.messageButtons = (MessageButtons)obj;

                obj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "messageDefault", typeof(MessageDefault), false);
                if (obj == null)
                {
                    throw new ArgumentNullException("messageDefault");
                }
                this.messageDefault = (MessageDefault)obj;

                // The result attributes are optional; when absent the nullable fields stay null.
                obj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "resultMessage", typeof(ResultMessage), false);
                if (obj != null)
                {
                    this.resultMessage = (ResultMessage)obj;
                }

                obj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "resultStatus", typeof(ResultStatus), false);
                if (obj != null)
                {
                    this.resultStatus = (ResultStatus)obj;
                }

                this.title = xmlReader.GetAttribute("title");
                // Only a missing title is rejected here; an empty title attribute is accepted.
                if (this.title == null)
                {
                    throw new ArgumentNullException("title");
                }

                this.helpFile = xmlReader.GetAttribute("helpFile");
                string helpContextString = xmlReader.GetAttribute("helpContext");
                // A helpContext that cannot be parsed is logged and left null rather than failing
                // the read.
                if (!string.IsNullOrEmpty(helpContextString))
                {
                    try
                    {
                        // XmlConvert uses the XML number format, for example "12.5" or "INF",
                        // independent of the current culture.
                        this.helpContext = XmlConvert.ToDouble(helpContextString);
                    }
                    catch (ArgumentNullException argumentNullException)
                    {
                        Trace.WriteMessageToLog(traceSource, null, "ArgumentNullException", argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
                    }
                    catch (FormatException formatException)
                    {
                        Trace.WriteMessageToLog(traceSource, null, "FormatException", formatException.Message, System.Diagnostics.TraceEventType.Error);
                    }
                    catch (OverflowException overflowException)
                    {
                        Trace.WriteMessageToLog(traceSource, null, "OverflowException", overflowException.Message, System.Diagnostics.TraceEventType.Error);
                    }
                }

                // Get a reader for reading the sub-tree of child nodes
                XmlReader subtreeReader = xmlReader.ReadSubtree();
                // The outer reader is checked while the subtree reader advances, because both
                // share one position.
                while (subtreeReader.Read())
                {
                    // Skip the node that we start at; it is this element
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Element names are matched with their prefixes, so a DtmVariable written
                        // under another prefix is ignored.
                        switch (xmlReader.Name)
                        {
                            case "TextLine":
                                this.textLines.Add(new TextLine(this.resourceManager, xmlReader));
                                break;
                            case "fdt:DtmVariable":
                                this.dtmVariables.Add(new DtmVariable(this.resourceManager, xmlReader));
                                break;
                        }
                    }
                } // End of while loop
                subtreeReader.Close();
            }
            catch (ArgumentNullException argumentNullException)
            {
                Trace.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserMessage"/> class.
        /// </summary>
        /// <param name="fdtUserMessage">The FDT user message.</param>
        public FdtUserMessage(FdtUserMessage fdtUserMessage) : base(fdtUserMessage)
        {
            this.title = GetClonedString(fdtUserMessage.Title);
            this.helpContext = fdtUserMessage.HelpContext;
            this.helpFile = GetClonedString(fdtUserMessage.HelpFile);

            this.messageButtons = fdtUserMessage.MessageButtons;
            this.messageDefault = fdtUserMessage.MessageDefault;
            this.messageType = fdtUserMessage.MessageType;
            this.resultMessage = fdtUserMessage.ResultMessage;
            this.resultStatus = fdtUserMessage.ResultStatus;

            this.dtmVariables = new List<IDtmVariable>();
            // The casts to DtmVariable and TextLine mean any other implementation of the
            // interfaces in the source lists throws InvalidCastException here.
            foreach (DtmVariable dtmVariable in fdtUserMessage.DtmVariables)
            {
                this.dtmVariables.Add(dtmVariable.Clone() as DtmVariable);
            }

            this.textLines = new List<ITextLine>();
            // The source list is read through the field, bypassing the TextLines getter and its
            // trace call.
            foreach (TextLine textLine in fdtUserMessage.textLines)
            {
                this.textLines.Add(textLine.Clone() as TextLine);
            }
        }

        /// <summary>
        /// Returns a new object being a deep copy of this instance.
        /// </summary>
        /// <returns>New deep _copy of this instance.</returns>
        public override object Clone()
        {
            return new FdtUserMessage(this);
        }

        /// <summary>
        /// Writes the instance to the given XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">The XmlTextWriter to use.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            try
            {
                if (xmlWriter == null)
                {
                    throw new ArgumentNullException("xmlWriter");
                }

                xmlWriter.WriteStartElement("FDTUserMessage");
                base.WriteBaseAttributes(xmlWriter);
                xmlWriter.WriteAttributeString("messageType", this.messageType.ToString());
                xmlWriter.WriteAttributeString("messageButtons", this.messageButtons.ToString());
                xmlWriter.WriteAttributeString("messageDefault", this.messageDefault.ToString());

                // The title is checked for emptiness even though both constructors normally set
                // it.
                if (!string.IsNullOrEmpty(this.title))
                {
                    xmlWriter.WriteAttributeString("title", this.title);
                }

                if (!string.IsNullOrEmpty(this.helpFile))
                {
                    xmlWriter.WriteAttributeString("helpFile", this.helpFile);
                }

                if (this.helpContext != null)
                {
                    xmlWriter.WriteAttributeString("helpContext", XmlConvert.ToString(this.helpContext.Value));
                }
                
                // ToString on the nullable gives the enum member name, because the value is known
                // to be present.
                if (this.resultMessage != null)
                {
                    xmlWriter.WriteAttributeString("resultMessage", this.resultMessage.ToString());
                }

                if (this.resultStatus != null)
                {
                    xmlWriter.WriteAttributeString("resultStatus", this.resultStatus.ToString());
                }

                // Text lines are always written before DTM variables, whatever order they were
                // read in.
                foreach (var textLine in this.textLines)
                {
                    textLine.WriteInstanceToXml(xmlWriter);
                }

                // The FDTUserMessage element is closed after the DTM variables are written.
                foreach (IDtmVariable dtmVariable in this.dtmVariables)
                {
                    dtmVariable.WriteInstanceToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException argumentNullException)
            {
                // A null writer is logged and swallowed, so the caller gets no exception and no
                // output.
                Trace.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
    }
}
