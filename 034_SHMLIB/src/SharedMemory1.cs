/*
 * Exposes a static unsafe GetMemPtr method that returns a null pointer.
 */
using System.Iec61131Lib;


namespace SHM_LIB
{
	[AT_M3(0x0000, 10000)]
	[Solvador.Native]
	public class SharedMemory1
	{
		public unsafe static void* GetMemPtr()
		{
			return null;
		}
	}
}
