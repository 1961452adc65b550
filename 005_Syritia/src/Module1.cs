/*
 * Declares, for the partial class Module1, extern entry points into native code and a set of
 * static fields pinned at fixed addresses. The methods cover Win32 process, file, profile and
 * module calls, C runtime string, conversion, memory and stdio helpers, MFC maps, lists, files,
 * archives and exceptions, and C++ runtime support. None has a managed body, so every call crosses
 * into native code and returns whatever that code produces. ThisCall methods act on their first
 * pointer, so that object must be set up before and torn down after the calls that use it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Each DllImport here sets SetLastError, so the marshaler saves the thread's last error as the
    /// call returns and Marshal.GetLastWin32Error reports this call's code, not one overwritten by
    /// later runtime work. SuppressUnmanagedCodeSecurity drops the per-call security stack walk.
    /// With ThisCall, p0 travels as the hidden instance argument, so it must point at a live native
    /// object of the declared type.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringData(ATL.AtlAtom* p0);
    /// <summary>
    /// The returned ATL.NativeRecord* is a raw native address; the garbage collector neither moves
    /// nor frees what it points to, so its lifetime follows the native object, not any managed
    /// reference.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* AppendNarrowText(ATL.NativeRecord* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ConcatStrings(ATL.NativeRecord* p0, ATL.NativeRecord* p1);
    /// <summary>
    /// Returns nonzero on success and zero on failure, with the error code captured through
    /// SetLastError. Each handle must be closed exactly once; a successful CreateProcessA yields
    /// two, the process and its primary thread.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CloseHandle(void* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetStringLength(ATL.AtlAtom* p0, int p1);
    /// <summary>
    /// Writes the exit code into *p1. While the process is still running the value is STILL_ACTIVE
    /// (259), so a process that really exits with 259 looks unfinished; waiting on the handle first
    /// with WaitForSingleObject removes that ambiguity.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetExitCodeProcess(void* p0, uint* p1);
    /// <summary>
    /// p1 is a timeout in milliseconds: 0 tests the handle and returns at once, 0xFFFFFFFF
    /// (INFINITE) never times out. The result is 0 when the object is signaled, 0x102 on timeout
    /// and 0xFFFFFFFF on failure, so only 0 means the wait completed.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint WaitForSingleObject(void* p0, uint p1);
    /// <summary>
    /// When p0 is null the program is taken from the first token of the command line in p1. p4
    /// nonzero lets the child inherit inheritable handles, and p5 holds creation flags. The
    /// STARTUPINFOA at p8 must have its cb member set to the structure size. On success p9 receives
    /// process and thread handles plus their IDs, and both handles must later go to CloseHandle.
    /// Zero means failure.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CreateProcessA(sbyte* p0, sbyte* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, sbyte* p7, _STARTUPINFOA* p8, _PROCESS_INFORMATION* p9);
    /// <summary>
    /// Writes p0 in radix p2 (2 to 36) into p1 and returns p1; digits above 9 come out as lowercase
    /// letters. For example 255 with radix 16 writes "ff". Radix 2 can need 64 digits plus the
    /// terminator, so p1 must hold at least 65 bytes.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* _ui64toa(ulong p0, sbyte* p1, int p2);
    /// <summary>
    /// Compares two multibyte strings ignoring case under the current multibyte code page,
    /// returning a negative, zero or positive value; "ABC" against "abd" is negative because only
    /// the third character differs.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _mbsicmp(byte* p0, byte* p1);
    /// <summary>
    /// Arguments are section, key, default, output buffer, buffer size and file name. The result
    /// counts characters copied without the terminator. A missing key copies the default p2. A
    /// value too long for the buffer is cut: with p4 of 10 and a 20-character value, 9 characters
    /// and a terminator are written and 9 is returned, so a result of p4 - 1 signals truncation.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetPrivateProfileStringA(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, uint p4, sbyte* p5);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringPointer(ATL.AtlAtom* p0);
    /// <summary>
    /// Mode 0 checks existence, 2 write access, 4 read access and 6 both; the result is 0 when the
    /// access is allowed and -1 otherwise, with errno holding the reason.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _access(sbyte* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseString(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* AssignNarrowText(ATL.NativeRecord* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ConcatNarrowText(ATL.NativeRecord* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ShutdownApp(CWinApp* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseMemory(void* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RunApp(CWinApp* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CWinApp* SetAppName(CWinApp* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ResetString(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.cd* ConcatWideStrings(std.cd* p0, std.cd* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ClearWideString(std.cd* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetWideNarrowCopy(std.cd* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.cd* AppendWideText(std.cd* p0, sbyte* p1);
    /// <summary>
    /// The @ prefix lets a C# identifier match a C# keyword. p0 is a size in bytes, and the block
    /// belongs to the native heap until handed to delete.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);
    /// <summary>
    /// p0 points at the exception object and p1 at the throw information describing its type. The
    /// call does not return normally; control continues in whichever native or managed handler
    /// catches the exception.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    /// <summary>
    /// Raises an MFC OLE exception carrying the status code p0; like the other AfxThrow routines
    /// declared here it does not return, so code after the call only runs during unwinding.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowOleException(int p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    /// <summary>
    /// Hands control to the C runtime's invalid-parameter handler. The default handler ends the
    /// process, but an installed handler may return, so code after the call can still run.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowMemoryException();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* AssignException(std.exception* p0, std.exception* p1);
    /// <summary>
    /// The message arrives by reference to a char pointer, so p1 is the address of a pointer to the
    /// text, not the text itself.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructExceptionFromMessage(std.exception* p0, sbyte** p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ResetException(std.exception* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(std.exception* p0);
    /// <summary>
    /// Copies p3 bytes from p2 to p0 and handles overlapping regions. p1 is the capacity of p0: a
    /// p3 of 20 against a p1 of 16 returns a nonzero error code instead of 0.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* AssignWideText(ATL.NativeRecord* p0, char* p1);
    /// <summary>
    /// p0 names the owner window and may be null; p3 selects buttons and icon. The result is the ID
    /// of the pressed button, such as 1 for OK, or 0 when the box could not be shown.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.AtlAtom* InitStringWithManager(ATL.AtlAtom* p0, ATL.IAtlStringMgr* p1);
    /// <summary>
    /// Returns MFC's process-wide string manager; its IAtlStringMgr* type matches what
    /// InitStringWithManager and ConcatWithManager take, so their results can share one manager.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeStringData(ATL.AtlAtom* p0);
    /// <summary>
    /// Returns the default p2 when the key is missing and 0 when the value is not numeric. A value
    /// such as "12abc" is read up to the first non-digit and yields 12.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetPrivateProfileIntA(sbyte* p0, sbyte* p1, int p2, sbyte* p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte GetCharAt(ATL.AtlAtom* p0, int p1);
    /// <summary>
    /// MarshalAs U1 reads the result as a single byte, so any nonzero byte becomes true. Without it
    /// the marshaler would expect a four-byte BOOL and read three bytes the native side never set.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsStringEmpty(ATL.AtlAtom* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* AppendStringData(ATL.NativeRecord* p0, ATL.AtlAtom* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FindCharFrom(ATL.NativeRecord* p0, int p1, int p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FindSubstring(ATL.NativeRecord* p0, sbyte* p1);
    /// <summary>
    /// Unlike its ThisCall neighbors this one is Cdecl, so the ATL.AtlAtom* in p0 is an ordinary
    /// first argument, not a hidden instance, and the caller cleans the stack.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReplaceStringData(ATL.AtlAtom* p0, sbyte* p1, int p2, sbyte* p3, int p4);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ConcatWithManager(ATL.NativeRecord* p0, ATL.IAtlStringMgr* p1);
    /// <summary>
    /// The result is the address of a pointer-sized slot inside the map, so writing through it
    /// changes the stored value itself, not a copy.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void** LookupPointerByKey(CMapStringToPtr* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void** LookupPointerById(CMapWordToPtr* p0, ushort p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int access(sbyte* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CompareStrings(ATL.NativeRecord* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CompareStringsRange(ATL.NativeRecord* p0, sbyte* p1, int p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.IAtlStringMgr* GetStringManager(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* CopyStringRange(ATL.NativeRecord* p0, ATL.NativeRecord* p1, int p2);
    /// <summary>
    /// Here the stored value comes back through the slot at p2, apart from the int result, so a
    /// stored null pointer can be told apart from the result of the call.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetPointerByKey(CMapStringToPtr* p0, sbyte* p1, void** p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetPointerById(CMapWordToPtr* p0, ushort p1, void** p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ClearIdMap(CMapWordToPtr* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ClearKeyMap(CMapStringToPtr* p0);
    /// <summary>
    /// p1 is the address of the iteration cursor so the call can advance it, while p2 and p3
    /// receive the current key and value. Under MFC's iteration pattern, a loop runs until the
    /// cursor comes back null.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GetNextIdEntry(CMapWordToPtr* p0, __POSITION** p1, ushort* p2, void** p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyIdMap(CMapWordToPtr* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMapWordToPtr* InitIdMap(CMapWordToPtr* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyKeyMap(CMapStringToPtr* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMapStringToPtr* InitKeyMap(CMapStringToPtr* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* AssignString(ATL.NativeRecord* p0, ATL.NativeRecord* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeStringBuffer(ATL.AtlAtom* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetStringLength(ATL.AtlAtom* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MeasureText(sbyte* p0);
    /// <summary>
    /// Returns the state of the module MFC treats as current; MFC lookups that depend on the active
    /// module, such as resource loading, read from it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MODULE_STATE* AfxGetModuleState();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ConcatWideRange(ATL.NativeRecord* p0, char* p1, int p2);
    /// <summary>
    /// Returns null when the allocation fails, so the result must be checked before use; the block
    /// must be released with free, not delete.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ConcatNarrowRange(ATL.NativeRecord* p0, sbyte* p1, int p2);
    /// <summary>
    /// Returns the number of bytes actually read, which falls below p2 when the archive runs out of
    /// data, so a short count rather than an error marks the end.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint ReadArchiveBytes(CArchive* p0, void* p1, uint p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);
    /// <summary>
    /// Reads a string length prefix from the archive, returns it in characters and writes the
    /// character size (1 or 2) into *p1; the caller must read p0 characters of that width to stay
    /// aligned with the stream.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint AfxReadStringLength(CArchive* p0, int* p1);
    /// <summary>
    /// Raises MFC's invalid-argument exception and does not return.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowInvalidArgException();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* AllocateMemory(uint p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringCharPointer(ATL.AtlAtom* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseFileObject(CFile* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseArchive(CArchive* p0);
    /// <summary>
    /// p0 is the archive exception cause code and p1 the file name attached to the exception; the
    /// call does not return.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AfxThrowArchiveException(int p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SeekArchive(CArchive* p0, uint p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FlushArchive(CArchive* p0);
    /// <summary>
    /// Follows the MFC archive constructor layout: p1 is the file read or written, p2 the load or
    /// store mode, p3 the buffer size and p4 a caller buffer; a null p4 lets the archive allocate
    /// its own. The CFile has to outlive the archive built on it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CArchive* OpenArchive(CArchive* p0, CFile* p1, uint p2, int p3, void* p4);
    /// <summary>
    /// Returns nonzero on success. On failure the cause goes into the CFileException at p3 when p3
    /// is non-null, rather than raising, so callers check the int result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int OpenFileWithException(CFile* p0, sbyte* p1, uint p2, CFileException* p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseFile(CFile* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CFile* DetachFile(CFile* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FindCharPosition(ATL.NativeRecord* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetCharAt(ATL.NativeRecord* p0, int p1, sbyte p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetStringAt(ATL.NativeRecord* p0, int p1, sbyte* p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AppendChar(ATL.NativeRecord* p0, sbyte p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* GetStringBufferPointer(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* TrimLeft(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* TrimRight(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ExtractSubstring(ATL.NativeRecord* p0, ATL.NativeRecord* p1, int p2, int p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ConcatWideWithManager(ATL.NativeRecord* p0, char* p1, ATL.IAtlStringMgr* p2);
    /// <summary>
    /// Copies at most p2 bytes. If p1 is shorter the rest of p0 is padded with nulls; if not, no
    /// terminator is written, so "abcdef" copied with p2 of 3 leaves "abc" unterminated in p0.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);
    /// <summary>
    /// p2 is a help context ID (0 for none). The result is the ID of the button pressed, or 0 when
    /// there was not enough memory to show the box.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AfxMessageBox(sbyte* p0, uint p1, uint p2);
    /// <summary>
    /// Failure returns INVALID_HANDLE_VALUE (all bits set), not null, so a null check misses
    /// errors. p4 is the creation disposition choosing whether an existing file is opened, replaced
    /// or rejected.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CreateFileA(sbyte* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);
    /// <summary>
    /// A null p0 asks for the path of the current process's executable. The result is the number of
    /// characters copied without the terminator; a result equal to p2 means the path was truncated.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);
    /// <summary>
    /// Deletes the named file, returning 0 on success and -1 on failure with errno set.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int @remove(sbyte* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _mbscmp(byte* p0, byte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ClearStringList(CStringList* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CStringList* RemoveStringAt(CStringList* p0, int p1);
    /// <summary>
    /// p1 may hold a double-byte character. The result points at the last match in p0, or is null
    /// when the character does not occur.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe byte* _mbsrchr(byte* p0, uint p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FindLastChar(ATL.NativeRecord* p0, sbyte p1, int p2);
    /// <summary>
    /// Parses leading whitespace, an optional sign and digits, stopping at the first other
    /// character: "42abc" gives 42, and text with no digits gives 0, the same as "0".
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atoi(sbyte* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* InsertSubstring(ATL.NativeRecord* p0, ATL.NativeRecord* p1, int p2);
    /// <summary>
    /// Returns the number of bytes read; 0 means the end of the file was reached.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint ReadFileBytes(CFile* p0, void* p1, uint p2);
    /// <summary>
    /// The length is 64 bits wide, so a file over 4 GB does not fit a uint buffer size without
    /// checking.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong GetFileLength(CFile* p0);
    /// <summary>
    /// Returns int because the C long it parses is 32 bits on Windows; the parsing rules match
    /// atoi.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atol(sbyte* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringBufferAt(ATL.AtlAtom* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe byte* _mbschr(byte* p0, uint p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CObject** LookupObjectByKey(CMapStringToOb* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetObjectByKey(CMapStringToOb* p0, sbyte* p1, CObject** p2);
    /// <summary>
    /// The key is written into the ATL.NativeRecord at p2, which the caller supplies, and the value
    /// into p3; p1 is the cursor, moved as in GetNextIdEntry.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GetNextObjectEntry(CMapStringToOb* p0, __POSITION** p1, ATL.NativeRecord* p2, CObject** p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ClearObjectMap(CMapStringToOb* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMapStringToOb* InitObjectMap(CMapStringToOb* p0, int p1);
    /// <summary>
    /// Static MFC block allocator, hence StdCall with no instance. p0 is the address of the chain
    /// head so the new block can be linked in front of it; the block holds p1 elements of p2 bytes
    /// after a header.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPlex* AllocatePlex(CPlex** p0, uint p1, uint p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WriteArchiveBytes(CArchive* p0, void* p1, uint p2);
    /// <summary>
    /// Releases the block at p0 together with every block linked after it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreePlex(CPlex* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetArchivePosition(CArchive* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetArchivePosition(CArchive* p0, uint p1);
    /// <summary>
    /// Returns 0 on success; the stream is not usable after the call whatever the result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fclose(_iobuf* p0);
    /// <summary>
    /// Returns the number of complete items read, not bytes: with p1 of 4, p2 of 10 and only 6
    /// bytes left, the result is 1.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);
    /// <summary>
    /// p1 is the mode string such as "rb"; null means the file could not be opened.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte SetStringCharAt(ATL.AtlAtom* p0, int p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* CopySubstring(ATL.NativeRecord* p0, ATL.NativeRecord* p1, int p2);
    /// <summary>
    /// Implements dynamic_cast: p1 is the offset to the object's virtual table pointer, p2 and p3
    /// describe source and target types. With p4 zero a failed cast returns null; with p4 nonzero
    /// it is a reference cast and failure throws bad_cast.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.cd* GetWideStringBuffer(std.cd* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetWideCStringCopy(std.cd* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.cd* AppendWideChar(std.cd* p0, sbyte p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResizeWideString(std.cd* p0, uint p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* PrependText(ATL.NativeRecord* p0, sbyte* p1);
    /// <summary>
    /// Compares at most p2 bytes, so "abcX" and "abcY" with p2 of 3 compare equal (0).
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _mbsnbcmp(byte* p0, byte* p1, uint p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WriteFileBytes(CFile* p0, void* p1, uint p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CFile* OpenFile(CFile* p0, sbyte* p1, uint p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyObjectMap(CMapStringToOb* p0);
    /// <summary>
    /// Copies at most p2 bytes from p1 to p0 with strncpy's rules, so p0 is left unterminated when
    /// p1 is at least p2 bytes long.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe byte* _mbsnbcpy(byte* p0, byte* p1, uint p2);
    /// <summary>
    /// Tests whether p0, which may be a double-byte character, is a digit under the current
    /// multibyte code page; nonzero means yes.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _ismbcdigit(uint p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseArchiveFile(CArchive* p0);
    /// <summary>
    /// Writes the length prefix that AfxReadStringLength reads back; p2 nonzero marks two-byte
    /// characters, and the string data written next must use that same width.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AfxWriteStringLength(CArchive* p0, uint p1, int p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);
    /// <summary>
    /// Builds p0 from drive, directory, file name and extension, and _splitpath below does the
    /// reverse: "C:\dir\file.txt" splits into "C:", "\dir\", "file" and ".txt". Each output buffer
    /// must be large enough for its part.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _makepath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _splitpath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);
    /// <summary>
    /// Decrements the module's load count; the module is unloaded only when the count reaches zero,
    /// so each LoadLibraryA needs exactly one FreeLibrary.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);
    /// <summary>
    /// Without DllImport no last-error capture or calling-convention setting applies; PreserveSig
    /// keeps the native signature as declared. The result is the help window's handle or null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* HtmlHelpA(HWND__* p0, sbyte* p1, uint p2, uint p3);
    /// <summary>
    /// p3 is the buffer size in characters. The result counts characters copied without the
    /// terminator, with longer strings cut to fit; 0 means the string resource was not found.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LoadStringA(HINSTANCE__* p0, uint p1, sbyte* p2, int p3);
    /// <summary>
    /// Returns null on failure and raises the module's load count on success.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);
    /// <summary>
    /// A null p0 returns the handle of the executable. The load count is not raised, so the handle
    /// must not be passed to FreeLibrary.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* GetModuleHandleA(sbyte* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe __POSITION* AddStringToTail(CStringList* p0, ATL.NativeRecord* p1);
    /// <summary>
    /// A null p2 searches from the head; otherwise the search starts after that position. A null
    /// result means the text was not found.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe __POSITION* FindStringInList(CStringList* p0, sbyte* p1, __POSITION* p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyStringList(CStringList* p0);
    /// <summary>
    /// Returns a pointer into p0 at the first occurrence of p1, or null when absent; an empty p1
    /// matches at p0 itself.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strstr(sbyte* p0, sbyte* p1);
    /// <summary>
    /// Only radix 10 produces a minus sign: -5 in radix 16 comes out as "fffffffb". Radix 2 can
    /// need 32 digits plus the terminator, so p1 must hold 33 bytes.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* _ltoa(int p0, sbyte* p1, int p2);
    /// <summary>
    /// The argument must be EOF or a value from 0 to 255; a negative sbyte has to be masked with
    /// 0xFF first, or the result is undefined. The same holds for isalpha.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int isdigit(int p0);
    /// <summary>
    /// Compares at most p2 characters and stops early at a terminator; the sign of the result gives
    /// the order.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strncmp(sbyte* p0, sbyte* p1, uint p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReplaceChar(ATL.NativeRecord* p0, sbyte p1, sbyte p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReplaceSubstring(ATL.NativeRecord* p0, sbyte* p1, sbyte* p2);
    /// <summary>
    /// The position p3 is passed by address so the call can update it and a later call continue
    /// from there.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* TokenizeString(ATL.NativeRecord* p0, ATL.NativeRecord* p1, sbyte* p2, int* p3);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.NativeRecord* ReleaseStringBuffer(ATL.NativeRecord* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringText(ATL.AtlAtom* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GetStreamBuffer(std.ios_base* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyStreamBuffer(std.vd* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.vd* InitStreamBuffer(std.vd* p0, sbyte* p1, int p2, int p3, int p4);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int isalpha(int p0);
    /// <summary>
    /// Has the Win32 DllMain shape: module handle, reason (1 process attach, 0 detach, 2 thread
    /// attach, 3 thread detach) and a reserved pointer. Returning zero during process attach makes
    /// the load fail.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int AfxIsModuleDll();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();
    /// <summary>
    /// Reports the runtime error numbered p0 and ends the process; it does not return.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);
    /// <summary>
    /// Sets the stack-protection cookie used by functions built with buffer checks; it has to run
    /// before any such function returns, or the check fails against a different value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();
    /// <summary>
    /// p0 of 0 gives up the rest of the time slice to other ready threads; 0xFFFFFFFF waits
    /// forever.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LogError(string p0, Exception p1);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LogMessage(string p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ShutdownRuntime();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ChainExceptions(Exception p0, Exception p1);
    /// <summary>
    /// The EventHandler is marshaled as a native function pointer, which stays valid only while the
    /// delegate is reachable; the caller must keep a reference to it for as long as native code may
    /// call it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterExitHandler(EventHandler p0);
    /// <summary>
    /// Runs registered exit handlers and flushes streams but leaves the process running.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    /// <summary>
    /// _encode_pointer and _decode_pointer are inverses, so a stored encoded pointer must be
    /// decoded before any call through it. An encoded slot meaning "nothing" holds the value from
    /// _encoded_null, so tests for empty compare with that and not with raw null.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();
    /// <summary>
    /// Ends the program through the C++ terminate handler and does not return.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();
    /// <summary>
    /// FixedAddressValueType keeps this field, and each field below, at one address for its whole
    /// lifetime, so native code can hold pointers to them without pinning.
    /// </summary>
    [FixedAddressValueType]
    internal static a.go ObjectPoolHead;
    [FixedAddressValueType]
    internal static a.go ObjectPoolTail;
    [FixedAddressValueType]
    internal static a.go ReaderCache;
    [FixedAddressValueType]
    internal static a.go WriterCache;
    [FixedAddressValueType]
    internal static a.go BufferCache;
    [FixedAddressValueType]
    internal static a.go ListCache;
    [FixedAddressValueType]
    internal static a.go MapCache;
    [FixedAddressValueType]
    internal static a.go SetCache;
    [FixedAddressValueType]
    internal static a.gm StringTable;
    [FixedAddressValueType]
    internal static a.gm ByteTable;
    [FixedAddressValueType]
    internal static int RetryCount;
    [FixedAddressValueType]
    internal static b.Progress.State FirstProgressState;
    [FixedAddressValueType]
    internal static bool IsProgressPending;
    [FixedAddressValueType]
    internal static b.Progress.State SecondProgressState;
    [FixedAddressValueType]
    internal static int ProgressStepCount;
    [FixedAddressValueType]
    internal static b.Progress.State ThirdProgressState;
    [FixedAddressValueType]
    internal static b.Progress.State FourthProgressState;
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Typed as the address of a slot holding a parameterless, void-returning function pointer with
    /// the managed calling convention; __onexitend_app_domain below has the same type and
    /// __exit_list_size_app_domain is a uint beside them.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// An untyped native pointer; the runtime neither tracks nor frees what it refers to, so its
    /// lifetime depends on the native code that sets it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* StateHandle;
    [FixedAddressValueType]
    internal static int StateVersion;
}
