namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Resources;
  using System.Xml;
  using Syritia.Fdt.Container;
  using Syritia.Fdt.Container.XmlWrapper;

  /// <summary>
  /// Defines the structural and functional restrictions for a response packet.
  /// </summary>
  /// <semantic>
  /// Arranges the elements and their sequence of a response.
  /// The ResponseCodes element is mandatory. Objects Legal EnumeratorEntries apply to this ResponseCodes element.
  /// </semantic>
  [Serializable]
  public class Reply : AbstractBaseElement, IReply
  {
    #region fields

    /// <summary>
    /// Neither list is ever null after any constructor, and the getters rely on that when they call
    /// AsReadOnly.
    /// </summary>
    private List<IChannelReference> channelReferences;

    private List<ICommandParameters> commandParameterses;

    private IResponseCodes responseCodes;

    #endregion

    #region properties

    /// <summary>
    /// Gets ChannelReferences.
    /// </summary>
    /// <semantic>
    /// List of references to Channels.
    /// </semantic>
    public ReadOnlyCollection<IChannelReference> ChannelReferences
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.ChannelReferences.Get");
        // AsReadOnly wraps the live list, so callers see later changes but cannot add or remove
        // entries themselves.
        return this.channelReferences.AsReadOnly();
      }
    }

    /// <summary>
    /// Gets CommandParameterses.
    /// </summary>
    /// <semantic>
    /// List of parameters references to ParameterDefinitions.
    /// </semantic>
    public ReadOnlyCollection<ICommandParameters> CommandParameterses
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.CommandParameterses.Get");
        return this.commandParameterses.AsReadOnly();
      }
    }

    /// <summary>
    /// Gets ResponseCodes.
    /// </summary>
    /// <semantic>
    /// Includes EnumeratorEntries. The ResponseCodes element is mandatory. Objects Legal EnumeratorEntries apply to this ResponseCodes element.
    /// </semantic>
    /// <value>
    /// The response codes.
    /// </value>
    public IResponseCodes ResponseCodes
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.ResponseCodes.Get");
        return this.responseCodes;
      }
    }
    #endregion

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Reply"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal id of the object.</param>
    /// <param name="channelReferences">The channel references.</param>
    /// <param name="commandParameterses">The parameterses.</param>
    /// <param name="responseCodes">The response codes.</param>
    public Reply(ResourceManager resourceManager, string nodeId, List<IChannelReference> channelReferences, List<ICommandParameters> commandParameterses, IResponseCodes responseCodes)
      : base(resourceManager, nodeId)
    {
      // The caller's list is stored, not copied, so changes the caller makes afterwards show
      // through ChannelReferences. A null list becomes an empty one.
      this.channelReferences = channelReferences;
      if (this.channelReferences == null)
      {
        this.channelReferences = new List<IChannelReference>();
      }

      this.commandParameterses = commandParameterses;
      if (this.commandParameterses == null)
      {
        this.commandParameterses = new List<ICommandParameters>();
      }

      // responseCodes may be null, and WriteInstanceToXml then omits it.
      this.responseCodes = responseCodes;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Reply"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="xmlReader">The xmlReader, which reads the relevant XML.</param>
    public Reply(ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      this.channelReferences = new List<IChannelReference>();
      this.commandParameterses = new List<ICommandParameters>();

      // Every element in the subtree, nested ones included, is matched by its prefixed Name.
      // ChannelReference is expected with the "fdt:" prefix and the others without a prefix, so a
      // different prefix for the same namespace is not recognised.
      XmlReader subTreeReader = xmlReader.ReadSubtree();
      while (subTreeReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.Element)
        {
          switch (xmlReader.Name)
          {
            case "fdt:ChannelReference":
              this.channelReferences.Add(new ChannelReference(this.resourceManager, xmlReader));
              break;
            case "CommandParameters":
              this.commandParameterses.Add(new CommandParameters(this.resourceManager, xmlReader));
              break;
            case "ResponseCodes":
              // A later ResponseCodes element replaces an earlier one, so only the last is kept.
              this.responseCodes = new ResponseCodes(this.resourceManager, xmlReader);
              break;
          }
        }
      }

      // Closing the subtree reader moves the outer reader to the end tag of this element.
      subTreeReader.Close();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Reply"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="reply">The reply.</param>
    public Reply(Reply reply)
      : base(reply)
    {
      // Every child is cloned, so the copy shares no child objects with the source.
      this.channelReferences = new List<IChannelReference>();
      this.commandParameterses = new List<ICommandParameters>();

      if (reply.ChannelReferences.Count > 0)
      {
        foreach (IChannelReference cr in reply.ChannelReferences)
        {
          this.channelReferences.Add((IChannelReference)cr.Clone());
        }
      }

      if (reply.CommandParameterses.Count > 0)
      {
        foreach (ICommandParameters sp in reply.CommandParameterses)
        {
          this.commandParameterses.Add((ICommandParameters)sp.Clone());
        }
      }

      if (reply.ResponseCodes != null)
      {
        // The "as" cast yields null if Clone returns an object that is not an IResponseCodes.
        this.responseCodes = reply.ResponseCodes.Clone() as IResponseCodes;
      }
    }
    #endregion

    #region methods

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public override object Clone()
    {
      return new Reply(this);
    }

    /// <summary>
    /// Writes the contents.
    /// </summary>
    /// <param name="xmlWriter">The XmlWriter.</param>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
        throw new ArgumentNullException("xmlWriter");
      }

      // Children are always written in the order channel references, command parameters, response
      // codes, whatever their order in the source.
      xmlWriter.WriteStartElement("Reply");
      base.WriteBaseAttributes(xmlWriter, true);

      if (this.channelReferences.Count > 0)
      {
        foreach (IChannelReference cr in this.channelReferences)
        {
          cr.WriteInstanceToXml(xmlWriter);
        }
      }

      if (this.commandParameterses.Count > 0)
      {
        foreach (ICommandParameters cp in this.commandParameterses)
        {
          cp.WriteInstanceToXml(xmlWriter);
        }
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
