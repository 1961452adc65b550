/*
 * Declares event entry points that work on an opaque handle from Create; the managed bodies only
 * return a null pointer or false, never write interrupted, or do nothing.
 */
using System.Runtime.CompilerServices;
using Solvador.Internal;

namespace System.Threading
{
	[Native]
	static class EventInternal
	{
		internal unsafe static void* Create(object eventObject, bool initialState, bool autoResetMode)
		{
			return (void*)0;
		}
	
		internal unsafe static bool Set(void* pEventimpl)
		{
			return false;
		}

		internal unsafe static bool Reset(void* pEventimpl)
		{
			return false;
		}

		internal unsafe static bool WaitOne(void* pEventimpl, int timeout, ref bool interrupted)
		{
			return false;
		}

		internal unsafe static void Release(void* pEventimpl)
		{
		}
	}
}
