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
  /// Defines the structural and functional restrictions for a request packet.
  /// </summary>
  /// <semantic>
  /// Arranges the elements and their sequence of a request.
  /// </semantic>
  [Serializable]
  public class Request : AbstractBaseElement, IRequest
  {
    #region fields

    /// <summary>
    /// Neither list is ever null after any constructor, which the AsReadOnly getters depend on.
    /// </summary>
    private List<IChannelReference> channelReferences;

    private List<ICommandParameters> commandParameterses;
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
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="Request"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal node id.</param>
    /// <param name="channelReferences">The channel references.</param>
    /// <param name="commandParameterses">The parameterses.</param>
    public Request(ResourceManager resourceManager, string nodeId, List<IChannelReference> channelReferences, List<ICommandParameters> commandParameterses)
      : base(resourceManager, nodeId)
    {
      // The caller's lists are stored, not copied, and a null list becomes an empty one.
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
    }



    /// <summary>
    /// Initializes a new instance of the <see cref="Request"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="xmlReader">The xmlReader, which reads the relevant XML.</param>
    public Request(ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      this.channelReferences = new List<IChannelReference>();
      this.commandParameterses = new List<ICommandParameters>();

      // Elements are matched by prefixed Name across the whole subtree. ChannelReference needs the
      // "fdt:" prefix and CommandParameters needs none.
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
          }
        }
      }

      // Closing the subtree reader moves the outer reader to the end tag of this element.
      subTreeReader.Close();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Request"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="request">The Request.</param>
    public Request(Request request)
      : base(request)
    {
      // Each child is cloned, so the copy and the source share no children.
      this.channelReferences = new List<IChannelReference>();
      this.commandParameterses = new List<ICommandParameters>();

      if (request.ChannelReferences.Count > 0)
      {
        foreach (IChannelReference cr in request.ChannelReferences)
        {
          this.channelReferences.Add((IChannelReference)cr.Clone());
        }
      }

      if (request.CommandParameterses.Count > 0)
      {
        foreach (ICommandParameters sp in request.CommandParameterses)
        {
          this.commandParameterses.Add((ICommandParameters)sp.Clone());
        }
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
      return new Request(this);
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

      // Channel references are always written before command parameters.
      xmlWriter.WriteStartElement("Request");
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

      xmlWriter.WriteEndElement();
    }
    #endregion
  }
}
