/*
 * Declares thread entry points over an opaque handle; the managed bodies return null, false, zero
 * or -1, or do nothing. Thread treats a null handle from Create as unsupported and a true Sleep
 * result as an interruption. It also masks GetState to its low nine bits.
 */
using System.Runtime.CompilerServices;
using Solvador.Internal;

namespace System.Threading
{
	[Native]
	static class ThreadInternal
	{
		internal unsafe static void* Create(object threadObject, object start, int maxStackSize)
		{
			return (void*)0;
		}
		internal unsafe static void Release(void* pThreadimpl)
		{
		}
		internal unsafe static void Start(void* pThreadimpl)
		{
		}
		internal unsafe static void Resume(void* pThreadimpl)
		{
		}
		internal unsafe static void Suspend(void* pThreadimpl)
		{
		}
		internal unsafe static void Interrupt(void* pThreadimpl)
		{
		}
		internal unsafe static void Abort(void* pThreadimpl)
		{
		}
		internal static bool Sleep(int ms_sleep)
		{
			return false;
		}

		internal unsafe static int GetState(void* pThreadimpl)
		{
			return 0;
		}
		internal static object GetCurrentThread()
		{
			return null;
		}
		internal unsafe static int GetHandle(void* pThreadimpl)
		{
			return -1;
		}
		internal unsafe static int SetPriority(void* pThreadimpl, int prio)
		{
			return 0;
		}
	}
}
