using System;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  /// <summary>
  /// Implementation of an FDT WriteCommand element (FDT Interface Specification chapter 8.2)
  /// </summary>
  [Serializable]
  public class WriteCommand : AbstractBaseElement, IWriteCommand
  {
    // internal members
    private uint commandNumber;
    private IRequest request;
    private IReply reply;
    private IResponseCodes responseCodes;

    #region IWriteCommand Member

    /// <summary>
    /// Property for the optional element CommandNumber in the FDT WriteCommand element
    /// </summary>
    public uint CommandNumber
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.CommandNumber.Get", System.Diagnostics.TraceEventType.Verbose);
        return commandNumber;
      }
    }


    /// <summary>
    /// Property for the optional element Request in the FDT WriteCommand element
    /// </summary>
    public IRequest Request
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Request.Get", System.Diagnostics.TraceEventType.Verbose);
        return request;
      }
    }


    /// <summary>
    /// Property for the optional element Reply in the FDT WriteCommand element
    /// </summary>
    public IReply Reply
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Reply.Get", System.Diagnostics.TraceEventType.Verbose);
        return reply;
      }
    }


    /// <summary>
    /// Property for the optional element ResponseCodes in the FDT WriteCommand element
    /// </summary>
    public IResponseCodes ResponseCodes
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ResponseCodes.Get", System.Diagnostics.TraceEventType.Verbose);
        return responseCodes;
      }
    }


    #endregion IWriteCommand Member

    /// <summary>
    /// Constructor that initializes the wrapper with specified parameter values
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="nodeId"></param>
    /// <param name="commandNumber"></param>
    /// <param name="request"></param>
    /// <param name="reply"></param>
    /// <param name="responseCodes"></param>
    public WriteCommand(System.Resources.ResourceManager resourceManager, string nodeId, uint commandNumber, IRequest request, IReply reply, IResponseCodes responseCodes)
      : base(resourceManager, nodeId)
    {
      this.commandNumber = commandNumber;
      this.request = request;
      this.reply = reply;
      this.responseCodes = responseCodes;

    } // end WriteCommand())


    /// <summary>
    /// Constructor that initializes the wrapper with the specified parameter value
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="nodeId"></param>
    /// <param name="commandNumber"></param>
    public WriteCommand(System.Resources.ResourceManager resourceManager, string nodeId, uint commandNumber)
      : this(resourceManager, nodeId, commandNumber, null, null, null)
    {
    }


    /// <summary>
    /// Constructor that initializes the wrapper from the specified XML stream
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="xmlReader"></param>
    public WriteCommand(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      // necessary attributes
      string commandNumberString = xmlReader.GetAttribute("commandNumber");
      // A missing or empty commandNumber attribute is rejected before conversion; a present but
      // non-numeric or out-of-range value instead makes XmlConvert.ToUInt32 throw a
      // FormatException or OverflowException, and neither is caught here.
      if (String.IsNullOrEmpty(commandNumberString))
      {
        throw new System.ArgumentNullException("commandNumber");
      }

      // XmlConvert parses with the invariant XML number format, so the value round-trips with the
      // XmlConvert.ToString call used when writing.
      this.commandNumber = XmlConvert.ToUInt32(commandNumberString);

      // additional elements
      XmlReader subtree = xmlReader.ReadSubtree();
      // The subtree reader and xmlReader share one position, so the loop tests the outer reader's
      // node; each child wrapper advances that shared reader while it reads its own element.
      while (subtree.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.Element)
        {
          // Names are matched without a prefix; a prefixed child name falls through and is
          // skipped, and a repeated child replaces the earlier one.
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
          }
        }
      }
      // Closing the subtree moves the outer reader to the end tag of WriteCommand, so the caller
      // continues after this element.
      subtree.Close();

    } // end WriteCommand()


    /// <summary>
    /// Constructor that initializes the wrapper from the specified WriteCommand wrapper as an argument
    /// </summary>
    /// <param name="writeCommand"></param>
    public WriteCommand(WriteCommand writeCommand)
      : base(writeCommand)
    {
      this.commandNumber = writeCommand.CommandNumber;

      // Optional children are copied only when present, so a null child stays null in the copy;
      // non-null ones are cloned so the copy does not share them with the source.
      if (writeCommand.Request != null)
      {
        this.request = writeCommand.Request.Clone() as IRequest;
      }
      if (writeCommand.Reply != null)
      {
        this.reply = writeCommand.Reply.Clone() as IReply;
      }
      if (writeCommand.ResponseCodes != null)
      {
        this.responseCodes = writeCommand.ResponseCodes.Clone() as IResponseCodes;
      }

    } // end WriteCommand()


    #region ICloneable Member

    /// <summary>
    /// Creates a copy of the wrapper instance
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      return new WriteCommand(this);

    } // end Clone()

    #endregion ICloneable Member


    #region IAbstractBaseElement Member

    /// <summary>
    /// Write the wrapper instance to the stream the XmlWriter is connected to. The instance shall be written as the FDT WriteCommand element.
    /// </summary>
    /// <param name="xmlWriter"></param>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
        throw new ArgumentNullException("xmlWriter");
      }

      // Attributes go right after the start tag and before any child element, as an XmlWriter
      // cannot add attributes once content has been written.
      xmlWriter.WriteStartElement("WriteCommand");
      this.WriteBaseAttributes(xmlWriter);

      // Necessary attributes
      xmlWriter.WriteAttributeString("commandNumber", XmlConvert.ToString(this.commandNumber));

      // All optional elements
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

    } // end WriteInstanceToXml()

    #endregion IAbstractBaseElement Member

  }
}
