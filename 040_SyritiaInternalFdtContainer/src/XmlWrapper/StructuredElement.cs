namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  using System;
  using System.Diagnostics;
  using System.Resources;
  using System.Xml;
  using Syritia.Fdt.Container;
  using Syritia.Fdt.Container.XmlWrapper;

  /// <summary>
  /// Defines whether the structured data element shall be presented within a display group or within the main table.
  /// </summary>
  /// <semantic>
  /// Has a BitLength attribute if it is a subelement of a record. BitLength defines the length of the record item, not the length of the value.
  /// May include a display element if it is a subelement of a StructuredElementGroup. If absent, display is defined by a variable reference.
  /// Has a BitLength attribute and includes an absolutely defined display element if it is a subelement of a StructuredElementGroup.
  /// No need for a BitLength attribute if it is a subelement of a structured element group.
  /// This is to avoid duplications, as the length of a record item is equal to the length of the variable within it.
  /// </semantic>
  [Serializable]
  public class StructuredElement : AbstractBaseElement, IStructuredElement
  {
    #region fields

    private uint bitLength; // optional

    private IDisplay display; // one of

    private IDtmVariableReference dtmVariableReference; // one of

    /// <summary>
    /// This field records which of display and dtmVariableReference is written out.
    /// WriteInstanceToXml writes only the child it names.
    /// </summary>
    private StructuredElementEntry structuredElementEntry;
    #endregion

    #region properties

    /// <summary>
    /// Gets or sets BitLength.
    /// </summary>
    /// <semantic>
    /// Defines the length of the record item, not the length of the value.
    /// </semantic>
    public uint BitLength
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Get");
        return this.bitLength;
      }

      set
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Set");
        this.bitLength = value;
      }
    }

    /// <summary>
    /// Gets or sets Display.
    /// </summary>
    /// <semantic>
    /// May include a display element if it is a subelement of a StructuredElementGroup. If absent, display is defined by a variable reference.
    /// Has a BitLength attribute and includes an absolutely defined display element if it is a subelement of a StructuredElementGroup.
    /// No need for a BitLength attribute if it is a subelement of a structured element group. This is to avoid duplications, as the length of a record item is equal to the length of the variable within it.
    /// </semantic>
    public IDisplay Display
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Display.Get");
        return this.display;
      }

      set
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Display.Set");
        // Setting Display changes the entry kind but leaves dtmVariableReference unchanged.
        // Setting null makes the kind None, and then neither child is written.
        this.display = value;
        if (this.display != null)
        {
          this.structuredElementEntry = StructuredElementEntry.IDisplay;
        }
        else
        {
          this.structuredElementEntry = StructuredElementEntry.None;
        }
      }
    }

    /// <summary>
    /// Gets or sets DtmVariableReference.
    /// </summary>
    public IDtmVariableReference DtmVariableReference
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmVariableReference.Get");
        return this.dtmVariableReference;
      }

      set
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmVariableReference.Set");
        // Setting this changes the entry kind but leaves display unchanged. Setting null makes the
        // kind None, and then neither child is written.
        this.dtmVariableReference = value;
        if (this.dtmVariableReference != null)
        {
          this.structuredElementEntry = StructuredElementEntry.IDtmVariableReference;
        }
        else
        {
          this.structuredElementEntry = StructuredElementEntry.None;
        }
      }
    }

    /// <summary>
    /// Gets StructuredElementEntry.
    /// </summary>
    public StructuredElementEntry StructuredElementEntry
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StructuredElementEntry.Get");
        return this.structuredElementEntry;
      }
    }
    #endregion

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredElement"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal Id of the object.</param>
    /// <param name="display">The display.</param>
    /// <param name="bitLength">The length of the record item, not the length of the value.</param>
    public StructuredElement(ResourceManager resourceManager, string nodeId, IDisplay display, uint bitLength)
      : base(resourceManager, nodeId)
    {
      // Unlike the XmlReader constructor, a null display is both traced and thrown to the caller.
      this.bitLength = bitLength;
      this.display = display;
      if (this.display == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Display", TraceEventType.Error);
        throw new ArgumentNullException("display");
      }

      this.structuredElementEntry = StructuredElementEntry.IDisplay;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredElement"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal Id of the object.</param>
    /// <param name="dtmVariableReference">The dtmVariableReference.</param>
    /// <param name="bitLength">The length of the record item, not the length of the value.</param>
    public StructuredElement(ResourceManager resourceManager, string nodeId, IDtmVariableReference dtmVariableReference, uint bitLength)
      : base(resourceManager, nodeId)
    {
      // A null reference is both traced and thrown to the caller.
      this.bitLength = bitLength;
      this.dtmVariableReference = dtmVariableReference;
      if (this.dtmVariableReference == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmVariableReference", TraceEventType.Error);
        throw new ArgumentNullException("dtmVariableReference");
      }

      this.structuredElementEntry = StructuredElementEntry.IDtmVariableReference;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredElement"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="xmlReader">The xmlReader, which reads the relevant XML.</param>
    public StructuredElement(ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      try
      {
        // bitlength
        string temp = xmlReader.GetAttribute("bitLength");
        if (!string.IsNullOrEmpty(temp))
        {
          // Convert.ToUInt32 parses with the current culture. Its FormatException and
          // OverflowException are not caught here.
          this.bitLength = Convert.ToUInt32(temp);
        }

        int count = 0;

        // display or vrr
        XmlReader subTreeReader = xmlReader.ReadSubtree();
        // When both children occur, the entry kind ends as whichever came last in document order.
        while (subTreeReader.Read())
        {
          if (xmlReader.NodeType == XmlNodeType.Element)
          {
            switch (xmlReader.Name)
            {
              case "fdt:Display":
                this.display = new Display(this.resourceManager, xmlReader);
                this.structuredElementEntry = StructuredElementEntry.IDisplay;
                break;
              case "fdt:DtmVariableReference":
                this.dtmVariableReference = new DtmVariableReference(this.resourceManager, xmlReader);
                this.structuredElementEntry = StructuredElementEntry.IDtmVariableReference;
                break;
            }
          }
        }

        subTreeReader.Close();

        if (this.display != null)
        {
          count++;
        }

        if (this.dtmVariableReference != null)
        {
          count++;
        }

        // A count of 2 means both children were found. The error is only traced, and both fields
        // stay set.
        if (count > 1)
        {
          throw new ArgumentException("ToManyVariablesIntialized");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, TraceEventType.Error);
      }
      catch (ArgumentException ae)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException", ae.Message, TraceEventType.Error);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredElement"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="structuredElement">The StructuredElement.</param>
    public StructuredElement(StructuredElement structuredElement)
      : base(structuredElement)
    {
      this.bitLength = structuredElement.BitLength;

      if (structuredElement.Display != null)
      {
        this.display = structuredElement.Display.Clone() as IDisplay;
      }

      if (structuredElement.DtmVariableReference != null)
      {
        this.dtmVariableReference = structuredElement.DtmVariableReference.Clone() as IDtmVariableReference;
      }

      // The entry kind is copied rather than recomputed from the cloned children.
      this.structuredElementEntry = structuredElement.StructuredElementEntry;
    }
    #endregion

    #region methods

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public override object Clone()
    {
      return new StructuredElement(this);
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

      xmlWriter.WriteStartElement("fdt", "StructuredElement", "x-schema:FDTDataTypesSchema.xml");
      base.WriteBaseAttributes(xmlWriter, true);

      xmlWriter.WriteAttributeString("bitLength", this.bitLength.ToString());

      // When the kind is None, only the element and its bitLength attribute are written.
      switch (this.structuredElementEntry)
      {
        case StructuredElementEntry.IDisplay:
          this.display.WriteInstanceToXml(xmlWriter);
          break;
        case StructuredElementEntry.IDtmVariableReference:
          this.dtmVariableReference.WriteInstanceToXml(xmlWriter);
          break;
      }

      xmlWriter.WriteEndElement();
    }
    #endregion
  }
}
