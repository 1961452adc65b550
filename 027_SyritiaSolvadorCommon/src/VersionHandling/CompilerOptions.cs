/*
 * Bit flags for compiler checks and code optimization; combine values with bitwise OR.
 */
using System;

namespace Syritia.Solvador.Common.VersionHandling
{
	[Flags]
	public  enum CompilerOptions  
	{
		None                    = 0x00,
		StackCheck              = 0x01,
		ArrayBoundaryCheck      = 0x02,
		OptimizedCode           = 0x04
	}
}
