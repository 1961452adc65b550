namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  using System;
  using System.Diagnostics;
  using System.Resources;
  using System.Xml;
  using Syritia.Fdt.Container;
  using Syritia.Fdt.Container.XmlWrapper;

  /// <summary>
  /// Defines the sequence of all elements required to address the content of a record.
  /// </summary>
  /// <semantic>
  /// At least one RecordDataAddress shall be defined  for each CommandDefinition with a TransferDirection attribute of "hostToDevice" or "bothWays". The content of the CommandDefinition's RecordDefinition element shall be ignored if it follows an entry of RecordDataAddress.
  /// If used with CommandDefinition, address.
  /// Index is a reference to the same named attribute of ChannelReference and identifies the channel to be written.
  /// BitOffset defines the (zero-based) density-based offset of a bit sequence within a byte sequence.
  /// ByteOffset defines the (zero-based) byte offset of an element sequence within a record.
  /// </semantic>
  [Serializable]
  public class RecordDataAddress : AbstractBaseElement, IRecordDataAddress
  {
    #region fields

    /// <summary>
    /// The three values are set only in the constructors, since the properties have no setters.
    /// </summary>
    private uint index;

    private uint bitOffset;

    private uint byteOffset;

    #endregion

    #region properties

    /// <summary>
    /// Gets Index.
    /// </summary>
    /// <semantic>
    /// At least one RecordDataAddress shall be defined  for each CommandDefinition with a TransferDirection attribute of "hostToDevice" or "bothWays".
    /// The content of the CommandDefinition's RecordDefinition element shall be ignored if it follows an entry of RecordDataAddress.
    /// Index is a reference to the same named attribute of ChannelReference and identifies the channel to be written.
    /// </semantic>
    public uint Index
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Get");
        return this.index;
      }
    }

    /// <summary>
    /// Gets BitOffset.
    /// </summary>
    /// <semantic>
    /// Defines the (zero-based) density-based offset of a bit sequence within a byte sequence.
    /// </semantic>
    public uint BitOffset
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitOffset.Get");
        return this.bitOffset;
      }
    }


    /// <summary>
    /// Gets ByteOffset.
    /// </summary>
    /// <semantic>
    /// Defines the (zero-based) byte offset of an element sequence within a record.
    /// </semantic>
    public uint ByteOffset
    {
    get
    {
      TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ByteOffset.Get");
      return this.byteOffset;
    }
    }

    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="RecordDataAddress"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="nodeId">The internal Id of the object.</param>
    /// <param name="index">A reference to the same named attribute of ChannelReference and identifies the channel to be written.</param>
    /// <param name="bitOffset">The density-based offset of a bit sequence within a byte sequence.</param>
    /// <param name="byteOffset">The byte offset of an element sequence within a record.</param>
    public RecordDataAddress(ResourceManager resourceManager, string nodeId, uint index, uint bitOffset, uint byteOffset)
      : base(resourceManager, nodeId)
    {
      // An ArgumentNullException raised here is caught and traced, and then passed on to the
      // caller.
      try
      {
        this.index = index;
        // 65535 is the largest unsigned 16-bit value.
        if (this.index > 65535)
        {
          throw new ArgumentNullException("index");
        }

        this.bitOffset = bitOffset;
        this.byteOffset = byteOffset;
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException.OutOfRange", ane.Message, TraceEventType.Error);
        throw;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordDataAddress"/> class.
    /// </summary>
    /// <param name="resourceManager">ResourceManager for Exceptions.</param>
    /// <param name="xmlReader">The xmlReader, which reads the relevant XML.</param>
    public RecordDataAddress(ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      // The attributes are read in the order index, bitOffset, byteOffset. A missing or empty one
      // stops reading there; the failure is traced and then passed on to the caller.
      try
      {
        // index
        string temp = xmlReader.GetAttribute("index");
        if (string.IsNullOrEmpty(temp))
        {
          throw new ArgumentNullException("index");
        }

        // XmlConvert.ToUInt32 throws FormatException on non-numeric text such as "-1" and
        // OverflowException above 4294967295. Neither is caught here, so both leave the
        // constructor.
        this.index = XmlConvert.ToUInt32(temp);
        if (this.index > 65535)
        {
          throw new ArgumentNullException("index");
        }

        // bitOffset
        temp = xmlReader.GetAttribute("bitOffset");
        if (string.IsNullOrEmpty(temp))
        {
          throw new ArgumentNullException("bitOffset");
        }

        this.bitOffset = XmlConvert.ToUInt32(temp);

        // byteOffset
        temp = xmlReader.GetAttribute("byteOffset");
        if (string.IsNullOrEmpty(temp))
        {
          throw new ArgumentNullException("byteOffset");
        }

        this.byteOffset = XmlConvert.ToUInt32(temp);
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, TraceEventType.Error);
        throw;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordDataAddress"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="recordDataAddress">The recordDataAddress.</param>
    public RecordDataAddress(RecordDataAddress recordDataAddress)
      : base(recordDataAddress)
    {
      // Copying through the properties writes one debug trace for each value read.
      this.index = recordDataAddress.Index;
      this.bitOffset = recordDataAddress.BitOffset;
      this.byteOffset = recordDataAddress.ByteOffset;
    }
    #endregion

    #region methods

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public override object Clone()
    {
      // The new instance holds the same index, bitOffset and byteOffset values.
      return new RecordDataAddress(this);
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

      xmlWriter.WriteStartElement("RecordDataAddress");
      base.WriteBaseAttributes(xmlWriter);

      // The attribute names and the XmlConvert format match what the XmlReader constructor reads
      // back, so written output can be read in again.
      xmlWriter.WriteAttributeString("index", XmlConvert.ToString(this.index));
      xmlWriter.WriteAttributeString("bitOffset", XmlConvert.ToString(this.bitOffset));
      xmlWriter.WriteAttributeString("byteOffset", XmlConvert.ToString(this.byteOffset));
      xmlWriter.WriteEndElement();
    }
    #endregion
  }
}
