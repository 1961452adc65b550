using System;
using Solvador.Internal;

namespace System
{
    /// <summary>
    /// AppDomain represents an application domain.
    /// </summary>
    /// <remarks>
    /// An AppDomain instance is created when the
    /// SOLVADOR is initialized, which happens during application initialization.  
    /// 
    /// The class fields have initial values.  The initial values effectively
    /// constitute the value type for the class.  
    /// </remarks>
    public sealed class AppDomain
    {
        /// <summary>
        /// Set once by the static constructor and never reassigned, so every caller of
        /// CurrentDomain sees the same instance.
        /// </summary>
        private static AppDomain currentDomain;

        // handle of the gc heap that stores objects used by this appdomain, not the appdomain object itself.
        internal static unsafe void* GCHeapHandle;
        // Note: this value is inlined in places on linux, do not remove or rename it without updating linux-libeclr\src\managed\SendMessageDrivenCallThru.s
        private string domainName;
        // appdomain handle given to us by our hosting environment
        internal unsafe void* appDomainHandle; 

        [Export, SkipLocalRoot]
        unsafe static AppDomain()
        {
            // Order matters: the heap handle is derived from this domain handle, and both must
            // exist before the AppDomain object is built.
            void* hdlAppDomain = AppDomainInternal.GetAppDomainHandle("");

            GCHeapHandle = AppDomainInternal.GetGcHeapHandle(hdlAppDomain);

            currentDomain = new AppDomain(hdlAppDomain);
        }

        private unsafe AppDomain(void* appDomainHandle)
        {
            this.appDomainHandle = appDomainHandle;
        }


        public static AppDomain CurrentDomain
        {
            get
            {
                return currentDomain;
            }
        }

        public string FriendlyName
        {
            get
            {
                // Resolved lazily and cached, so the native name lookup and UTF-8 conversion run
                // at most once per instance once a non-null string is obtained.
                if (domainName == null)
                {
                    unsafe
                    {
                        byte *szAppDomainName = AppDomainInternal.GetAppDomainName2(appDomainHandle);
                        domainName = String.CreateUtf8(szAppDomainName);
                    }
                }
                return domainName;
            }
        }

        public unsafe object GetData(string name)
        {
            // Null is rejected first so the string comparison below never sees it.
            if (name == null)
                ThrowArgumentNullException();

            // replacement for runtime.getruntimeinfo.getruntimedata("SOLVADOR_APPDOMAIN_HANDLE")
            // that's the only use in corlib
            if (String.Equals(name, "SOLVADOR_APPDOMAIN_HANDLE"))
                return new IntPtr(appDomainHandle);

            // not used in corlib beyond this as of 5/8/05
            return null;
        }

        public override unsafe bool Equals(object other)
        {
            AppDomain otherAppDomain = other as AppDomain;
            // Casting to object forces a reference null check that no overloaded operator can
            // change.
            if ((object) otherAppDomain == null)
                return false;
            // Two instances are equal only when they wrap the same native handle, which keeps
            // Equals consistent with GetHashCode.
            return (void*)appDomainHandle == (void*)otherAppDomain.appDomainHandle;
        }

        public unsafe override int GetHashCode()
        {
            // On 64-bit pointers the cast drops the high bits, so unequal handles can share a
            // hash; equal handles always hash the same.
            return (int)appDomainHandle;
        }

        public override string ToString()
        {
            return FriendlyName;
        }

        internal unsafe void Abort(object arg1, int arg2)
        {
            AppDomainInternal.Abort(appDomainHandle, arg1, arg2, null);
        }

        /// <summary>
        /// Raising exceptions through these helpers keeps the throw code out of the caller, which
        /// stays small.
        /// </summary>
        internal static void ThrowArgumentNullException()
        {
            throw new ArgumentNullException();
        }
        internal static void ThrowArgumentException()
        {
            throw new ArgumentException();
        }
        internal static void ThrowNotSupportedException()
        {
            throw new NotSupportedException();
        }
        internal static void ThrowTypeLoadException()
        {
            throw new TypeLoadException();
        }
        internal static void ThrowTargetException()
        {
            throw new System.Reflection.TargetException();
        }
        internal static void ThrowNullReferenceException()
        {
            throw new NullReferenceException();
        }
        internal static void ThrowArgumentOutOfRangeException()
        {
            throw new ArgumentOutOfRangeException();
        }
        internal static void ThrowIndexOutOfRangeException()
        {
            throw new IndexOutOfRangeException();
        }
        internal static void ThrowOutOfMemoryException()
        {
            throw new OutOfMemoryException();
        }
    }
    
    /// <summary>
    /// Native class: these bodies are placeholders and the real values come from the runtime.
    /// </summary>
    [Native]
    internal static class AppDomainInternal
    {
        internal static unsafe void* GetAppDomainHandle(string dummy)
        {
            return null;
        }

        internal static unsafe void* GetGcHeapHandle(void *appDomainHandle)
        {
            return null;
        }

        internal static unsafe void GetAppDomainName(
            void* appDomainHandle,
            ref void* pAppDomainName,
            ref int appDomainNameLength)
        {
        }

        internal static unsafe byte* GetAppDomainName2(void *appDomainHandle)
        {
            return null;
        }

        internal static unsafe void Abort(void* appDomainHandle, object arg1, int arg2, void* pMethodFrame)
        {
        }
    }
}
