namespace Syritia.Tci.Mediator.Configuration
{
	/// <remarks>
	/// This class is only required to document the namespace.
	/// </remarks>
	internal class NamespaceDoc
	{
		/// <summary>
		/// The private constructor keeps the class from being instantiated.
		/// </summary>
		private NamespaceDoc() {}
	}
}
