/*
 * Exposes GC heap operations to managed code. Each public [Managed] method passes
 * AppDomain.GCHeapHandle, plus a null method frame where one is taken, to a private lower-case
 * routine. The allocation routines shown here return null, and the other heap routines have empty
 * bodies or return 0. NewAnsi combines allocation with strinit to build a string from a byte
 * buffer. Of the C-runtime helpers, only memcpy has a real copy loop.
 */
namespace System
{
	using Solvador.Internal;

	//
	// This class is used to access CLR gc heap management functions.
	//
	[Native]
	internal static class GCInternal
	{
		[Managed]
		public unsafe static void Collect()
		{
			collect(AppDomain.GCHeapHandle);
		}

		[Managed]
		public unsafe static int GetTotalMemory()
		{
			return totalMemory(AppDomain.GCHeapHandle);
		}

		[Managed]
		public unsafe static void SuppressFinalize(object obj)
		{
			suppressFinalize2(AppDomain.GCHeapHandle, obj);
		}

		[Managed]
		[SkipLocalRoot]
		public unsafe static object Newobj(void* rtthandle)
		{
			return newobj3(AppDomain.GCHeapHandle, rtthandle, null);
		}

		[Managed]
		[SkipLocalRoot]
		public unsafe static Array Newarr(void* rttArrayHandle, int elements)
		{
			return newarr4(AppDomain.GCHeapHandle, rttArrayHandle, (uint)elements, null);
		}

		[Managed]
		[SkipLocalRoot]
		public unsafe static string Newstr(uint count)
		{
			return newstr4(AppDomain.GCHeapHandle, count, null);
		}

		[Managed]
		[SkipLocalRoot]
		internal unsafe static string NewAnsi(sbyte *pValue, uint length)
		{
			// The string is allocated with one character per source byte. A null allocation is
			// turned into OutOfMemoryException before strinit writes into the string.
			String str = newstr4(AppDomain.GCHeapHandle, length, null);

			if(str == null)
			{
				AppDomain.ThrowOutOfMemoryException();
			}

			strinit(str, pValue);

			return str;
		}

		[Managed]
		internal unsafe static void LocRootEnter()
		{
			locRootEnter2(AppDomain.GCHeapHandle, null);
		}

		[Managed]
		internal unsafe static void LocRootLeave()
		{
			locRootLeave2(AppDomain.GCHeapHandle, null);
		}

		[Managed]
		internal unsafe static void LocRootLeaveO(object obj)
		{
			// Works like LocRootLeave, but also passes obj to the heap routine.
			locRootLeave3(AppDomain.GCHeapHandle, obj, null);
		}

		[Managed]
		internal unsafe static void AssignRef()
		{
			assignRef(AppDomain.GCHeapHandle);
		}

		//
		// Access method
		//

		private unsafe static object newobj3(void* pGcHeap, void *rtthandle, void *pMethodFrame)
		{
			return null;
		}

		private unsafe static Array newarr4(void* pGcHeap, void *rttArrayHandle, uint elements, void *pMethodFrame)
		{
			return null;
		}

		private unsafe static string newstr4(void* pGcHeap, uint count, void *pMethodFrame)
		{
			return null;
		}

		//
		// Normal BCL helper functions. Used to work around the lack of import methods
		//  from the C runtime libraries.
		//

		public unsafe static void memcpy(void *dst, void *src, uint size)
		{
			byte *dstp = (byte *)dst;
			byte *srcp = (byte *)src;

			// Copies forward one byte at a time, and a size of 0 copies nothing. Callers need
			// non-overlapping ranges, because when dst lies above src, later source bytes may
			// already have been overwritten.
			for(int i = 0; i < size; i++)
			{
				*dstp = *srcp;

				dstp++;
				srcp++;
			}
		}

		public unsafe static void memmove(void *dst, void *src, uint size)
		{
		}

		public unsafe static void memset(void *dst, int c, uint size)
		{
		}

		public unsafe static int memcmp(void *buf1, void *buf2, uint size)
		{
			return 0;
		}

		public unsafe static byte *strchr(byte* str, int c)
		{
			return null;
		}

		public unsafe static byte *strrchr(byte* str, int c)
		{
			return null;
		}

		public unsafe static byte *strstr(byte* str, byte* tstr)
		{
			return null;
		}

		//
		// This safe method strcpy's the init value into the string using an init value.
		//
		public unsafe static void strinit(string str, sbyte *init)
		{
		}

		public unsafe static void charinit(char *pstr, sbyte* init, int count)
		{
		}

		// system calls
		// This methods collects
		private unsafe static void collect(void *pGcHeap)
		{
		}

		private unsafe static int totalMemory(void *pGcHeap)
		{
			return 0;
		}

		public unsafe static int collectionCount(void *pGcHeap)
		{
			return 0;
		}

		private unsafe static void suppressFinalize2(void* pGcHeap, object o)
		{
		}

		private unsafe static void locRootEnter2(void* pGcHeap, void *pMethodFrame)
		{
		}

		private unsafe static void locRootLeave2(void* pGcHeap, void *pMethodFrame)
		{
		}

		private unsafe static void locRootLeave3(void* pGcHeap, object resObj, void *pMethodFrame)
		{
		}

		internal unsafe static void assignRef(void *pGcHeap)
		{
		}

		internal static void assignRef2()
		{
		}

		internal unsafe static void setDump(void *pGcHeap, bool set)
		{
		}
	}
}
