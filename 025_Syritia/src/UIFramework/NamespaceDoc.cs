namespace Syritia.UIFramework
{
	/// <summary>
	/// classes in the namespace that are not public, just used this class to document
	/// the namespace
	/// </summary>
	internal class NamespaceDoc
	{
		/// <summary>
		/// Private constructor keeps this documentation-only class from ever being instantiated.
		/// </summary>
		private NamespaceDoc()
		{
		}
	}
}
