using System;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  /// <summary>
  /// Implementation of an FDT FDTBasicChannel element (according to FDT Interface Specification - Chapter 4.4.1.5)
  /// This element can contain the tag and id of the FDTBasicChannel as defined in the FDT specification.
  /// </summary>
  [Serializable]
  public class FdtBasicChannel : AbstractBaseElement, IFdtBasicChannel
  {
    // internal members
    private string tag;
    private string id;

    /// <summary>
    /// Property for the necessary Tag attribute in the FDT FDTBasicChannel element
    /// </summary>
    public string Tag
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Tag.Get", System.Diagnostics.TraceEventType.Verbose);
        return tag;
      }
      set
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Tag.Set", System.Diagnostics.TraceEventType.Verbose);
        tag = value;
      }
    }


    /// <summary>
    /// Property for the necessary Id attribute in the FDT FDTBasicChannel element
    /// </summary>
    public string Id
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Id.Get", System.Diagnostics.TraceEventType.Verbose);
        return id;
      }
      set
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Id.Set", System.Diagnostics.TraceEventType.Verbose);
        id = value;
      }
    }


    /// <summary>
    /// Wrapper constructor for the FDT FDTBasicChannel element
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="nodeId"></param>
    /// <param name="tag"></param>
    /// <param name="id"></param>
    public FdtBasicChannel(System.Resources.ResourceManager resourceManager, string nodeId, string tag, string id)
      : base(resourceManager, nodeId)
    {
      // A null tag or id is logged rather than thrown, so the object still gets built with that
      // field null; if tag is null, id is never assigned.
      try
      {
        this.tag = tag;
        if (this.tag == null)
        {
          throw new ArgumentNullException("tag");
        }

        this.id = id;
        if (this.id == null)
        {
          throw new ArgumentNullException("id");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
      }

    } // end FdtBasicChannel()


    /// <summary>
    /// Wrapper constructor for the FDT FDTBasicChannel element from XmlReader
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="xmlReader"></param>
    public FdtBasicChannel(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      try
      {
        // Both attributes are looked up in the FDT data types namespace, so an unprefixed tag or
        // id in no namespace is not found and counts as missing.
        this.tag = xmlReader.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");
        if (this.tag == null)
        {
          throw new ArgumentNullException("tag");
        }

        this.id = xmlReader.GetAttribute("id", "x-schema:FDTDataTypesSchema.xml");
        if (this.id == null)
        {
          throw new ArgumentNullException("id");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
      }

    } // end FdtBasicChannel()


    /// <summary>
    /// Constructor for the FDT FDTBasicChannel element from another referenced FdtBasicChannel wrapper instance
    /// </summary>
    /// <param name="fdtBasicChannel"></param>
    public FdtBasicChannel(FdtBasicChannel fdtBasicChannel)
      : base(fdtBasicChannel)
    {
      // The copy takes strings from the public properties, so copying a channel logs one trace
      // entry per property.
      this.tag = AbstractBaseElement.GetClonedString(fdtBasicChannel.Tag);
      this.id = AbstractBaseElement.GetClonedString(fdtBasicChannel.Id);

    } // end FdtBasicChannel()

    #region ICloneable Member

    /// <summary>
    /// Method to create a copy of the wrapper instance
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      return new FdtBasicChannel(this);

    } // end Clone()

    #endregion ICloneable Member

    #region IAbstractBaseElement Member

    /// <summary>
    /// Method to write the wrapper instance to an xml output stream
    /// </summary>
    /// <param name="xmlWriter"></param>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
        throw new ArgumentNullException("xmlWriter");
      }

      xmlWriter.WriteStartElement("FDTBasicChannel");
      this.WriteBaseAttributes(xmlWriter);
      // The fdt prefix is bound to the same namespace used when reading, so a written channel can
      // be read back by the XmlReader constructor.
      xmlWriter.WriteAttributeString("fdt", "tag", "x-schema:FDTDataTypesSchema.xml", this.tag);
      xmlWriter.WriteAttributeString("fdt", "id", "x-schema:FDTDataTypesSchema.xml", this.id);

      xmlWriter.WriteEndElement();

    } // end WriteInstanceToXml()

    #endregion IAbstractBaseElement Member

  } // end class FdtBasicChannel
}
