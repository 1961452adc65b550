/*
 * Abstract base without members; the protected constructor lets only derived classes create
 * instances.
 */
namespace Syritia.Internal.ObjectStore.Model
{
	public abstract class InitializeArgs
	{
		protected InitializeArgs()
		{ }
	}
}
