/*
 * Managed class holding an unmanaged resource manager pointer passed to its constructor.
 */
namespace Syritia.Solvador.CilGenerator
{
	public class ResManagerWrapper
	{
		// Variables
		unsafe MSILv2ResManager* m_pResManager;

		// Methods
		public unsafe ResManagerWrapper(MSILv2ResManager* pResManager)
		{
			this.m_pResManager = pResManager;
		}
	}
}
