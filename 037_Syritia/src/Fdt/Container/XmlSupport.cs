/*
 * Builds XML text under an FDT root element with namespace declarations, turns XML text into
 * XmlDocument objects, runs XPath queries and reads attribute values as typed results. Writing
 * goes through an XmlTextWriter over a caller's StringBuilder: StartXmlDocument opens the document
 * and the root, the caller writes children, and EndXmlDocument closes the root and the writer so
 * the text can be read from the builder. CreateBasicFdtXmlDocument chains these two calls to make
 * an empty root, which GetXmlDocument then fills with a fragment. The query helpers rewrite
 * unprefixed XPath steps to a "def" prefix, and most argument checks log through the shared trace
 * source before they throw.
 */
using Syritia.Fdt.Container;
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
namespace Syritia.Fdt.Container
{
  /// <summary>
  /// Every member is static and the only shared state is the trace source, so calls need no set-up;
  /// the one required order is that a writer from StartXmlDocument is finished with EndXmlDocument.
  /// </summary>
  public static class XmlSupport
  {
    /// <summary>
    /// Used by every method for logging. Its default switch level is Error, so the Warning and
    /// Information messages written below stay filtered out unless configuration raises the level.
    /// </summary>
    private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.XmlQuickAccess", SourceLevels.Error);

    /// <summary>
    /// Returns the writer with the FDT root still open, so the caller can add children before
    /// calling EndXmlDocument. Each entry has the form "uri;prefix"; for example
    /// "x-schema:A.xml;fdt" declares xmlns:fdt="x-schema:A.xml", while "x-schema:B.xml" with no
    /// semicolon declares the default namespace xmlns="x-schema:B.xml".
    /// </summary>
    public static XmlTextWriter StartXmlDocument(
      StringBuilder documentStringBuilder,
      string[] xmlSchemaPathEntries,
      bool closeFirstElement,
      ResourceManager resourceManager)
    {
      if (documentStringBuilder == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Error);
        throw new ArgumentNullException("documentStringBuilder");
      }
      if (xmlSchemaPathEntries == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xmlSchemaPathEntries));
      }
      // A missing resource manager is only reported, not rejected; the method goes on and passes
      // the null manager to later log calls.
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      XmlTextWriter xmlTextWriter = new XmlTextWriter(new StringWriter(documentStringBuilder));
      xmlTextWriter.Namespaces = true;
      xmlTextWriter.WriteStartDocument();
      xmlTextWriter.WriteStartElement("FDT");
      // The declarations are written as attributes of the root, so they must come before any child
      // content is written to the writer.
      foreach (string xmlSchemaPathEntry in xmlSchemaPathEntries)
      {
        // The text before the first semicolon is the namespace URI and the text after it is the
        // prefix; anything after a second semicolon is ignored, so "a;b;c" declares prefix b for
        // URI a.
        string[] entryParts = xmlSchemaPathEntry.Split(';');
        string schemaUri;
        if (entryParts[0] != null && entryParts.Length != 0)
        {
          schemaUri = entryParts[0];
        }
        else
        {
          TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPath", TraceEventType.Error);
          throw new ArgumentNullException("xmlSchemaPath");
        }
        string schemaPrefix;
        // With no prefix part the local name is empty, and the writer then emits a default
        // namespace declaration rather than a prefixed one.
        if (entryParts.Length > 1 && entryParts[1] != null && entryParts.Length != 0)
          schemaPrefix = entryParts[1];
        else
          schemaPrefix = string.Empty;
        xmlTextWriter.WriteAttributeString("xmlns", schemaPrefix, null, schemaUri);
      }
      // When true the root is closed straight after its declarations, which gives an empty FDT
      // element.
      if (closeFirstElement)
        xmlTextWriter.WriteEndElement();
      return xmlTextWriter;
    }

    /// <summary>
    /// Wraps the path and prefix into a single "path;prefix" entry and delegates to the array
    /// overload. For example ("x-schema:S.xml", "fdt") becomes "x-schema:S.xml;fdt", and a null or
    /// empty prefix becomes "x-schema:S.xml;", which declares a default namespace.
    /// </summary>
    public static XmlTextWriter StartXmlDocument(
      StringBuilder documentStringBuilder,
      string xmlSchemaPath,
      string prefix,
      bool closeFirstElement,
      ResourceManager resourceManager)
    {
      if (documentStringBuilder == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Error);
        throw new ArgumentNullException("documentStringBuilder");
      }
      // An empty path is rejected in the same way as a null one and raises ArgumentNullException.
      if (xmlSchemaPath == null || xmlSchemaPath.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPath", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xmlSchemaPath));
      }
      if (prefix == null || prefix.Length < 1)
        prefix = string.Empty;
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      return XmlSupport.StartXmlDocument(documentStringBuilder, new string[1]
      {
        xmlSchemaPath + ";" + prefix
      }, closeFirstElement, resourceManager);
    }

    /// <summary>
    /// Closes the innermost open element, which is the FDT root once the caller has closed its own
    /// children, then ends the document and closes the writer so the buffered text is flushed. The
    /// builder is only checked for null here; the text reaches it through the StringWriter that
    /// StartXmlDocument bound to the writer.
    /// </summary>
    public static void EndXmlDocument(
      StringBuilder documentStringBuilder,
      XmlTextWriter xmlTextWriter,
      ResourceManager resourceManager)
    {
      if (documentStringBuilder == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Error);
        throw new ArgumentNullException("documentStringBuilder");
      }
      if (xmlTextWriter == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlTextWriter", TraceEventType.Error);
        throw new ArgumentNullException("xmlTextWriter");
      }
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      xmlTextWriter.WriteEndElement();
      xmlTextWriter.WriteEndDocument();
      xmlTextWriter.Close();
    }

    /// <summary>
    /// Produces the text of a childless FDT root that declares DTMInitSchema as the default
    /// namespace and FDTDataTypesSchema and DTMInformationSchema under the prefixes fdt and
    /// dtminfo. Because closeFirstElement is false, EndXmlDocument is the call that closes the
    /// root.
    /// </summary>
    public static string CreateBasicFdtXmlDocument(ResourceManager resourceManager)
    {
      StringBuilder documentStringBuilder = new StringBuilder();
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(documentStringBuilder, new string[3]
      {
        "x-schema:DTMInitSchema.xml",
        "x-schema:FDTDataTypesSchema.xml;fdt",
        "x-schema:DTMInformationSchema.xml;dtminfo"
      }, false, resourceManager);
      XmlSupport.EndXmlDocument(documentStringBuilder, xmlTextWriter, resourceManager);
      return documentStringBuilder.ToString();
    }

    /// <summary>
    /// The whole string must be a well-formed document; LoadXml throws XmlException if it is not.
    /// </summary>
    public static XmlDocument GetXmlDocument(string xmlContent, ResourceManager resourceManager)
    {
      XmlDocument xmlDocument = new XmlDocument();
      if (string.IsNullOrEmpty(xmlContent))
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.InnerXmlContent", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xmlContent));
      }
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      xmlDocument.LoadXml(xmlContent);
      return xmlDocument;
    }

    /// <summary>
    /// Wraps a fragment in the basic FDT root. Because InnerXml is parsed within the root's
    /// namespace scope, the fragment may use the fdt and dtminfo prefixes without declaring them,
    /// and its unprefixed elements fall in the root's default namespace. The returned manager holds
    /// only the one prefix/URI pair given here, which lets XPath reach those elements.
    /// </summary>
    public static XmlDocument GetXmlDocument(
      string innerXmlContent,
      string prefix,
      string uri,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      XmlDocument xmlDocument = new XmlDocument();
      if (innerXmlContent == null || innerXmlContent.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.InnerXmlContent", TraceEventType.Error);
        throw new ArgumentNullException(nameof (innerXmlContent));
      }
      if (prefix == null || prefix.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix));
      }
      if (uri == null || uri.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Uri", TraceEventType.Error);
        throw new ArgumentNullException(nameof (uri));
      }
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      // The root has to be loaded first, because the fragment is placed inside DocumentElement,
      // which does not exist until the document is loaded.
      string documentContent = XmlSupport.CreateBasicFdtXmlDocument(resourceManager);
      xmlDocument.LoadXml(documentContent);
      namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
      namespaceManager.AddNamespace(prefix, uri);
      xmlDocument.DocumentElement.InnerXml = innerXmlContent;
      return xmlDocument;
    }

    /// <summary>
    /// Same as the overload above, but the namespace manager is discarded, so the caller only gets
    /// the filled document.
    /// </summary>
    public static XmlDocument GetXmlDocument(
      string innerXmlContent,
      string prefix,
      string uri,
      ResourceManager resourceManager)
    {
      if (innerXmlContent == null || innerXmlContent.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.InnerXmlContent", TraceEventType.Error);
        throw new ArgumentNullException(nameof (innerXmlContent));
      }
      if (prefix == null || prefix.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix));
      }
      if (uri == null || uri.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Uri", TraceEventType.Error);
        throw new ArgumentNullException(nameof (uri));
      }
      if (resourceManager == null)
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlSchemaPathEntries", TraceEventType.Warning);
      XmlNamespaceManager namespaceManager;
      return XmlSupport.GetXmlDocument(innerXmlContent, prefix, uri, out namespaceManager, resourceManager);
    }

    /// <summary>
    /// Loads documentContent and selects nodes relative to its root element, after rewriting every
    /// XPath step that has no colon and is longer than one character to use the "def" prefix. Those
    /// rewritten steps only resolve if some pair registers "def", which happens when uri1 is given
    /// without prefix1; otherwise the query cannot resolve that prefix. A URI without a prefix is
    /// tolerated only for the first pair; for pairs two to six it throws.
    /// </summary>
    public static XmlNodeList GetXmlNodeList(
      string documentContent,
      string xPath,
      string prefix1,
      string uri1,
      string prefix2,
      string uri2,
      string prefix3,
      string uri3,
      string prefix4,
      string uri4,
      string prefix5,
      string uri5,
      string prefix6,
      string uri6,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      XmlDocument xmlDocument = new XmlDocument();
      StringBuilder stringBuilder = new StringBuilder();
      int emptyStepCount = 0;
      if (documentContent == null || documentContent.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.DocumentContent", TraceEventType.Error);
        throw new ArgumentNullException(nameof (documentContent));
      }
      if (xPath == null || xPath.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XPath", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xPath));
      }
      if ((prefix1 == null || prefix1.Length < 1) && uri1 != null && uri1.Length > 0)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Information);
        prefix1 = "def";
      }
      if ((prefix2 == null || prefix2.Length < 1) && uri2 != null && uri2.Length > 0)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix2));
      }
      if ((prefix3 == null || prefix3.Length < 1) && uri3 != null && uri3.Length > 0)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix3));
      }
      if ((prefix4 == null || prefix4.Length < 1) && uri4 != null && uri4.Length > 0)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix4));
      }
      if ((prefix5 == null || prefix5.Length < 1) && uri5 != null && uri5.Length > 0)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix5));
      }
      if ((prefix6 == null || prefix6.Length < 1) && uri6 != null && uri6.Length > 0)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Prefix", TraceEventType.Error);
        throw new ArgumentNullException(nameof (prefix6));
      }
      namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
      // A pair is registered only when the uri is at least two characters long and the prefix is
      // not empty; an empty pair is skipped.
      if (uri1 != null && uri1.Length > 1 && prefix1 != null && prefix1.Length > 0)
        namespaceManager.AddNamespace(prefix1, uri1);
      if (uri2 != null && uri2.Length > 1 && prefix2 != null && prefix2.Length > 0)
        namespaceManager.AddNamespace(prefix2, uri2);
      if (uri3 != null && uri3.Length > 1 && prefix3 != null && prefix3.Length > 0)
        namespaceManager.AddNamespace(prefix3, uri3);
      if (uri4 != null && uri4.Length > 1 && prefix4 != null && prefix4.Length > 0)
        namespaceManager.AddNamespace(prefix4, uri4);
      if (uri5 != null && uri5.Length > 1 && prefix5 != null && prefix5.Length > 0)
        namespaceManager.AddNamespace(prefix5, uri5);
      if (uri6 != null && uri6.Length > 1 && prefix6 != null && prefix6.Length > 0)
        namespaceManager.AddNamespace(prefix6, uri6);
      // Trace for "Item//fdt:Sub": the split gives "Item", "" and "fdt:Sub"; "Item" becomes
      // "def:Item", the empty step adds "/" and sets the counter to 1, and since 1 < 2 a separator
      // is added before "fdt:Sub", which gives "def:Item//fdt:Sub". "Item/Sub" becomes
      // "def:Item/def:Sub".
      string[] steps = xPath.Split('/');
      for (int index = 0; index < steps.Length; ++index)
      {
        string step = steps[index];
        // An empty step marks a slash that the split removed, so it puts that slash back and is
        // counted; the two later branches add a separator only while fewer than two such slashes
        // are pending.
        if (step.Length < 1)
        {
          stringBuilder.Append("/");
          ++emptyStepCount;
        }
        else if (step.IndexOf(':') < 0 && step.Length > 1)
        {
          if (stringBuilder.Length > 0 && index > 0 && emptyStepCount < 2)
            stringBuilder.Append("/");
          stringBuilder.Append("def");
          stringBuilder.Append(":");
          stringBuilder.Append(step);
          emptyStepCount = 0;
        }
        else
        {
          if (stringBuilder.Length > 0 && index > 0 && emptyStepCount < 2)
            stringBuilder.Append("/");
          stringBuilder.Append(step);
          emptyStepCount = 0;
        }
      }
      // The manager was built on this document's name table before loading, so the two share
      // atomized names during selection.
      xmlDocument.LoadXml(documentContent);
      return xmlDocument.DocumentElement.SelectNodes(stringBuilder.ToString(), namespaceManager);
    }

    /// <summary>
    /// This and the shorter overloads below pad the unused prefix/URI pairs with empty strings,
    /// which the main overload neither validates nor registers.
    /// </summary>
    public static XmlNodeList GetXmlNodeList(
      string documentContent,
      string xPath,
      string prefix1,
      string uri1,
      string prefix2,
      string uri2,
      string prefix3,
      string uri3,
      string prefix4,
      string uri4,
      string prefix5,
      string uri5,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      return XmlSupport.GetXmlNodeList(documentContent, xPath, prefix1, uri1, prefix2, uri2, prefix3, uri3, prefix4, uri4, prefix5, uri5, string.Empty, string.Empty, out namespaceManager, resourceManager);
    }

    public static XmlNodeList GetXmlNodeList(
      string documentContent,
      string xPath,
      string prefix1,
      string uri1,
      string prefix2,
      string uri2,
      string prefix3,
      string uri3,
      string prefix4,
      string uri4,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      return XmlSupport.GetXmlNodeList(documentContent, xPath, prefix1, uri1, prefix2, uri2, prefix3, uri3, prefix4, uri4, string.Empty, string.Empty, string.Empty, string.Empty, out namespaceManager, resourceManager);
    }

    public static XmlNodeList GetXmlNodeList(
      string documentContent,
      string xPath,
      string prefix1,
      string uri1,
      string prefix2,
      string uri2,
      string prefix3,
      string uri3,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      return XmlSupport.GetXmlNodeList(documentContent, xPath, prefix1, uri1, prefix2, uri2, prefix3, uri3, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, out namespaceManager, resourceManager);
    }

    public static XmlNodeList GetXmlNodeList(
      string documentContent,
      string xPath,
      string prefix1,
      string uri1,
      string prefix2,
      string uri2,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      return XmlSupport.GetXmlNodeList(documentContent, xPath, prefix1, uri1, prefix2, uri2, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, out namespaceManager, resourceManager);
    }

    public static XmlNodeList GetXmlNodeList(
      string documentContent,
      string xPath,
      string prefix,
      string uri,
      out XmlNamespaceManager namespaceManager,
      ResourceManager resourceManager)
    {
      return XmlSupport.GetXmlNodeList(documentContent, xPath, prefix, uri, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, out namespaceManager, resourceManager);
    }

    /// <summary>
    /// Reads the named attributes from the first node that xPath matches and returns them in the
    /// same order as the names; a missing attribute gives null in its slot. For example, names
    /// {"id","name"} on &lt;x id="5"/&gt; give {"5", null}. If nothing matches, an array of nulls
    /// of the same length comes back, and a null or empty name list gives null.
    /// </summary>
    public static string[] GetDataEntriesFromNode(
      XmlNode xmlNodeRoot,
      string xPath,
      XmlNamespaceManager namespaceManager,
      string[] searchedDataEntries)
    {
      if (searchedDataEntries != null && searchedDataEntries.Length != 0)
      {
        string[] dataEntriesFromNode = new string[searchedDataEntries.Length];
        int index = 0;
        XmlNode xmlNode = xmlNodeRoot.SelectSingleNode(xPath, namespaceManager);
        if (xmlNode != null)
        {
          foreach (string name in searchedDataEntries)
          {
            dataEntriesFromNode[index] = XmlSupport.GetAttribute(xmlNode, name, null);
            ++index;
          }
        }
        return dataEntriesFromNode;
      }
      return null;
    }

    /// <summary>
    /// Returns one row per matched node in document order, each row built the same way as in
    /// GetDataEntriesFromNode. When nothing matches, SelectNodes returns an empty list, so the
    /// result is an empty outer array rather than null; a null or empty name list gives null.
    /// </summary>
    public static string[][] GetDataEntriesFromNodes(
      XmlNode xmlNodeRoot,
      string xPath,
      XmlNamespaceManager namespaceManager,
      string[] searchedDataEntries)
    {
      if (searchedDataEntries != null && searchedDataEntries.Length != 0)
      {
        XmlNodeList xmlNodeList = xmlNodeRoot.SelectNodes(xPath, namespaceManager);
        if (xmlNodeList != null)
        {
          string[][] dataEntriesFromNodes = new string[xmlNodeList.Count][];
          int nodeIndex = 0;
          foreach (XmlNode xmlNode in xmlNodeList)
          {
            int entryIndex = 0;
            string[] dataEntries = new string[searchedDataEntries.Length];
            if (xmlNode != null)
            {
              foreach (string name in searchedDataEntries)
              {
                dataEntries[entryIndex] = XmlSupport.GetAttribute(xmlNode, name, null);
                ++entryIndex;
              }
            }
            dataEntriesFromNodes[nodeIndex] = dataEntries;
            ++nodeIndex;
          }
          return dataEntriesFromNodes;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns null when no node matches or the node lacks the attribute; if a node matches, a null
    /// or empty name reaches GetAttribute and throws there.
    /// </summary>
    public static string GetSingleDataEntryFromNode(
      XmlNode xmlNodeRoot,
      string xPath,
      XmlNamespaceManager namespaceManager,
      string searchedDataEntry)
    {
      return XmlSupport.GetDataEntriesFromNode(xmlNodeRoot, xPath, namespaceManager, new string[1]
      {
        searchedDataEntry
      })[0];
    }

    /// <summary>
    /// Looks the attribute up by its qualified name and returns null when it is absent, so callers
    /// can tell a missing attribute from an empty one.
    /// </summary>
    public static string GetAttribute(
      XmlNode xmlNode,
      string attributeName,
      ResourceManager resourceManager)
    {
      if (xmlNode == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.xmlNode", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xmlNode));
      }
      if (attributeName == null || attributeName.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.AttributeName", TraceEventType.Error);
        throw new ArgumentNullException(nameof (attributeName));
      }
      XmlAttribute attributeNode = xmlNode.Attributes[attributeName];
      if (attributeNode != null)
        return attributeNode.Value;
      return null;
    }

    /// <summary>
    /// Only the exact value "1" yields true; "0", "true" or a missing attribute all yield false.
    /// </summary>
    public static bool GetAttributeAsBool(
      XmlNode xmlNode,
      string attributeName,
      ResourceManager resourceManager)
    {
      string attribute = XmlSupport.GetAttribute(xmlNode, attributeName, resourceManager);
      if (attribute == null || !attribute.Equals("1"))
        return false;
      return true;
    }

    /// <summary>
    /// A missing attribute yields defaultValue; any present value other than "1", including "true"
    /// or an empty string, yields false.
    /// </summary>
    public static bool GetAttributeAsBool(
      XmlNode xmlNode,
      string attributeName,
      ResourceManager resourceManager,
      bool defaultValue)
    {
      string attribute = XmlSupport.GetAttribute(xmlNode, attributeName, resourceManager);
      if (attribute == null)
        return defaultValue;
      return attribute.CompareTo("1") == 0;
    }

    /// <summary>
    /// A missing attribute gives null, which Convert.ToInt32 turns into 0; non-numeric text throws
    /// FormatException and values outside the int range throw OverflowException, parsed with the
    /// current culture.
    /// </summary>
    public static int GetAttributeAsInt(
      XmlNode xmlNode,
      string attributeName,
      ResourceManager resourceManager)
    {
      return Convert.ToInt32(XmlSupport.GetAttribute(xmlNode, attributeName, resourceManager));
    }

    /// <summary>
    /// Works like GetAttributeAsInt, but negative text such as "-1" throws OverflowException
    /// because uint cannot hold it; a missing attribute gives 0.
    /// </summary>
    public static uint GetAttributeAsUInt(
      XmlNode xmlNode,
      string attributeName,
      ResourceManager resourceManager)
    {
      return Convert.ToUInt32(XmlSupport.GetAttribute(xmlNode, attributeName, resourceManager));
    }

    /// <summary>
    /// Never lets a parse failure escape: a missing or empty value, unparsable text or an overflow
    /// is logged and 0.0 is returned. The ArgumentNullException that GetAttribute throws for a null
    /// node or name is caught here too, and the text is parsed with the current culture's decimal
    /// separator.
    /// </summary>
    public static double GetAttributeAsDouble(
      XmlNode xmlNode,
      string attributeName,
      ResourceManager resourceManager)
    {
      double num = 0.0;
      try
      {
        string attribute = XmlSupport.GetAttribute(xmlNode, attributeName, resourceManager);
        if (string.IsNullOrEmpty(attribute))
          throw new ArgumentNullException("number");
        num = Convert.ToDouble(attribute);
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, null, nameof (ArgumentNullException), ex.Message, TraceEventType.Error);
      }
      catch (FormatException ex)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, null, nameof (FormatException), ex.Message, TraceEventType.Error);
      }
      catch (OverflowException ex)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, null, nameof (OverflowException), ex.Message, TraceEventType.Error);
      }
      return num;
    }

    /// <summary>
    /// Accepts only a value that exactly matches a member name of enumType, case-sensitively;
    /// anything else, or a missing attribute, is replaced by "unknown", so enumType must define a
    /// member named unknown or Enum.Parse throws ArgumentException.
    /// </summary>
    public static object GetAttributeAsEnum(
      XmlNode xmlNode,
      string attributeName,
      Type enumType,
      ResourceManager resourceManager)
    {
      string attribute = XmlSupport.GetAttribute(xmlNode, attributeName, resourceManager);
      if (attribute == null || !Enum.IsDefined(enumType, attribute))
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Attribute", TraceEventType.Warning);
        attribute = "unknown";
      }
      object obj = Enum.Parse(enumType, attribute, false);
      if (obj == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.CreatedEnum", TraceEventType.Error);
        throw new ArgumentNullException("createdEnum");
      }
      return obj;
    }

    /// <summary>
    /// Reads the attribute from the reader's current element, qualified by namespaceURI when one is
    /// given. A missing or empty value throws only when isRequired is set; otherwise null is
    /// returned, and a value that names no member also returns null without logging.
    /// </summary>
    public static object GetAttributeAsEnum(
      ResourceManager resourceManager,
      XmlReader xmlReader,
      string attributeName,
      string namespaceURI,
      Type enumType,
      bool isRequired)
    {
      object obj = null;
      if (xmlReader == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlReader", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xmlReader));
      }
      if (attributeName == null || attributeName.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.AttributeName", TraceEventType.Error);
        throw new ArgumentNullException(nameof (attributeName));
      }
      string attribute = string.IsNullOrEmpty(namespaceURI) ? xmlReader.GetAttribute(attributeName) : xmlReader.GetAttribute(attributeName, namespaceURI);
      if (attribute == null || attribute.Length < 1)
      {
        if (isRequired)
        {
          TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.Attribute", TraceEventType.Error);
          throw new ArgumentNullException("attribute");
        }
      }
      else
      {
        // These values are looked up under a name with the suffix "_EnumMember"; for example "int"
        // is looked up as "int_EnumMember", so enumType has to use those member names.
        switch (attribute)
        {
          case "default":
            attribute = "default_EnumMember";
            break;
          case "byte":
            attribute = "byte_EnumMember";
            break;
          case "float":
            attribute = "float_EnumMember";
            break;
          case "double":
            attribute = "double_EnumMember";
            break;
          case "int":
            attribute = "int_EnumMember";
            break;
          case "bool":
            attribute = "bool_EnumMember";
            break;
          case "string":
            attribute = "string_EnumMember";
            break;
        }
        if (Enum.IsDefined(enumType, attribute))
        {
          obj = Enum.Parse(enumType, attribute, false);
          if (obj == null)
          {
            TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.CreatedEnum", TraceEventType.Error);
            throw new ArgumentNullException("createdEnum");
          }
        }
      }
      return obj;
    }

    /// <summary>
    /// Delegates with a null namespace, so the attribute is looked up by its unqualified name.
    /// </summary>
    public static object GetAttributeAsEnum(
      ResourceManager resourceManager,
      XmlReader xmlReader,
      string attributeName,
      Type enumType,
      bool isRequired)
    {
      return XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, attributeName, null, enumType, isRequired);
    }

    /// <summary>
    /// Unlike the node-based overloads, this one parses with Convert.ToBoolean, so "true" or "True"
    /// gives true, a missing attribute gives false, and "1" or "0" throws FormatException.
    /// </summary>
    public static bool GetAttributeAsBool(
      ResourceManager resourceManager,
      XmlReader xmlReader,
      string attributeName,
      bool isRequired,
      bool valueSet)
    {
      valueSet = false;
      if (xmlReader == null)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.XmlReader", TraceEventType.Error);
        throw new ArgumentNullException(nameof (xmlReader));
      }
      if (attributeName == null || attributeName.Length < 1)
      {
        TraceWrapper.WriteMessageToLog(XmlSupport.traceSource, resourceManager, "ArgumentNullException.AttributeName", TraceEventType.Error);
        throw new ArgumentNullException(nameof (attributeName));
      }
      string attribute = xmlReader.GetAttribute(attributeName);
      return Convert.ToBoolean(attribute);
    }
  }
}
