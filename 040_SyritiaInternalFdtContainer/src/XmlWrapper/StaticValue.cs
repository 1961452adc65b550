namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.Resources;
  using System.Xml;
  using Syritia.Fdt.Container;
  using Syritia.Fdt.Container.XmlWrapper;

  /// <summary>
  /// Includes a unique number that signals the packet is defective and not ready to work with.
  /// </summary>
  [Serializable]
  public class StaticValue : AbstractBaseElement, IStaticValue
  {
    #region fields

    /// <summary>
    /// The staticValue.
    /// </summary>
    private double staticValueValue;
    #endregion

    #region properties

    /// <summary>
    /// Gets or sets StaticValue.
    /// </summary>
    public double StaticValueValue
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StaticValueValue.Get");
        return this.staticValueValue;
      }

      set
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StaticValueValue.Set");
        this.staticValueValue = value;
      }
    }
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="StaticValue"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal Id of the object.</param>
    /// <param name="staticValueValue">The staticValue.</param>
    public StaticValue(ResourceManager resourceManager, string nodeId, double staticValueValue)
      : base(resourceManager, nodeId)
    {
      // Any double is accepted, including NaN and infinities.
      this.staticValueValue = staticValueValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StaticValue"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="xmlReader">The xmlReader, which reads the relevant XML.</param>
    public StaticValue(ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      try
      {
        // A missing or empty attribute leaves the value at 0 and is only traced.
        string temp = xmlReader.GetAttribute("staticValue");
        if (string.IsNullOrEmpty(temp))
        {
          throw new ArgumentNullException("staticValue");
        }

        // The invariant culture makes "1.5" parse as one and a half on every machine, and "1e3"
        // gives 1000. Format and overflow failures leave the value at 0 and are only traced.
        this.staticValueValue = Convert.ToDouble(temp, CultureInfo.InvariantCulture);
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, TraceEventType.Error);
      }
      catch (FormatException fe)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "FormatException", fe.Message, TraceEventType.Error);
      }
      catch (OverflowException oe)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "OverflowException", oe.Message, TraceEventType.Error);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StaticValue"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="staticValue">The staticValue.</param>
    public StaticValue(StaticValue staticValue)
      : base(staticValue)
    {
      this.staticValueValue = staticValue.StaticValueValue;
    }
    #endregion 

    #region methods

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public override object Clone()
    {
      return new StaticValue(this);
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

      // The element is written with the fdt prefix bound to the schema namespace shown.
      xmlWriter.WriteStartElement("fdt", "StaticValue", "x-schema:FDTDataTypesSchema.xml");
      base.WriteBaseAttributes(xmlWriter, true);
      // The invariant culture always writes a point as the decimal separator.
      xmlWriter.WriteAttributeString("staticValue", this.staticValueValue.ToString(CultureInfo.InvariantCulture));
      xmlWriter.WriteEndElement();
    }
    #endregion
  }
}
