using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Solvador {
	/// <summary>
	/// Provides CPU core affinity and RTOS specific information.
	/// </summary>
	public static class Environment {
		[Managed]
		internal static unsafe void* AppDomainHandle;

		/// <summary>
		/// Reads the domain handle the runtime stores in AppDomain data; when absent the handle
		/// stays null and is passed as such to every domain call below.
		/// </summary>
		[Managed]
		static unsafe Environment() {
			object domHandleStr = AppDomain.CurrentDomain.GetData("SOLVADOR_APPDOMAIN_HANDLE");
			if (domHandleStr != null) {
				// The stored data must be a boxed IntPtr, otherwise the cast throws.
				AppDomainHandle = ((IntPtr)domHandleStr).ToPointer();
			}
		}
		/// <summary>
		/// Gets the current absolute tick count in us.
		/// </summary>
		/// <returns>The absolute tick count in us.</returns>
		public static uint GetMicroTickCount() {
			//Demo implementation
			return (uint)(DateTime.Now.Ticks/10);
		}

		/// <summary>
		/// Gets a value indicating whether the SOLVADOR threading engine is used.
		/// </summary>
		/// <returns>true if SOLVADOR threading engine is used, false if native operating system threads are used.</returns>
		public static bool IsThreading() {
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the program is running on SOLVADOR.
		/// </summary>
		/// <returns>true if runs on SOLVADOR, false if not.</returns>
		public static bool IsSolvador() {
			return false;
		}
		/// <summary>
		/// Gets a value indicating whether the given appdomain is the primary domain of the program.
		/// </summary>
		/// <returns>true if given appdomain is primary domain, false if not.</returns>
		internal static unsafe bool IsPrimaryDomain(void* domainHandle) {
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the given appdomain is the primary domain of the program.
		/// </summary>
		/// <returns>true if given appdomain is primary domain, false if not.</returns>
		internal static unsafe bool IsPrimaryDomain2(void* domainHandle, object o) {
			return false;
		}

		/// <summary>
		/// Sets processor core affinity to given thread number.
		/// </summary>
		/// <remarks>
		///	Supported only by SOLVADOR threading engine.
		/// On Linux, the numbering is enumerated by operating system numbering.
		/// </remarks>
		/// <param name="threadId">SOLVADOR thread ID number.</param>
		/// <param name="coreId">The core ID number.</param>
		/// <returns>true on success, false on failure.</returns>
		public static bool SetCPUAffinity(int threadId, int coreId) {
			return false;
		}

		/// <summary>
		/// Gets processor core affinity number of given thread.
		/// </summary>
		/// <remarks>
		///	Supported only by SOLVADOR threading engine.
		/// On Linux, the numbering is enumerated by operating system numbering.
		/// </remarks>
		/// <param name="threadId">SOLVADOR thread ID number.</param>
		/// <returns>core ID number or -1 on failure.</returns>
		public static int GetCPUAffinity(int threadId) {
			return 0;
		}


		/// <summary>
		/// Sets the culture information.
		/// </summary>
		public static void SetInitialCulture(CultureId cultureId) {
		
		}

		/// <summary>
		/// Always Invariant here, whatever SetInitialCulture was given.
		/// </summary>
		public static CultureId GetInitialCulture() {
			return CultureId.Invariant;
		}

		internal static unsafe uint GCGetCapacity(void* domainHndl) {
			return 0U;
		}

		internal static unsafe bool IsGcImplicit(void* domainHndl) {
			return false;
		}

		internal static unsafe void SetGcImplicit(void* domainHndl, int threshold) { }

		internal static unsafe void SetGcExplicit(void* domainHndl) { }

		internal static unsafe void GetImageHeader(void* domainHndl, byte* header) { }

		/// <summary>
		/// Gets the currently free dynamic memory size in bytes.
		/// </summary>
		/// <remarks>The value can be used to estimate memory allocate/free performance.</remarks>
		/// <returns>The free dynamic memory size in bytes.</returns>
		[Managed]
		public static unsafe uint GCGetCapacity() {
			return GCGetCapacity(AppDomainHandle);
		}

		/// <summary>
		/// Gets a value indicating whether garbage collection runs implicitly or explicitly.
		/// When garbage collection runs implicitly, invoking GC by calling Collect is not needed.
		/// It will happen automatically when needed.
		/// When garbage collection runs explicitly, invoking GC by calling Collect is needed.
		/// This is the default setting.
		/// </summary>
		/// <returns>true if GC runs implicitly, false if GC runs explicitly.</returns>
		[Managed]
		public static unsafe bool IsGcImplicit() {
			return IsGcImplicit(AppDomainHandle);
		}

		/// <summary>
		/// Sets the garbage collection to run implicitly.
		/// </summary>
		/// <param name="threshold">The dynamic memory free space threshold in bytes, which triggers the global collector.</param>
		[Managed]
		public static unsafe void SetGcImplicit(int threshold) {
			SetGcImplicit(AppDomainHandle, threshold);
		}

		/// <summary>
		/// Sets the garbage collection to run explicitly.
		/// This is the default.
		/// </summary>
		[Managed]
		public static unsafe void SetGcExplicit() {
			SetGcExplicit(AppDomainHandle);
		}

		/// <summary>
		/// Sets processor core affinity to given thread number.
		/// </summary>
		/// <remarks>
		///	Supported only by SOLVADOR threading engine.
		/// On Linux, the numbering is enumerated by operating system numbering.
		/// </remarks>
		/// <param name="thread">Thread object.</param>
		/// <param name="coreId">The core ID number.</param>
		/// <returns>true on success, false on failure.</returns>
		[Managed]
		public static bool SetCPUAffinity(Thread thread, int coreId) {
			// Uses the managed thread id as the SOLVADOR thread id; a null thread throws here.
			return SetCPUAffinity(thread.ManagedThreadId, coreId);
		}

		/// <summary>
		/// Gets processor core affinity number of given thread.
		/// </summary>
		/// <remarks>
		///	Supported only by SOLVADOR threading engine.
		/// On Linux, the numbering is enumerated by operating system numbering.
		/// </remarks>
		/// <param name="thread">Thread object.</param>
		/// <returns>core ID number or -1 on failure.</returns>
		[Managed]
		public static int GetCPUAffinity(Thread thread) {
			return GetCPUAffinity(thread.ManagedThreadId);
		}

		/// <summary>
		/// The header is zeroed first, so if nothing is copied in, IsValid reads false.
		/// </summary>
		[Managed]
		public static unsafe void GetImageHeader(out ImageHeader head) {
			head = new ImageHeader();
			// Pins the struct so its 128 bytes can be filled through a raw pointer.
			fixed (ImageHeader* header = &head) {
				GetImageHeader(AppDomainHandle, (byte*)header);
			}
		}

		[Managed]
		public static unsafe nuint GetCurrentDomainHandle() {
			return new UIntPtr(AppDomainHandle);
		}

		/// <summary>
		/// Gets a value indicating whether the given appdomain is the primary domain of the program.
		/// </summary>
		/// <returns>true if given appdomain is primary domain, false if not.</returns>
		[Managed]
		public static unsafe bool IsPrimaryDomain(object o) {
			return IsPrimaryDomain2(AppDomainHandle, o);
		}


		/// <summary>
		/// Maps the runtime's numeric exception codes to exceptions; exceptionCode is not used and
		/// unknown types become SystemException.
		/// </summary>
		[Managed]
		[Export] 
		internal static object CreateException(int exceptionType, int exceptionCode) {
			Exception exception = null;
			if(exceptionType == 1) {
				exception = new OutOfMemoryException();
			} else if(exceptionType == 2) {
				exception = new DivideByZeroException();
			} else if(exceptionType == 3) {
				exception = new IndexOutOfRangeException();
			} else if (exceptionType == 6) {
				exception = new NullReferenceException();
			} else if (exceptionType == 20) {
                exception = new OverflowException();
            } else {
				exception = new SystemException();
			}
			return exception;
		}

		/// <summary>
		/// Fixed 128-byte layout with fields at 0, 80 and 84; offsets must match the bytes written
		/// by GetImageHeader.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 128)]
		[Managed]
		public unsafe struct ImageHeader {
			[FieldOffset(0)]
			uint sign;
			[FieldOffset(80)]
			uint metaSign;
			[FieldOffset(84)]
			uint codeSign;

			public uint MetaSign { get { return metaSign; } }
			public uint CodeSign { get { return codeSign; } }
			/// <summary>
			/// The header counts as valid only when its first field holds this exact signature
			/// value.
			/// </summary>
			public bool IsValid { get { return sign == 0x45434c52; } }
			/// <summary>
			/// Taken from the current AppDomain, not from the header bytes.
			/// </summary>
			public string Name { get { return AppDomain.CurrentDomain.FriendlyName; } }
		}
	}
}
