namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Element name, prefix and namespaces of the FDT documents that the wrappers read and write.
    /// </summary>
    internal static class FdtXmlNames
    {
        public const string elementFDT = "FDT";
        public const string prefixDataTypes = "fdt";
        public const string namespaceDataTypes = "x-schema:FDTDataTypesSchema.xml";
        public const string namespaceDTMParameters = "x-schema:DTMParameterSchema.xml";
    }

    /// <summary>
    /// Namespaces of the FDT schemas as the documents name them.
    /// </summary>
    internal static class SchemaLocalization
    {
        public const string FDTDataTypesSchema = "x-schema:FDTDataTypesSchema.xml";
        public const string FdtProcessImageSchema = "x-schema:FDTProcessImageSchema.xml";
    }
}
