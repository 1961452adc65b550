/*
 * An empty class whose private constructor blocks creation from outside.
 */
namespace Syritia.Fdt.Mediator
{
	internal class NamespaceDoc
	{
		private NamespaceDoc()
		{
		}
	}
}
