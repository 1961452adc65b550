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
  /// Defines allowed response codes.
  /// </summary>
  /// <semantic>
  /// Includes EnumeratorEntries. The ResponseCodes element is mandatory. Objects Legal EnumeratorEntries apply to this ResponseCodes element.
  /// </semantic>
  [Serializable]
  public class ResponseCodes : AbstractBaseElement, IResponseCodes
  {
    #region fields

    /// <summary>
    /// Each entry is one allowed response code. Entries are kept in the order they were read or
    /// given.
    /// </summary>
    private List<IEnumeratorEntry> enumeratorEntries;

    #endregion

    #region properties

    /// <summary>
    /// Gets EnumeratorEntries.
    /// </summary>
    /// <semantic>
    /// The ResponseCodes element is mandatory. Objects Legal EnumeratorEntries apply to this ResponseCodes element.
    /// </semantic>
    public ReadOnlyCollection<IEnumeratorEntry> EnumeratorEntries
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.EnumeratorEntries.Get");
        return this.enumeratorEntries.AsReadOnly();
      }
    }
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseCodes"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal id of the object.</param>
    /// <param name="enumeratorEntries">The enumerator entries.</param>
    public ResponseCodes(ResourceManager resourceManager, string nodeId, List<IEnumeratorEntry> enumeratorEntries)
      : base(resourceManager, nodeId)
    {
      try
      {
        // The caller's list is stored, not copied. When it is null the failure is only traced.
        this.enumeratorEntries = enumeratorEntries;
        if (this.enumeratorEntries == null)
        {
          throw new ArgumentNullException("enumeratorEntries");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, TraceEventType.Error);
      }
    }



    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseCodes"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal id of the object.</param>
    /// <param name="enumeratorEntry">The enumerator entry.</param>
    public ResponseCodes(ResourceManager resourceManager, string nodeId, IEnumeratorEntry enumeratorEntry)
      : base(resourceManager, nodeId)
    {
      try
      {
        // The capacity of 1 fits the single entry.
        this.enumeratorEntries = new List<IEnumeratorEntry>(1);
        if (enumeratorEntry == null)
        {
          throw new ArgumentNullException("enumeratorEntry");
        }

        this.enumeratorEntries.Add(enumeratorEntry);
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, TraceEventType.Error);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseCodes"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="xmlReader">The xmlReader, which reads the relevant XML.</param>
    public ResponseCodes(ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      try
      {
        // The capacity of 3 is only a starting size, and the list grows as needed.
        this.enumeratorEntries = new List<IEnumeratorEntry>(3);
        XmlReader subTreeReader = xmlReader.ReadSubtree();
        while (subTreeReader.Read())
        {
          // Only elements named exactly "fdt:EnumeratorEntry" are taken, including nested ones.
          if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:EnumeratorEntry")
          {
            this.enumeratorEntries.Add(new EnumeratorEntry(this.resourceManager, xmlReader));
          }
        }

        subTreeReader.Close();

        // With zero entries the error is only traced, and the instance is still built with an
        // empty list.
        if (this.enumeratorEntries.Count < 1)
        {
          throw new ArgumentNullException("enumeratorEntries");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "VariableError", ane.Message, TraceEventType.Error);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseCodes"/> class.
    /// Copy Constructor.
    /// </summary>
    /// <param name="responseCodes">The responseCodes.</param>
    public ResponseCodes(ResponseCodes responseCodes)
      : base(responseCodes)
    {
      // Each entry is cloned, so the copy shares no entries with the source.
      this.enumeratorEntries = new List<IEnumeratorEntry>();
      foreach (IEnumeratorEntry ee in responseCodes.EnumeratorEntries)
      {
        this.enumeratorEntries.Add((IEnumeratorEntry)ee.Clone());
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
      return new ResponseCodes(this);
    }

    /// <summary>
    /// Writes the contents.
    /// </summary>
    /// <param name="xmlWriter">The XmlWriter.</param>
    /// <exception cref="ArgumentNullException">Is thrown if xmlWriter is null.</exception>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
        throw new ArgumentNullException("xmlWriter");
      }

      xmlWriter.WriteStartElement("ResponseCodes");
      base.WriteBaseAttributes(xmlWriter, true);
      // Entries are written in list order.
      foreach (IEnumeratorEntry ee in this.enumeratorEntries)
      {
        ee.WriteInstanceToXml(xmlWriter);
      }

      xmlWriter.WriteEndElement();
    }
    #endregion
  }
}
