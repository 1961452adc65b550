using System;
using System.Xml;
using System.Text;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
  /// <summary>
  /// Implementation of an FDT FDTBasicChannelParameters document element (according to FDT Interface Specification - Chapter 4.4.1.5)
  /// This element can contain the VersionInformation and FDTChannelType elements as defined in the FDT specification.
  /// </summary>
  [Serializable]
  public class FdtBasicChannelParameters : AbstractBaseDocumentElement
  {
    // inner members
    private IVersionInformation versionInformation;
    private IFdtChannelType fdtChannelType;

    /// <summary>
    /// Property for the necessary VersionInformation element in the FDT FDT document element
    /// </summary>
    public IVersionInformation VersionInformation
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VersionInformation.Get", System.Diagnostics.TraceEventType.Verbose);
        return versionInformation;
      }
    }


    /// <summary>
    /// Property for the necessary FDTChannelType element in the FDT FDT document element
    /// </summary>
    public IFdtChannelType FdtChannelType
    {
      get
      {
        TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtChannelType.Get", System.Diagnostics.TraceEventType.Verbose);
        return fdtChannelType;
      }
    }


    /// <summary>
    /// Wrapper constructor for the FDT FDT document element
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="nodeId"></param>
    /// <param name="versionInformation"></param>
    /// <param name="fdtChannelType"></param>
    public FdtBasicChannelParameters(System.Resources.ResourceManager resourceManager, string nodeId, IVersionInformation versionInformation, IFdtChannelType fdtChannelType)
      : base(resourceManager, nodeId)
    {
      // As with the channel wrapper, a null argument is only logged; the object survives with that
      // member null, and a null versionInformation leaves fdtChannelType unassigned.
      try
      {
        this.versionInformation = versionInformation;
        if (this.versionInformation == null)
        {
          throw new ArgumentNullException("versionInformation");
        }
        this.fdtChannelType = fdtChannelType;
        if (this.fdtChannelType == null)
        {
          throw new ArgumentNullException("fdtChannelType");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
      }

    } // end FdtBasicChannelParameters()


    /// <summary>
    /// Wrapper constructor for the FDT FDT document element from XmlReader
    /// </summary>
    /// <param name="resourceManager"></param>
    /// <param name="xmlReader"></param>
    public FdtBasicChannelParameters(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
      : base(resourceManager, xmlReader)
    {
      try
      {
        XmlReader subtree = xmlReader.ReadSubtree();
        while (subtree.Read())
        {
          // The loop reads the outer reader's node through the shared position; child wrappers
          // consume their own elements as they go.
          if (xmlReader.NodeType == XmlNodeType.Element)
          {
            switch (xmlReader.Name)
            {
              // Matching uses the qualified name, so the children must carry exactly the fdt
              // prefix; another prefix for the same namespace ends up in the default branch.
              case "fdt:VersionInformation":
                {
                  this.versionInformation = new VersionInformation(this.resourceManager, xmlReader);
                  break;
                }
              case "fdt:FDTChannelType":
                {
                  this.fdtChannelType = new FdtChannelType(this.resourceManager, xmlReader);
                  break;
                }
              default:
                {
                  // Other elements, the FDT root start tag included, are passed to the base class
                  // so it can take its own elements.
                  base.ReadBaseElements(xmlReader);
                  break;
                }
            }
          }
        }
        subtree.Close();

        // Both children are checked only after the whole subtree has been read, because they may
        // appear in either order.
        if (this.versionInformation == null)
        {
          throw new ArgumentNullException("versionInformation");
        }
        if (this.fdtChannelType == null)
        {
          throw new ArgumentNullException("fdtChannelType");
        }
      }
      catch (ArgumentNullException ane)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
      }

    } // end FdtBasicChannelParameters()


    /// <summary>
    /// Wrapper constructor for the FDT FDT document element from another referenced FdtBasicChannelParameters wrapper instance
    /// </summary>
    /// <param name="fdtBasicChannelParameters"></param>
    public FdtBasicChannelParameters(FdtBasicChannelParameters fdtBasicChannelParameters)
      : base(fdtBasicChannelParameters)
    {
      // Cloning assumes both children are set; an instance left with a null member by a logged
      // constructor failure makes this copy throw NullReferenceException.
      this.versionInformation = fdtBasicChannelParameters.VersionInformation.Clone() as IVersionInformation;
      this.fdtChannelType = fdtBasicChannelParameters.fdtChannelType.Clone() as IFdtChannelType;

    } // end FdtBasicChannelParameters()


    #region ICloneable Member

    /// <summary>
    /// Creates a copy of the wrapper instance
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      return new FdtBasicChannelParameters(this);

    } // end Clone()

    #endregion ICloneable Member

    #region IAbstractBaseElement Member

    /// <summary>
    /// Method to write the wrapper instance to an xml stream as specified in the FDT concept
    /// </summary>
    /// <param name="xmlWriter"></param>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
        throw new ArgumentNullException("xmlWriter");
      }

      xmlWriter.WriteStartElement("FDT");
      this.WriteBaseAttributes(xmlWriter);

      // Both children are written without a null check, so writing an incompletely built instance
      // throws here.
      this.versionInformation.WriteInstanceToXml(xmlWriter);
      this.fdtChannelType.WriteInstanceToXml(xmlWriter);

      xmlWriter.WriteEndElement();

    } // end WriteInstanceToXml()

    #endregion IAbstractBaseElement Member

    #region Object Member

    /// <summary>
    /// Method to create a text string representation of the wrapper instance
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      try
      {
        XmlWriter xmlWriter;
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        xmlWriterSettings.Indent = true;
        xmlWriterSettings.IndentChars = "\t";
        xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
        xmlWriterSettings.NewLineOnAttributes = true;
        // Writing into a StringBuilder makes the declaration report utf-16 whatever Encoding says,
        // which is why that attribute is stripped further down.
        xmlWriter = XmlWriter.Create(sb, xmlWriterSettings);

        this.WriteInstanceToXml(xmlWriter);
        xmlWriter.Flush();
        xmlWriter.Close();

        // Removing the encoding attribute keeps the text from claiming utf-16 once it is stored or
        // sent as UTF-8.
        sb.Replace(" encoding=\"utf-16\"", "");
        string firstElement = AbstractBaseDocumentElement.CreateFirstElementWithSchemaText("FDT", "x-schema:FDTBasicChannelParameterSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
        // The plain root start tag is replaced by one that carries the schema and fdt namespace
        // declarations; this relies on WriteBaseAttributes having written no attribute on FDT, or
        // the literal "<FDT>" would not match.
        sb.Replace("<FDT>", firstElement);
      }
      catch (ArgumentNullException aneToString)
      {
        // Only ArgumentNullException is caught; on that path whatever text has already been
        // buffered is returned.
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", aneToString.Message, System.Diagnostics.TraceEventType.Error);
      }

      return sb.ToString();

    } // end ToString()

    #endregion Object Member

  }
}
