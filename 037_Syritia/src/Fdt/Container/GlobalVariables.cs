/*
 * Gathers the container's shared constants: COM-style registry key names and category GUIDs, FDT
 * protocol identifiers held both as Guid and as text, XML node names, schema URIs with their
 * namespace prefixes, text fragments for assembling a root start tag, and date formats. It has no
 * behaviour and no state beyond these values. The const members are copied into each calling
 * assembly when it is compiled, while the static Guid and string fields are read at run time and
 * set once, when the class is first used.
 */
using System;

namespace Syritia.Fdt.Container
{
   public static class GlobalVariables
   {
      /// <summary>
      /// These names, with RegistryValue below, are the standard COM registry key and value names
      /// found under a class's CLSID entry, for example InprocServer32 for an in-process server.
      /// </summary>
      public const string ImplementedCategories = "Implemented Categories";
      public const string SubKeyClsId = "CLSID";
      public const string SubKeyProgId = "ProgId";
      public const string SubKeyVersion = "VERSION";
      public const string SubKeyInprocServer32 = "InprocServer32";

      // Fix Guid for DTM must be {036d1490-387b-11d4-86e1-00e0987270b9}
      public const string SubKeyDtm = "{036D1490-387B-11D4-86E1-00E0987270B9}";

      // DTM Categories (Fieldbus specific GUIDs defined in this file)
      public const string SubKeyDtmDevice = "{036D1491-387B-11D4-86E1-00E0987270B9}";
      /// <summary>
      /// The category GUIDs are written with braces, the form registry subkey names use, whereas
      /// the *IdValue strings further down carry the same kind of GUID text without braces.
      /// </summary>
      public const string SubKeyDtmModule = "{036D1492-387B-11D4-86E1-00E0987270B9}";
      public const string SubKeyDtmChannel = "{036D1493-387B-11D4-86E1-00E0987270B9}";
      public const string SubKeyDtmCommunication = "{036D1494-387B-11D4-86E1-00E0987270B9}";
      public const string SubKeyDtmActiveX = "{036D1495-387B-11D4-86E1-00E0987270B9}";
      public const string SubKeyDtmNonEmbedded = "{036D1496-387B-11D4-86E1-00E0987270B9}";

      // FielbusProtocol GUIDs for the DTM category DtmDevice
      public static Guid ProfibusDPV0Id = new Guid("036D1497-387B-11D4-86E1-00E0987270B9"); // same for all ProfibusDPV0 DTMs
      /// <summary>
      /// Guid cannot be a C# const, so these IDs are static fields parsed from their text when the
      /// class initializes; each equals the GUID in the matching *IdValue string below.
      /// </summary>
      public static Guid HartId = new Guid("036D1498-387B-11D4-86E1-00E0987270B9");         // same for all Hart DTMs
      public static Guid ProfibusDPV1Id = new Guid("036D1499-387B-11D4-86E1-00E0987270B9"); // same for all ProfibusDPV1 DTMs

      /// <summary>
      /// Unlike the SubKey constants around it, this is a static field, so callers read its value
      /// at run time instead of having it compiled into them.
      /// </summary>
      public static string SubKeyDtmDotNetClr20 = "{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}";

      // BTM Categories (Fieldbus specific GUIDs defined in this file)
      public const string SubKeyBtm = "{036D1690-387B-11D4-86E1-00E0987270B9}";

      // ApplicationIds for DTMs (Same as ids defined in FieldbusProtocol class (the values are the DTMs!!))
      public const string ProfibusDPV0IdValue = "036D1497-387B-11D4-86E1-00E0987270B9"; // is always 036d1497-387b-11d4-86e1-00e0987270b9 according to the spec
      /// <summary>
      /// Each string here parses to the same Guid as the matching field above, so the two forms
      /// compare equal once both are Guid values.
      /// </summary>
      public const string HartIdValue = "036D1498-387B-11D4-86E1-00E0987270B9"; // is always 036d1498-387b-11d4-86e1-00e0987270b9 according to the spec
      public const string ProfibusDPV1IdValue = "036D1499-387B-11D4-86E1-00E0987270B9"; // is always 036d1499-387b-11d4-86e1-00e0987270b9 according to the spec

      // ApplicationIds for BTMs (Same as ids defined in FieldbusProtocol class (the values are the BTMs!!))
      public const string FFH1IdValue = "036D1691-387B-11D4-86E1-00E0987270B9";
      public const string FFHSEIdValue = "036D1692-387B-11D4-86E1-00E0987270B9";
      public const string FFBlockProtocolIdValue = "036D1693-387B-11D4-86E1-00E0987270B9";
      /// <summary>
      /// The hex digits differ in letter case from entry to entry; Guid parsing ignores case, but
      /// an ordinal string comparison against these values does not.
      /// </summary>
      public const string InterbusPCPIdValue = "655d3f69-b757-4236-8e80-b0f78023b1dd";
      public const string ProfinetIOIdValue = "DFC98364-DAB8-493B-BB92-23B3F92FEBCD";
      public const string EthercatIdValue = "F3D5F96F-BB67-4210-9A8A-0D98B4C426DA";
      public const string EthernetIPIdValue = "7a4caff3-b89f-4e34-8832-04354de4b77e";

      /// <summary>
      /// The name of the COM registry value, kept under InprocServer32, that records a server's
      /// threading model.
      /// </summary>
      public const string RegistryValue = "ThreadingModel";

      public const string ProfibusDPV0Name = "Profibus DP/V0";
      public const string HartName = "Hart";
      public const string ProfibusDPV1Name = "Profibus DP/V1";
      public const string ProfinetIOName = "ProfiNet";
      public const string FFH1Name = "FF H1";
      public const string FFHSEName = "FF HSE";
      public const string FFBlockProtocolName = "FF standard block";
      public const string InterbusPCPName = "INTERBUS PCP";

      // FielbusProtocol GUIDs for the clsids of the respective FielbusProtocol DTM category DtmDevice
      public static Guid FFH1Id = new Guid("036D1691-387B-11D4-86E1-00E0987270B9"); // same for all FFH1 DTMs
      /// <summary>
      /// These are the Guid forms of the FF, Interbus, PROFINET IO, EtherCAT and EtherNet/IP IDs;
      /// each parses the same text as its *IdValue constant above.
      /// </summary>
      public static Guid FFHSEId = new Guid("036D1692-387B-11D4-86E1-00E0987270B9"); // same for all FFHSE DTMs
      public static Guid FFBlockProtocolId = new Guid("036D1693-387B-11D4-86E1-00E0987270B9");   // same for all FFBlockProtocolIdValue DTMs
      public static Guid InterbusPCPId = new Guid("655d3f69-b757-4236-8e80-b0f78023b1dd");         // same for all Interbus DTMs
      public static Guid ProfinetIOId = new Guid("DFC98364-DAB8-493B-BB92-23B3F92FEBCD");         // same for all Profinet DTMs
      public static Guid EthercatId = new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA");         // same for all Ethercat DTMs
      public static Guid EthernetIPId = new Guid("7a4caff3-b89f-4e34-8832-04354de4b77e");         // same for all EthernetIP DTMs

      /// <summary>
      /// Element and attribute names for FDT XML. Those with the appId: prefix are qualified names
      /// and resolve only in a document that binds appId, for instance to FdtApplicationIdSchema.
      /// </summary>
      public const string FdtNamespace = "FDT";
      public const string UriFdtOperationPhaseSchema = "x-schema:FDTOperationPhaseSchema.xml";
      public const string SchemaAttribute = "xmlns";
      public const string StatusNodeName = "Status";
      /// <summary>
      /// This is the name System.Xml gives every comment node, so matching it tells comments apart
      /// from elements when walking child nodes.
      /// </summary>
      public const string XmlComment = "#comment";
      public const string Document = "Document";
      public const string Function = "Function";
      public const string Functions = "Functions";
      public const string StandardFunction = "StandardFunction";
      public const string StandardFunctions = "StandardFunctions";
      public const string FdtApplicationIdsNodeName = "appId:FDTApplicationIds";
      public const string FunctionIconName = "Icon";
      public const string OpenWithName = "OpenWith";
      public const string MimeTypeName = "MimeType";
      public const string FdtFunctionCallNodeName = "FDTFunctionCall";
      public const string ApplicationIdNodeName = "appId:ApplicationId";
      public const string DtmChildListNodeName = "DtmChildList";
      public const string DtmParentListNodeName = "DtmParentList";
      public const string DtmSystemTagListNodeName = "DtmSystemTagList";
      public const string DtmSystemTagNodeName = "DtmSystemTag";
      public const string DtmPrimaryParentSystemTagNodeName = "DtmPrimaryParentSystemTag";
      public const string ScanModeNodeName = "ScanMode";
      public const string BusScanAddressRangesNodeName = "BusScanAddressRanges";

      /// <summary>
      /// Namespace URIs in the x-schema: form, each ending in the name of a schema file.
      /// </summary>
      public const string FdtTopologyScanRequestchema = "x-schema:FDTTopologyScanRequestSchema.xml";
      public const string DtmDeviceTypeIdentSchema = "x-schema:DTMDeviceTypeIdentSchema.xml";
      public const string DtmDeviceListSchema = "x-schema:DTMDeviceListSchema.xml";
      public const string TypeRequestSchema = "x-schema:TypeRequestSchema.xml";
      public const string DtmScanIdentSchema = "x-schema:DTMScanIdentSchema.xml";
      public const string DtmIdentSchema = "x-schema:DTMIdentSchema.xml";
      public const string DtmParameterSchema = "x-schema:DTMParameterSchema.xml";
      public const string FdtFaProcessImageSchema = "x-schema:FdtProcessImageSchema.xml";

      public const string FdtUserInformationNamespace = "FDTUserInformation";

      /// <summary>
      /// Each Prefix* constant is the namespace prefix paired with the schema URI right after it;
      /// for example, fdt pairs with the data-types schema, giving
      /// xmlns:fdt="x-schema:FDTDataTypesSchema.xml".
      /// </summary>
      public const string PrefixFdtDataTypesSchema = "fdt";
      public const string FdtDataTypesSchema = "x-schema:FDTDataTypesSchema.xml";

      public const string PrefixDtmInformationSchema = "dtmInfo";
      public const string DtmInformationSchema = "x-schema:DTMInformationSchema.xml";

      public const string FdtTopologyImportExportSchema = "x-schema:FDTTopologyImportExportSchema.xml";

      public const string PrefixIOLinkInlineSchema = "iolink";
      public const string IOLinkInlineSchema = "x-shema:#iolinkSchema";

      public const string PrefixInterbusInlineSchema = "interbus";
      public const string InterbusInlineSchema = "x-schema:#inlineSchema";

      public const string PrefixProfinetInlineSchema = "pnio";
      public const string ProfinetInlineSchema = "x-schema:#FDTProfinetIOParameterSchema.xml";

      public const string PrefixFdtApplicationIdSchema = "appId";
      public const string FdtApplicationIdSchema = "x-schema:FDTApplicationIdSchema.xml";

      public const string DtmFunctionsSchema = "x-schema:DTMFunctionsSchema.xml";
      public const string FdtUserMessageSchema = "x-schema:FDTUserMessageSchema.xml";

      public const string FdtTopologyScanRequestSchema = "x-schema:FDTTopologyScanRequestSchema.xml";
      public const string FdtBasicChannelParameterSchema = "x-schema:FDTBasicChannelParameterSchema.xml";
      public const string FdtProfibusChannelParameterSchema = "x-schema:FDTProfibusChannelParameterSchema.xml";
      public const string FdtProfinetIOChannelParameterSchema = "x-schema:FDTProfinetIOChannelParameterSchema.xml";
      public const string FdtInterbusChannelParameterSchema = "x-schema:FDTInterbusChannelParameterSchema.xml";
      public const string FdtHartChannelParameterSchema = "x-schema:FDTHARTChannelParameterSchema.xml";
      public const string FdtEthercatChannelParameterSchema = "x-schema:FDTEtherCATChannelParameterSchema.xml";

      public const string DefaultNamespacePrefix = "def";
      /// <summary>
      /// This is the file extension that most schema URIs in this class end with.
      /// </summary>
      public const string Suffix = ".xml";
      /// <summary>
      /// A date-only format: a four-digit year, a two-digit month and a two-digit day joined by
      /// hyphens. The second format adds a literal T and a 24-hour time to whole seconds, with no
      /// fraction or offset.
      /// </summary>
      public const string DateTimeConversionFormat = "yyyy-MM-dd";
      public const string DateTimeConversionFormat2 = "yyyy-MM-ddTHH:mm:ss";
      /// <summary>
      /// The leading space lets this fragment be found or cut out as one piece inside an XML
      /// declaration; .NET writes encoding="utf-16" there when XML is written through a
      /// StringWriter.
      /// </summary>
      public const string DotNetDefaultEncodingString = " encoding=\"utf-16\"";
      public const string FdtContainerDefaultEncodingString = "";
      /// <summary>
      /// These join into a root start tag. The order is &lt;, FDT, the first xmlns part, the
      /// operation-phase schema, the separator, fdt, =", the data-types schema, and the closing
      /// part. That gives &lt;FDT xmlns="x-schema:FDTOperationPhaseSchema.xml"
      /// xmlns:fdt="x-schema:FDTDataTypesSchema.xml"&gt;. Each further prefix repeats the separator
      /// and =" parts.
      /// </summary>
      public const string FirstElementBeginningPart = "<";
      public const string FirstElementBeginningSeparateFirstXmlnsPart = " xmlns=\"";
      public const string FirstElementBeginningSeparateXmlnsPart = "\" xmlns:";
      public const string FirstElementBeginningXmlsPart2 = "=\"";
      public const string FirstElementEndingPart = "\">";

      public const double DefaultFdtSchemaVersion = 1.21;

      public const string DefaultUserName = "FdtDefaultUser";
   }
}
