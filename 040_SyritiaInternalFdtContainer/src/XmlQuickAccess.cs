/*
 * Reads FDT-style XML fragments into the container's project-node wrapper objects, and builds one
 * outgoing type-request XML string. The public Set* methods select nodes by XPath, pull attribute
 * values through XmlSupport and write the results onto an IProjectNode, several of them by casting
 * it to ProjectNode, DtmProxy or FdtChannelProxy to reach members the interface lacks.
 * SetFunctions starts a recursive descent: GetFunctions and GetStandardFunctions walk child
 * elements and call the single-element readers, which in turn read Status, ApplicationId,
 * FDTApplicationIds, Icon, OpenWith and MimeType children. One isChannel flag, fixed at the top by
 * the node type, is passed down the whole recursion, so every object in one tree is either a DTM
 * variant or a channel variant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using ApplicationId = Syritia.Internal.Fdt.Container.XmlWrapper.ApplicationId;

namespace Syritia.Internal.Fdt.Container {
  /// <summary>
  /// Holds no instance state; each method works on the objects passed in, and the Set* methods
  /// write their results into those objects instead of returning them.
  /// </summary>
  public static class XmlQuickAccess {
    /// <summary>
    /// Created with SourceLevels.Error as its default switch level, so unless configuration changes
    /// it, this source lets through only Critical and Error events and filters lower levels such as
    /// Information and Verbose.
    /// </summary>
    private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.XmlQuickAccess", SourceLevels.Error);

    #region Version Information

    /// <summary>
    /// Copies four values from the node at xPath onto projectNode. The index reads below assume
    /// GetDataEntriesFromNode returns values in the order of the requested names, so the name array
    /// and the indexes 0 to 3 must be changed together.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static void SetVersionInformation(XmlNode xmlNodeRoot, string xPath, XmlNamespaceManager namespaceManager, IProjectNode projectNode) {
      var versionInformation = XmlSupport.GetDataEntriesFromNode(xmlNodeRoot, xPath, namespaceManager, new[] { "name", "vendor", "version", "date" });
      projectNode.Name = versionInformation[0];
      projectNode.Vendor = versionInformation[1];
      projectNode.Version = versionInformation[2];
      projectNode.Date = versionInformation[3];
    }

    #endregion

    #region Language Identifiers

    /// <summary>
    /// Adds each non-empty languageId found under xPath to the project node's supportedLanguages
    /// list without duplicates, including against entries left there by earlier calls. For example,
    /// the values "de", "en", "de" and an empty one add only "de" and "en".
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static void SetLanguageIds(XmlNode xmlNodeRoot, string xPath, XmlNamespaceManager namespaceManager, IProjectNode projectNode) {
      var supportedLanguages = XmlSupport.GetDataEntriesFromNodes(xmlNodeRoot, xPath, namespaceManager, new[] { "languageId" });

      // GetLength(0) on the returned jagged array is the number of matched nodes; each row holds
      // one value per requested name, so column 0 is languageId.
      for (int i = 0; i < supportedLanguages.GetLength(0); i++) {
        // Supported languages are optionsel. If the Attribut doesn't exist do not take it in the global list.
        string languageId = supportedLanguages[i][0];

        // The cast requires projectNode to be a ProjectNode; any other IProjectNode implementation
        // makes it throw InvalidCastException.
        if (string.IsNullOrEmpty(languageId) == false && ((ProjectNode)projectNode).supportedLanguages.Contains(languageId) == false) {
          ((ProjectNode)projectNode).supportedLanguages.Add(languageId);
        }
      }
    }

    #endregion

    #region Communication Entries

    /// <summary>
    /// Builds one BusCategory per node matched by xPath and appends it to the project node's
    /// busCategories in document order. Each category gets its CommunicationTypeEntry and
    /// PhysicalLayer children. The busCategory attribute must parse as a Guid, or the Guid
    /// constructor throws and the remaining categories are not added.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static void SetBusCategoryEntries(ResourceManager resourceManager, XmlNode xmlNodeRoot, string xPath, XmlNamespaceManager namespaceManager, IProjectNode projectNode, ImplementedCategories implementedCategories) {
      // This list is declared outside the loop and reset for each category. It is replaced only
      // when a category has PhysicalLayer children, so a category without them gets null.
      IList<IPhysicalLayer> physicalLayers = null;
      // Counts how many earlier categories had PhysicalLayer children. Unlike physicalLayers it is
      // never reset inside the loop, so it carries information from one category to the next.
      int physicalLayerCount = 0;

      foreach (XmlNode nodeBusCategory in xmlNodeRoot.SelectNodes(xPath, namespaceManager)) {
        physicalLayers = null;
        var nodeId = XmlSupport.GetAttribute(nodeBusCategory, "nodeId", resourceManager);
        var busCategoryIdString = XmlSupport.GetAttribute(nodeBusCategory, "busCategory", resourceManager);
        var busCategoryName = XmlSupport.GetAttribute(nodeBusCategory, "busCategoryName", resourceManager);

        var nodeListCommunicationTypeEntry = nodeBusCategory.SelectNodes("./fdt:CommunicationTypeEntry", namespaceManager);
        var communicationTypeEntries = new List<ICommunicationTypeEntry>();

        if (nodeListCommunicationTypeEntry.Count > 0) {
          foreach (XmlNode nodeCommunicationTypeEntry in nodeListCommunicationTypeEntry) {
            var communicatinTypeEntryNodeId = XmlSupport.GetAttribute(nodeCommunicationTypeEntry, "nodeId", resourceManager);
            string communicationTypeString = XmlSupport.GetAttribute(nodeCommunicationTypeEntry, "communicationType", resourceManager);

            // Enum.Parse is case-sensitive and accepts a member name or a numeric string. Any
            // other value throws, which ends the method; categories added in earlier passes stay
            // in the list.
            CommunicationType commnicationType = (CommunicationType)Enum.Parse(typeof(CommunicationType), communicationTypeString);

            communicationTypeEntries.Add(new CommunicationTypeEntry(resourceManager, communicatinTypeEntryNodeId, commnicationType));
          }
        } else if (implementedCategories.IsCommunicationDtm) {
          // Reached only for communication DTMs whose category lists no CommunicationTypeEntry.
          // The count is checked before this category's own layers are counted. With category A
          // (no entries, has layers) followed by B (no entries), A gets Master and raises the
          // count to 1, so B gets Slave.
          CommunicationType commnicationType = physicalLayerCount < 1 ? CommunicationType.Master : CommunicationType.Slave;
          communicationTypeEntries.Add(new CommunicationTypeEntry(resourceManager, null, commnicationType));
        }

        // The list variable is reused for the PhysicalLayer children; the CommunicationTypeEntry
        // list has already been copied into communicationTypeEntries.
        nodeListCommunicationTypeEntry = nodeBusCategory.SelectNodes("./fdt:PhysicalLayer", namespaceManager);

        if (nodeListCommunicationTypeEntry.Count > 0) {
          physicalLayers = new List<IPhysicalLayer>();

          foreach (XmlNode nodePhysicalLayer in nodeListCommunicationTypeEntry) {
            var physicalLayerNodeId = XmlSupport.GetAttribute(nodePhysicalLayer, "nodeId", resourceManager);
            var physicalLayerString = XmlSupport.GetAttribute(nodePhysicalLayer, "physicalLayer", resourceManager);
            var physicalLayerName = XmlSupport.GetAttribute(nodePhysicalLayer, "physicalLayerName", resourceManager);

            // The physicalLayer attribute must be a Guid string; new Guid throws FormatException
            // for a malformed one.
            physicalLayers.Add(new PhysicalLayer(resourceManager, physicalLayerNodeId, new Guid(physicalLayerString), physicalLayerName));
          }

          // Incremented once per category that has layers, not once per layer, so a category with
          // three PhysicalLayer children adds 1.
          physicalLayerCount++;
        }

        ((ProjectNode)projectNode).busCategories.Add(new BusCategory(resourceManager, nodeId, new Guid(busCategoryIdString), busCategoryName, communicationTypeEntries, physicalLayers));
      }
    }

    #endregion

    #region Icon

    /// <summary>
    /// Converts a bitmap file to an Icon through a GDI icon handle. The handle from GetHicon is a
    /// separate object from the bitmap, so the bitmap can be disposed before Icon.FromHandle wraps
    /// the handle. The Bitmap constructor throws if the file cannot be read as an image.
    /// </summary>
    public static Icon BitmapToIcon(string sourceFileName) {
      Bitmap bitmap = new Bitmap(sourceFileName);
      IntPtr iconHendle = bitmap.GetHicon();

      bitmap.Dispose();

      return Icon.FromHandle(iconHendle);
    }

    #region XmlNode

    /// <summary>
    /// Reads the path entry from the node at xPath and sets projectNode.Icon when the file exists
    /// and its extension is .ico or .bmp, compared case-insensitively after ToLower. Any other
    /// extension leaves Icon unchanged.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static void SetIcon(XmlNode xmlNodeRoot, string xPath, XmlNamespaceManager namespaceManager, IProjectNode projectNode) {
      string value = XmlSupport.GetSingleDataEntryFromNode(xmlNodeRoot, xPath, namespaceManager, "path");

      // File.Exists returns false for null, empty or nonexistent paths, so no loading is attempted
      // in those cases.
      if (File.Exists(value)) {
        FileInfo fileInfo = new FileInfo(value);
        try {
          if (fileInfo.Extension.ToLower() == ".ico") {
            projectNode.Icon = new Icon(value);
          }
          else if (fileInfo.Extension.ToLower() == ".bmp") {
            projectNode.Icon = BitmapToIcon(value);
          }
        }
        catch {
          // Any load failure, such as a file that is not a valid icon or bitmap, ends here with a
          // Critical log entry, and Icon keeps its previous value. Unlike the other log calls,
          // this one passes no resource manager.
          TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WrongResource.Icon", TraceEventType.Critical);
        }
      }
    }

    #endregion

    #endregion

    #region Functions

    /// <summary>
    /// Parses the functions XML string and attaches the resulting function tree to a DTM or channel
    /// proxy. The string is parsed twice: once into an XmlDocument to read defaultFunctionId from
    /// the root element, and once through GetXmlNodeList, which also produces the namespace manager
    /// that the private readers need for their prefixed XPath queries.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static void SetFunctions(ProjectNode projectNode, string xmlFunctions) {
      XmlDocument xmlDocument = XmlSupport.GetXmlDocument(xmlFunctions, projectNode.ResourceManager);

      // Stops before any node list is built when the string did not yield a document; the
      // exception names xmlDocument.
      if (xmlDocument == null) {
        throw new ArgumentNullException("xmlDocument");
      }

      XmlNamespaceManager namespaceManager;
      XmlNodeList xmlNodeList;
      XmlNode rootNode = xmlDocument.DocumentElement;

      xmlNodeList = XmlSupport.GetXmlNodeList(xmlFunctions, "Functions", "", "x-schema:DTMFunctionsSchema.xml",
                                              "appId", "x-schema:FDTApplicationIdSchema.xml",
                                              "fdt", "x-schema:FDTDataTypesSchema.xml", out namespaceManager,
                                              projectNode.ResourceManager);

      // Only the first matched Functions node is used; if none matched, nothing is set and no
      // error is raised.
      if (xmlNodeList != null && xmlNodeList.Item(0) != null) {
        // The node type picks both the proxy cast and the isChannel flag: DeviceTypeManager reads
        // DTM variants with false, and Channel reads channel variants with true. The as-casts
        // yield null if the returned Functions does not implement the expected interface.
        if (projectNode.GetNodeType() == NodeType.DeviceTypeManager) {
          if (rootNode != null) {
            ((DtmProxy)projectNode).DefaultFunctionId = XmlSupport.GetAttribute(rootNode, "defaultFunctionId", projectNode.ResourceManager);
          }

          ((DtmProxy)projectNode).Functions = GetFunctions(xmlNodeList.Item(0), namespaceManager, false, projectNode.ResourceManager) as IDtmFunctions;
        }
        else if (projectNode.GetNodeType() == NodeType.Channel) {
          ((FdtChannelProxy)projectNode).Functions = GetFunctions(xmlNodeList.Item(0), namespaceManager, true, projectNode.ResourceManager) as IChannelFunctions;
        }
        else {
          // Other node types get only a log entry; no functions are set.
          TraceWrapper.WriteMessageToLog(traceSource, projectNode.ResourceManager, "ArgumentNullException.WrongType", TraceEventType.Error);
        }
      }
    }

    #endregion

    #region Xml Specific Functions

    #region XML InsertNode

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all other XmlWrapper classes")]
    public static string ReturnParameterRootPath() {
      return "FDT";
    }

    #endregion

    #region Text

    /// <summary>
    /// Builds one TextLine per node matched by xPath, in document order, from its fdt:nodeId and
    /// fdt:string attributes. An xPath that matches nothing yields an empty list rather than null.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static IList<ITextLine> GetTextLines(ResourceManager resourceManager, XmlNode xmlNodeRoot, string xPath, XmlNamespaceManager namespaceManager) {
      IList<ITextLine> result = new List<ITextLine>();

      foreach (XmlNode nodeDocument in xmlNodeRoot.SelectNodes(xPath, namespaceManager)) {
        var nodeId = XmlSupport.GetAttribute(nodeDocument, "fdt:nodeId", resourceManager);
        var uri = XmlSupport.GetAttribute(nodeDocument, "fdt:string", resourceManager);

        var textLine = new TextLine(resourceManager, nodeId, uri);

        result.Add(textLine);
      }

      return result;
    }

    #endregion Text

    #region DTM Type Request

    /// <summary>
    /// Wraps the given device-type node in a complete XML document and returns it as a string.
    /// StartXmlDocument writes the opening part into stringBuilder, the node is inserted between it
    /// and EndXmlDocument, and the builder's text is returned.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    public static string GetDtmTypeRequestDocument(ResourceManager resourceManager, XmlNode deviceTypeNode) {
      StringBuilder stringBuilder = new StringBuilder();
      XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(stringBuilder, new[] { "x-schema:TypeRequestSchema.xml", "x-schema:FDTDataTypesSchema.xml;fdt", "x-schema:DTMInformationSchema.xml;dtminfo" }, false, resourceManager);

      // WriteRaw emits OuterXml without escaping or well-formedness checks, so the node's markup
      // appears unchanged inside the document.
      xmlTextWriter.WriteRaw(deviceTypeNode.OuterXml);

      XmlSupport.EndXmlDocument(stringBuilder, xmlTextWriter, resourceManager);

      // Flushing before ToString makes sure output still buffered in the writer is part of the
      // returned string.
      xmlTextWriter.Flush();

      return stringBuilder.ToString();
    }

    #endregion DTM Type Request

    #endregion

    #region Private Methods

    // Not in Instance because this function can be used as static
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static Functions GetFunctions(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      // Builds a Functions container from the node's attributes, then walks every child node and
      // adds a matching object for each known element name. Nested Functions recurse into this
      // method, and StandardFunctions go into GetStandardFunctions, which can call back here, so
      // the depth follows the XML nesting. A null result from any child reader throws
      // ArgumentNullException, which ends the whole SetFunctions call.
      Functions functionsEntry = GetFunctionsEntry(xmlNode, namespaceManager, isChannel, resourceManager);

      if (functionsEntry != null) {
        // The enumerator yields all child nodes, including comments and text, not only elements;
        // the switch below sorts them.
        IEnumerator ienum = xmlNode.GetEnumerator();

        while (ienum.MoveNext()) {
          XmlNode currentNode = ienum.Current as XmlNode;

          if (currentNode == null) {
            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.CurrentNode", TraceEventType.Error);
            throw new ArgumentNullException("currentNode");
          }

          // Name is the qualified name, so matching depends on the literal prefix used in the
          // source XML. An element written as fdt:Function would not match "Function" and would
          // fall to the default branch, which only logs it.
          switch (currentNode.Name) {
            #region Function element

            case "Function":
              // isChannel is passed on unchanged, so each leaf is the same kind as its container.
              Function function = GetFunction(currentNode, namespaceManager, isChannel, resourceManager);

              if (function == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Function", TraceEventType.Error);
                throw new ArgumentNullException("function");
              }

              functionsEntry.AddEntry(function);

              break;

            #endregion

            #region StandardFunction element

            case "StandardFunction":
              StandardFunction standardFunction = GetStandardFunction(currentNode, namespaceManager, isChannel, resourceManager);

              if (standardFunction == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.StandardFunction", TraceEventType.Error);
                throw new ArgumentNullException("standardFunction");
              }

              functionsEntry.AddEntry(standardFunction);

              break;

            #endregion

            #region Functions element

            case "Functions":
              Functions functions = GetFunctions(currentNode, namespaceManager, isChannel, resourceManager);

              if (functions == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.FunctionsEntry", TraceEventType.Error);
                throw new ArgumentNullException("functionsEntry");
              }

              functionsEntry.AddEntry(functions);

              break;

            #endregion

            #region StandardFunctions element

            case "StandardFunctions":
              StandardFunctions standardFunctions = GetStandardFunctions(currentNode, namespaceManager, isChannel, resourceManager);

              if (standardFunctions == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.FunctionsEntry", TraceEventType.Error);
                throw new ArgumentNullException("functionsEntry");
              }

              functionsEntry.AddEntry(standardFunctions);

              break;

            #endregion

            #region  Document element

            case "Document":
              // GetDocument returns null when a Document has both OpenWith and MimeType children,
              // so that case ends the parse here with an exception.
              Document document = GetDocument(currentNode, namespaceManager, resourceManager);

              if (document == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Document", TraceEventType.Error);
                throw new ArgumentNullException("document");
              }

              functionsEntry.AddEntry(document);

              break;

            #endregion

            #region Status and Comments

            // Status children are skipped here because GetFunctionsEntry has already read the
            // Status element through GetFunctionStatus when it built functionsEntry.
            case "Status":
              TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "XmlComment.DoNothing", TraceEventType.Verbose);

              break;

            case "#comment":
              TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "XmlComment.DoNothing", TraceEventType.Verbose);

              break;

            default:
              // Unrecognized children, text nodes included, are logged and dropped, and parsing
              // continues with the next child.
              TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "XmlComment.UnknownEntry", TraceEventType.Information);

              break;

              #endregion
          }
        }

        return functionsEntry;
      }

      return null;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static StandardFunctions GetStandardFunctions(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      // Same walk as GetFunctions, but for a StandardFunctions element and with fewer accepted
      // children. Function and Functions are added, while StandardFunction and Document have no
      // case here and fall to the default branch, which only logs them.
      StandardFunctions standardFunctionsEntry = GetStandardFunctionsEntry(xmlNode, namespaceManager, isChannel, resourceManager);

      if (standardFunctionsEntry != null) {
        IEnumerator ienum = xmlNode.GetEnumerator();

        while (ienum.MoveNext()) {
          XmlNode currentNode = ienum.Current as XmlNode;

          if (currentNode == null) {
            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.CurrentNode", TraceEventType.Error);
            throw new ArgumentNullException("currentNode");
          }

          switch (currentNode.Name) {
            #region Function element

            case "Function":
              Function function = GetFunction(currentNode, namespaceManager, isChannel, resourceManager);

              if (function == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Function", TraceEventType.Error);
                throw new ArgumentNullException("function");
              }

              standardFunctionsEntry.AddEntry(function);

              break;

            #endregion

            #region Functions element

            case "Functions":
              Functions functions = GetFunctions(currentNode, namespaceManager, isChannel, resourceManager);

              if (functions == null) {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.FunctionsEntry", TraceEventType.Error);
                throw new ArgumentNullException("functionsEntry");
              }

              standardFunctionsEntry.AddEntry(functions);

              break;

            #endregion

            #region FDT application identifiers

            // The ApplicationId child was already read by GetStandardFunctionsEntry, so it is
            // skipped here.
            case "appId:ApplicationId":
              TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "XmlComment.DoNothing", TraceEventType.Verbose);

              break;

            #endregion

            #region Status and Comments

            case "Status":
              TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "XmlComment.DoNothing", TraceEventType.Verbose);

              break;

            case "#comment":
              TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "XmlComment.DoNothing", TraceEventType.Verbose);

              break;

            default:
              TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "XmlComment.UnknownEntry", TraceEventType.Information);

              break;

              #endregion
          }
        }

        return standardFunctionsEntry;
      }

      return null;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static Functions GetFunctionsEntry(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      // Reads the container attributes and picks the DTM or channel type by isChannel; both
      // branches construct an object, so the result is never null. Only the DTM variant reads
      // moduleId. When no Status child exists, the status passed to the constructor is null.
      string visibleName = XmlSupport.GetAttribute(xmlNode, "label", resourceManager);
      string name = XmlSupport.GetAttribute(xmlNode, "fdt:name", resourceManager);
      string nodeId = XmlSupport.GetAttribute(xmlNode, "fdt:nodeId", resourceManager);
      string help = XmlSupport.GetAttribute(xmlNode, "help", resourceManager);

      if (isChannel == false) {
        // Mandatory parameters
        uint moduleId = XmlSupport.GetAttributeAsUInt(xmlNode, "moduleId", resourceManager);
        // Called with false, GetFunctionStatus returns a DtmFunctionStatus or null, so this
        // as-cast passes that value on unchanged.
        DtmFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, false, resourceManager) as DtmFunctionStatus;

        return new DtmFunctions(resourceManager, nodeId, name, help, visibleName, moduleId, functionStatus);
      }
      else {
        ChannelFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, true, resourceManager) as ChannelFunctionStatus;

        return new ChannelFunctions(resourceManager, nodeId, name, help, visibleName, functionStatus);
      }
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static StandardFunctions GetStandardFunctionsEntry(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      // Unlike GetFunctionsEntry, no label attribute is read here. moduleId and the
      // appId:ApplicationId child are read for both kinds, though only the DTM constructor
      // receives moduleId.
      string name = XmlSupport.GetAttribute(xmlNode, "fdt:name", resourceManager);
      string nodeId = XmlSupport.GetAttribute(xmlNode, "fdt:nodeId", resourceManager);
      string help = XmlSupport.GetAttribute(xmlNode, "help", resourceManager);

      // Mandatory parameters
      uint moduleId = XmlSupport.GetAttributeAsUInt(xmlNode, "moduleId", resourceManager);
      // Null when the node has no direct appId:ApplicationId child.
      IApplicationId applicationId = GetApplicationId(xmlNode, namespaceManager, resourceManager);

      if (isChannel == false) {
        DtmFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, false, resourceManager) as DtmFunctionStatus;

        return new DtmStandardFunctions(resourceManager, nodeId, name, help, functionStatus, moduleId, applicationId);
      }
      else {
        ChannelFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, true, resourceManager) as ChannelFunctionStatus;

        return new ChannelStandardFunctions(resourceManager, nodeId, name, help, functionStatus, applicationId);
      }
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static Function GetFunction(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      // Optional parameter
      IFdtApplicationIds fdtApplicationIds = null;

      string name = XmlSupport.GetAttribute(xmlNode, "fdt:name", resourceManager);
      string help = XmlSupport.GetAttribute(xmlNode, "help", resourceManager);
      string visibleName = XmlSupport.GetAttribute(xmlNode, "label", resourceManager);
      string nodeId = XmlSupport.GetAttribute(xmlNode, "fdt:nodeId", resourceManager);

      // Mandatory parameters
      int functionId = XmlSupport.GetAttributeAsInt(xmlNode, "functionId", resourceManager);
      bool printable = XmlSupport.GetAttributeAsBool(xmlNode, "printable", resourceManager);
      bool resizable = XmlSupport.GetAttributeAsBool(xmlNode, "resizable", resourceManager);

      // Null when no appId:FDTApplicationIds child exists; the constructors receive that null as
      // it is.
      fdtApplicationIds = GetFdtApplicationIds(xmlNode, namespaceManager, resourceManager);

      if (isChannel == false) {
        bool hasGui = XmlSupport.GetAttributeAsBool(xmlNode, "hasGUI", resourceManager);
        DtmFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, false, resourceManager) as DtmFunctionStatus;

        return new DtmFunction(resourceManager, nodeId, name, help, visibleName, functionId, functionStatus, hasGui, printable, resizable, fdtApplicationIds);
      }
      else {
        ChannelFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, true, resourceManager) as ChannelFunctionStatus;

        return new ChannelFunction(resourceManager, nodeId, name, help, visibleName, functionId, functionStatus, printable, resizable, fdtApplicationIds);
      }
    }

    /// <summary>
    /// Builds one StandardFunction from its attributes plus its optional Icon, ApplicationId and
    /// Status children. No label attribute is read.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static StandardFunction GetStandardFunction(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      string name = XmlSupport.GetAttribute(xmlNode, "fdt:name", resourceManager);
      string help = XmlSupport.GetAttribute(xmlNode, "help", resourceManager);
      string nodeId = XmlSupport.GetAttribute(xmlNode, "fdt:nodeId", resourceManager);

      // Mandatory parameters
      int functionId = XmlSupport.GetAttributeAsInt(xmlNode, "functionId", resourceManager);
      FunctionIcon functionIcon = GetFunctionIcon(xmlNode, namespaceManager, resourceManager);
      ApplicationId applicationId = GetApplicationId(xmlNode, namespaceManager, resourceManager);

      if (isChannel == false) {
        bool printable, resizable;

        // Unlike GetFunction, these values come from attributes with the StandardFunction suffix,
        // read through the GetAttributeAsBool overload that takes an extra true argument. The
        // channel branch does not read them at all.
        printable = XmlSupport.GetAttributeAsBool(xmlNode, "printableStandardFunction", resourceManager, true);
        resizable = XmlSupport.GetAttributeAsBool(xmlNode, "resizableStandardFunction", resourceManager, true);

        DtmFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, false, resourceManager) as DtmFunctionStatus;

        return new DtmStandardFunction(resourceManager, nodeId, name, help, functionId, functionStatus, printable, resizable, applicationId, functionIcon);
      }
      else {
        ChannelFunctionStatus functionStatus = GetFunctionStatus(xmlNode, namespaceManager, true, resourceManager) as ChannelFunctionStatus;

        return new ChannelStandardFunction(resourceManager, nodeId, name, help, functionId, functionStatus, applicationId, functionIcon);
      }
    }

    /// <summary>
    /// Builds a Document from its label, path and fdt:nodeId attributes, plus either the OpenWith
    /// program names or a MimeType value.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static Document GetDocument(XmlNode xmlNode, XmlNamespaceManager namespaceManager, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      string[] openWith;
      string mimeType, nodeId;

      string visibleName = XmlSupport.GetAttribute(xmlNode, "label", resourceManager);
      string uri = XmlSupport.GetAttribute(xmlNode, "path", resourceManager);
      nodeId = XmlSupport.GetAttribute(xmlNode, "fdt:nodeId", resourceManager);

      openWith = GetOpenWith(xmlNode, namespaceManager, resourceManager);
      mimeType = GetMimeType(xmlNode, namespaceManager, resourceManager);

      // The constructor is chosen by which optional children exist. OpenWith only gives the
      // program-name form, MimeType only gives the mime-type form, and neither gives the mime-type
      // form with an empty string. When both exist, control falls through to the log and a null
      // result, which GetFunctions turns into an exception.
      if (openWith != null && mimeType == null) {
        return new Document(resourceManager, nodeId, visibleName, uri, openWith);
      }
      else if (openWith == null && mimeType != null) {
        return new Document(resourceManager, nodeId, visibleName, uri, mimeType);
      }
      else if (openWith == null && mimeType == null) {
        return new Document(resourceManager, nodeId, visibleName, uri, "");
      }

      TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Document", TraceEventType.Error);
      return null;
    }

    /// <summary>
    /// Reads the first def:Status child and returns null when there is none. Both kinds read
    /// enabled, hidden, separator and fdt:nodeId; the DTM kind also reads toggle and checked. The
    /// result is therefore a DtmFunctionStatus when isChannel is false and a ChannelFunctionStatus
    /// otherwise.
    /// </summary>
    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static AbstractBaseStatus GetFunctionStatus(XmlNode xmlNode, XmlNamespaceManager namespaceManager, bool isChannel, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      XmlNode nodeStatus = xmlNode.SelectSingleNode("def:Status", namespaceManager);

      if (nodeStatus != null) {
        // Optional attributes
        bool enabled = XmlSupport.GetAttributeAsBool(nodeStatus, "enabled", resourceManager);
        bool hidden = XmlSupport.GetAttributeAsBool(nodeStatus, "hidden", resourceManager);
        bool separator = XmlSupport.GetAttributeAsBool(nodeStatus, "separator", resourceManager);
        string nodeId = XmlSupport.GetAttribute(nodeStatus, "fdt:nodeId", resourceManager);

        if (isChannel == false) {
          // Mandatory attributes
          bool toggle = XmlSupport.GetAttributeAsBool(nodeStatus, "toggle", resourceManager);
          bool checked_ = XmlSupport.GetAttributeAsBool(nodeStatus, "checked", resourceManager);

          return new DtmFunctionStatus(resourceManager, nodeId, toggle, checked_, enabled, hidden, separator);
        }
        else {
          return new ChannelFunctionStatus(resourceManager, nodeId, enabled, hidden, separator);
        }
      }

      // No status found
      return null;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static ApplicationId GetApplicationId(XmlNode xmlNode, XmlNamespaceManager namespaceManager, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      // Only a direct child with the appId prefix, as bound in namespaceManager, matches. When
      // there are several, SelectSingleNode takes the first.
      XmlNode nodeApplicationId = xmlNode.SelectSingleNode("appId:ApplicationId", namespaceManager);

      if (nodeApplicationId != null) {
        // ApplicationID, with a capital D, is the enum type passed to GetAttributeAsEnum.
        // ApplicationId is the XmlWrapper class picked by the using alias at the top, and it wraps
        // that enum value together with the child's fdt:nodeId.
        ApplicationID applicationId = (ApplicationID)XmlSupport.GetAttributeAsEnum(nodeApplicationId, "applicationId", typeof(ApplicationID), resourceManager);
        string nodeId = XmlSupport.GetAttribute(nodeApplicationId, "fdt:nodeId", resourceManager);

        return new ApplicationId(resourceManager, nodeId, applicationId);
      }

      // No FDT application identifiers found
      return null;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static IFdtApplicationIds GetFdtApplicationIds(XmlNode xmlNode, XmlNamespaceManager namespaceManager, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      // Returns null only when the container element is missing. A container that exists yields an
      // FdtApplicationIds object even if none of its children produced an entry.
      XmlNode nodeFDTApplicationIds = xmlNode.SelectSingleNode("appId:FDTApplicationIds", namespaceManager);

      if (nodeFDTApplicationIds != null) {
        string nodeId = XmlSupport.GetAttribute(nodeFDTApplicationIds, "fdt:nodeId", resourceManager);
        FdtApplicationIds resultFdtApplicationIds = new FdtApplicationIds(resourceManager, nodeId);

        // Every child node of the container, comments included, is passed to GetApplicationId, and
        // children for which it returns null are left out.
        foreach (XmlNode nodeApplicationId in nodeFDTApplicationIds) {
          IApplicationId applicationId = GetApplicationId(nodeApplicationId, namespaceManager, resourceManager);

          if (applicationId != null) {
            resultFdtApplicationIds.AddApplicationId(applicationId);
          }
        }

        return resultFdtApplicationIds;
      }

      // No FDT application identifiers found
      return null;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static FunctionIcon GetFunctionIcon(XmlNode xmlNode, XmlNamespaceManager namespaceManager, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      // Reads the first def:Icon child; its path attribute becomes the icon's uri, and a missing
      // Icon child gives null.
      XmlNode nodeFDTIcon = xmlNode.SelectSingleNode("def:Icon", namespaceManager);

      if (nodeFDTIcon != null) {
        string nodeId, uri;

        uri = XmlSupport.GetAttribute(nodeFDTIcon, "path", resourceManager);
        nodeId = XmlSupport.GetAttribute(nodeFDTIcon, "fdt:nodeId", resourceManager);

        return new FunctionIcon(resourceManager, nodeId, uri);
      }

      // No FDT Function Icon found
      return null;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static string[] GetOpenWith(XmlNode xmlNode, XmlNamespaceManager namespaceManager, ResourceManager resourceManager) {
      XmlNodeList xmlNodeList;
      string[] openWith = null;

      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      xmlNodeList = xmlNode.SelectNodes("def:OpenWith", namespaceManager);

      // Two OpenWith children, for example, give a two-element array of their programName values
      // in document order. With no OpenWith children the array stays null, and GetDocument uses
      // that null to tell that no OpenWith list exists.
      if (xmlNodeList.Count > 0) {
        openWith = new string[xmlNodeList.Count];
      }

      int i = 0;

      foreach (XmlNode nodeOpenWith in xmlNodeList) {
        if (openWith != null) {
          openWith[i] = XmlSupport.GetAttribute(nodeOpenWith, "programName", resourceManager);
        }

        i++;
      }

      return openWith;
    }

    [Obsolete("This method should be removed and replaced by using default XmlReader and Writer operations as used in all ohter XmlWrapper classes")]
    private static string GetMimeType(XmlNode xmlNode, XmlNamespaceManager namespaceManager, ResourceManager resourceManager) {
      if (xmlNode == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException("xmlNode");
      }

      if (namespaceManager == null) {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NamespaceManager", TraceEventType.Error);
        throw new ArgumentNullException("namespaceManager");
      }

      // Reads the first def:MimeType child. The path attribute is tried first, and mime-type only
      // when that lookup yields null. If the child exists but neither lookup gives a value, null
      // is returned, which GetDocument treats like a missing MimeType.
      XmlNode nodeMimeType = xmlNode.SelectSingleNode("def:MimeType", namespaceManager);

      if (nodeMimeType != null) {
        string mimeType = null;

        mimeType = XmlSupport.GetAttribute(nodeMimeType, "path", resourceManager);

        if (mimeType == null) {
          mimeType = XmlSupport.GetAttribute(nodeMimeType, "mime-type", resourceManager);
        }

        return mimeType;
      }

      return null;
    }

    #endregion Private Methods
  }
}
