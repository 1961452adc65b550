namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Summary description for NamespaceDoc.
	/// </summary>
	class NamespaceDoc
	{
        /// <summary>
        /// Disable default constructor
        /// </summary>
		private NamespaceDoc()
		{
		}
	}
}
