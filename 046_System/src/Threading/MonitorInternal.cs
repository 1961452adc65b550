/*
 * Declares lock entry points keyed by object and fast mutex entry points keyed by a heap handle;
 * the managed bodies return false or do nothing.
 */
using System.Runtime.CompilerServices;
using Solvador.Internal;

namespace System.Threading
{
	[Native]
	static class MonitorInternal
	{
		internal static bool Enter(object lockObj)
		{
			return false;
		}

		internal static bool Leave(object lockObj)
		{
			return false;
		}

		internal unsafe static void FastMutexEnter(void* pGcHeap)
		{
		}

		internal unsafe static void FastMutexLeave(void* pGcHeap)
		{
		}
	}
}
