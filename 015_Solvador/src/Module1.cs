/*
 * Declares the native functions that managed code in this program calls directly: Win32 window,
 * GDI, process, profile-file and locking calls; C runtime string, memory, stdio and C++ exception
 * helpers; and MFC/ATL routines and class members. Every method is extern with no managed body.
 * The ThisCall entries receive their object pointer as the first argument, and every buffer is
 * passed as a raw pointer, so the caller owns it and must keep it fixed for the call. Parameter
 * widths such as uint for size_t and int for LPARAM match only a 32-bit process. The pinned static
 * fields hold state shared across the partial class: two a.sw values, four b.Progress.State
 * values, counters, flags, an untyped pointer, and a count with two function-pointer slots.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ConstrainedExecution;
using ATL;


internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static value-type field at one memory address for the life
    /// of the app domain. Native code given its address can keep using it while the garbage
    /// collector moves other objects. Every field in this class carries the same attribute for that
    /// reason. Like any static field it starts zero-initialized until it is assigned.
    /// </summary>
    [FixedAddressValueType]
    internal static a.sw bhw;

    /// <summary>
    /// A second, separate a.sw slot with the same fixed-address guarantee as bhw. Writing one never
    /// changes the other, and code taking the address of either gets a stable pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static a.sw blj;

    /// <summary>
    /// Plain int slot that starts at 0. Being pinned, its address can be handed to native code that
    /// updates it in place, and managed readers see those writes.
    /// </summary>
    [FixedAddressValueType]
    internal static int cpz;

    /// <summary>
    /// One of four b.Progress.State slots, together with cqh, cqm and cqp. Each is its own pinned
    /// storage, so a pointer to one stays valid across garbage collections and never aliases the
    /// other three.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State cqc;

    /// <summary>
    /// Bool flag that starts false until assigned. It occupies its own fixed address like the other
    /// fields.
    /// </summary>
    [FixedAddressValueType]
    internal static bool cqe;

    /// <summary>
    /// Second b.Progress.State slot. It is independent of cqc even though it has the same type.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State cqh;

    /// <summary>
    /// Second pinned int slot. It starts at 0 and is independent of cpz.
    /// </summary>
    [FixedAddressValueType]
    internal static int cqj;

    /// <summary>
    /// Third b.Progress.State slot, pinned like cqc and cqh.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State cqm;

    /// <summary>
    /// Fourth b.Progress.State slot, pinned like the others.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State cqp;

    /// <summary>
    /// Untyped native pointer that starts null. It carries no type or length, so any code that
    /// reads through it must already know what it points at and how large that is.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* cre;

    /// <summary>
    /// Third pinned int slot. It starts at 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int crf;

    /// <summary>
    /// Unsigned count that sits beside the two function-pointer fields below and starts at 0.
    /// Because it is uint, subtracting 1 from 0 wraps to 4294967295 rather than going negative, so
    /// any decrement must be guarded.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Pointer to a slot holding a parameterless, void-returning function pointer
    /// (delegate*&lt;void&gt;), so it can address the first of a run of such slots. It starts null,
    /// and dereferencing it while null faults.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Second pointer of the same type as the begin field. C# subtraction of two such pointers
    /// counts elements, not bytes: with 4-byte pointers, two values 16 bytes apart give 4 slots.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;


    /// <summary>
    /// Reverses EncodePointer for a value encoded in this same process. Decoding a value that was
    /// never encoded yields an unrelated address, so encoded and raw pointers must never share a
    /// slot. The ReliabilityContract promises the call succeeds without corrupting state, which
    /// allows it inside constrained execution regions such as shutdown finally blocks.
    /// SuppressUnmanagedCodeSecurity drops the per-call security stack walk.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);

    /// <summary>
    /// Returns the encoded form of a null pointer, the value EncodePointer gives for null. A slot
    /// that holds encoded pointers is tested for empty by comparing against this result, not
    /// against a literal null. It uses Cdecl because it is a C runtime export, and the import names
    /// that runtime's DLL explicitly.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_encoded_null")]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Scrambles a pointer with a per-process secret, so a stored value cannot be used as an
    /// address until DecodePointer in the same process restores it. Any code that calls or
    /// dereferences a stored encoded value must decode it first.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    public static extern unsafe void* EncodePointer(void* Ptr);

    /// <summary>
    /// ThisCall passes p0 the way a C++ member function receives its object pointer, so p0 must
    /// point at a live ak. It returns a narrow character pointer. A second gij overload further
    /// down adds an int argument.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* gij(ak* p0);

    /// <summary>
    /// First of three gik overloads on an al* instance. This one takes a narrow string; the others
    /// take an ak* or a single sbyte. The static type of the argument picks the native entry, so a
    /// char literal must be cast to sbyte to reach the single-character form.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gik(al* p0, sbyte* p1);

    /// <summary>
    /// One of eight gil overloads on an al* instance that differ only in the remaining parameters:
    /// none, al*, sbyte*, char*, IAtlStringMgr*, or a string with an int or a string manager. A
    /// bare null second argument converts to every pointer type, so it is ambiguous and will not
    /// compile; cast it to the intended type.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gil(al* p0, al* p1);

    /// <summary>
    /// Releases one kernel handle and returns nonzero on success. After CreateProcessA, both the
    /// process handle and the thread handle need closing, each exactly once. A second close of the
    /// same value can close an unrelated handle that reused it. SetLastError = true lets
    /// Marshal.GetLastWin32Error explain a zero result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CloseHandle(void* p0);

    /// <summary>
    /// ThisCall on an ak instance with one int argument and no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gim(ak* p0, int p1);

    /// <summary>
    /// Writes the exit code into *p1 and returns nonzero on success. While the process is still
    /// running the code reads STILL_ACTIVE (259), so a process that really exits with 259 looks as
    /// if it were still running. Waiting first with WaitForSingleObject removes that ambiguity.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int GetExitCodeProcess(void* p0, uint* p1);

    /// <summary>
    /// Blocks for up to p1 milliseconds; 0xFFFFFFFF (INFINITE) waits forever and 0 only polls. It
    /// returns 0 when the handle is signalled, 0x102 on timeout and 0xFFFFFFFF on failure. The uint
    /// return type means the failure value compares as 4294967295, not -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint WaitForSingleObject(void* p0, uint p1);

    /// <summary>
    /// Starts a process from narrow strings. p0 is the module path or null, and p1 is the command
    /// line; when p0 is null the first token of p1 names the program, so paths containing spaces
    /// need quotes. p8's cb field must hold the structure size before the call. On success p9
    /// receives process and thread handles and IDs, and both handles must later go to CloseHandle.
    /// A zero result means failure, with the reason in the last Win32 error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CreateProcessA(sbyte* p0, sbyte* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, sbyte* p7, _STARTUPINFOA* p8, _PROCESS_INFORMATION* p9);

    /// <summary>
    /// Writes p0 in radix p2 (2 to 36) into p1 and returns p1, using lowercase letters for digits
    /// above 9. Base 2 can need 64 digits plus the terminator, so the buffer needs 65 bytes.
    /// Example: 255 gives "ff" in base 16 and "11111111" in base 2.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* _ui64toa(ulong p0, sbyte* p1, int p2);

    /// <summary>
    /// Compares two multibyte strings without regard to case, treating lead and trail bytes of the
    /// current code page as one character. Only the sign of the result has meaning, so test it
    /// against 0, never against -1 or 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int _mbsicmp(byte* p0, byte* p1);

    /// <summary>
    /// Reads key p1 of section p0 in profile file p5 into buffer p3, which holds p4 characters, and
    /// copies the default p2 when the key is missing. It returns the characters copied without the
    /// terminator; a result of p4 − 1 means the value was cut to fit. A null section or key lists
    /// the names instead, each null-terminated, with an extra null at the end. A file name without
    /// a path is looked up in the Windows directory.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetPrivateProfileStringA(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, uint p4, sbyte* p5);

    /// <summary>
    /// ThisCall on an ak instance returning a narrow character pointer, like gij but under a
    /// separate entry.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* gin(ak* p0);

    /// <summary>
    /// Tests path p0 for mode p1: 0 checks existence, 2 write, 4 read and 6 both. It returns 0 when
    /// the check passes and -1 otherwise, with errno set. The answer can go stale before the file
    /// is actually opened.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int _access(sbyte* p0, int p1);

    /// <summary>
    /// ThisCall on an al instance with no other arguments and no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gio(al* p0);

    /// <summary>
    /// One of three gip overloads on an al* instance; they take a narrow string, a wide string or
    /// another al*. The pointer type of the argument decides which native entry runs.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe al* gip(al* p0, sbyte* p1);

    /// <summary>
    /// gil form taking a narrow string. A wide string selects the char* overload instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe al* gil(al* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on an al instance with a single sbyte and an int result. A char literal needs an
    /// explicit cast to sbyte.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int giq(al* p0, sbyte p1);

    /// <summary>
    /// ThisCall on an al instance taking another al* and an int, and returning an al*.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gir(al* p0, al* p1, int p2);

    /// <summary>
    /// gip form taking a UTF-16 string. Passing a narrow sbyte* selects the other overload instead.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe al* gip(al* p0, char* p1);

    /// <summary>
    /// Shows text p0 with MB_* style flags p1 and help context p2. It returns the ID of the pressed
    /// button, such as 1 for IDOK or 2 for IDCANCEL, and 0 when the box cannot be shown.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int AfxMessageBox(sbyte* p0, uint p1, uint p2);

    /// <summary>
    /// ThisCall on an ak instance that also receives a string manager, the type AfxGetStringManager
    /// returns.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe ak* git(ak* p0, IAtlStringMgr* p1);

    /// <summary>
    /// Returns the module's IAtlStringMgr, the allocator that ATL/MFC string objects use for their
    /// buffers. The overloads here that take an IAtlStringMgr* accept this value.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe IAtlStringMgr* AfxGetStringManager();

    /// <summary>
    /// gip form taking another al* as the source.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gip(al* p0, al* p1);

    /// <summary>
    /// ThisCall on an ak instance with no arguments and no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void giu(ak* p0);

    /// <summary>
    /// ThisCall on a CWinApp instance returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int giv(CWinApp* p0);

    /// <summary>
    /// Cdecl entry taking one untyped pointer. Because it is Cdecl rather than ThisCall, p0 travels
    /// as a plain argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void giw(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void* p0);

    /// <summary>
    /// ThisCall on a CWinApp instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gix(CWinApp* p0);

    /// <summary>
    /// ThisCall on a CWinApp instance with a narrow string, returning a CWinApp pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CWinApp* giy(CWinApp* p0, sbyte* p1);

    /// <summary>
    /// Makes p0 the current cursor and returns the previous one, or null if there was none; keep
    /// the old handle to restore it later. Passing null hides the cursor. The handle type is
    /// HICON__ because cursor and icon handles share one type.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe HICON__* SetCursor(HICON__* p0);

    /// <summary>
    /// Opens p2 with verb p1 (null uses the default verb), parameters p3, working directory p4 and
    /// show command p5. The result is not a usable module handle: values above 32 mean success, and
    /// 32 or below are error codes, such as 2 for file not found.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe HINSTANCE__* ShellExecuteA(HWND__* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, int p5);

    /// <summary>
    /// ThisCall on a CWnd instance returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int giz(CWnd* p0);

    /// <summary>
    /// If the update region is not empty, sends WM_PAINT straight to the window procedure without
    /// going through the queue. Called after InvalidateRect, it makes the repaint happen
    /// immediately.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int UpdateWindow(HWND__* p0);

    /// <summary>
    /// Adds rectangle p1 to the update region; null means the whole client area. p2 nonzero also
    /// erases the background. Painting happens later, when WM_PAINT is processed, unless
    /// UpdateWindow follows.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int InvalidateRect(HWND__* p0, tagRECT* p1, int p2);

    /// <summary>
    /// The two gja overloads differ in parameters and result. This one passes an al* and returns
    /// nothing; the other passes a narrow buffer with an int and returns an int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gja(CWnd* p0, al* p1);

    /// <summary>
    /// Stops timer p1 on window p0, and the pair must match the one used when the timer was set, or
    /// the call fails with 0. WM_TIMER messages already in the queue are not removed, so a handler
    /// may still run once after this call.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int KillTimer(HWND__* p0, uint p1);

    /// <summary>
    /// ThisCall on a CDC instance with one int, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gjb(CDC* p0, int p1);

    /// <summary>
    /// ThisCall on a CWnd instance with three uint arguments, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gjc(CWnd* p0, uint p1, uint p2, uint p3);

    /// <summary>
    /// Invalidates and optionally repaints in one call. p1 is a rectangle and p2 a region, and both
    /// null means the whole window. RDW_* flags in p3 choose whether to invalidate, erase, include
    /// children and paint at once.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int RedrawWindow(HWND__* p0, tagRECT* p1, HRGN__* p2, uint p3);

    /// <summary>
    /// ThisCall on a CWnd instance taking a narrow string, with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gjd(CWnd* p0, sbyte* p1);

    /// <summary>
    /// Frees a GDI pen, brush, font, bitmap, region or palette. It fails with 0 when the handle is
    /// invalid or still selected into a device context, so the previous object must be restored
    /// with SelectObject first. Stock objects need no deleting.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int DeleteObject(void* p0);

    /// <summary>
    /// ThisCall on a CGdiObject instance with a raw handle argument, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gje(CGdiObject* p0, void* p1);

    /// <summary>
    /// Creates a font from a LOGFONTA description. The handle must eventually go to DeleteObject,
    /// once it is no longer selected into any DC. A common pattern is to read an existing font with
    /// GetObjectA, change the copy, and create a new font from it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HFONT__* CreateFontIndirectA(tagLOGFONTA* p0);

    /// <summary>
    /// Returns a shared system pen, brush, font or palette by index. The system owns these handles,
    /// so callers never delete them.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* GetStockObject(int p0);

    /// <summary>
    /// Copies up to p1 bytes describing GDI object p0 into p2, such as a LOGFONTA for a font. It
    /// returns the bytes written, or 0 on error. With p2 null it returns the size needed instead.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int GetObjectA(void* p0, int p1, void* p2);

    /// <summary>
    /// Colour p0 is a COLORREF laid out as 0x00BBGGRR: pure red is 0x000000FF and pure blue is
    /// 0x00FF0000. The returned brush must be freed with DeleteObject.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HBRUSH__* CreateSolidBrush(uint p0);

    /// <summary>
    /// Returns the COLORREF for system colour index p0. The value follows the user's current
    /// settings, so a cached copy is only good until the next system colour change.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static uint GetSysColor(int p0);

    /// <summary>
    /// ThisCall on a CGdiObject instance returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gjf(CGdiObject* p0);

    /// <summary>
    /// Part of the C runtime's C++ exception bookkeeping, alongside __CxxRegisterExceptionObject,
    /// __CxxExceptionFilter, __CxxDetectRethrow and __CxxQueryExceptionSize. It takes the storage
    /// given at registration and an int flag. Each registration needs exactly one matching
    /// unregistration.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// Returns a size in bytes and takes no arguments. Among the exception helpers, it is the only
    /// one that reports a size.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static int __CxxQueryExceptionSize();

    /// <summary>
    /// Takes exception information and returns nonzero when the exception is a rethrow of one
    /// already being handled, so that exception is not processed twice.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __CxxDetectRethrow(void* p0);

    /// <summary>
    /// Records an exception object in storage p1. The matching __CxxUnregisterExceptionObject call
    /// must follow once handling ends, including on early exits.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Filter helper taking exception data p0, type data p1, flags p2 and a destination p3. Its int
    /// result follows the structured exception filter convention: 1 runs the handler and 0 keeps
    /// searching.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// gil form taking only the al instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gil(al* p0);

    /// <summary>
    /// ThisCall on a CWnd instance returning another CWnd pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CWnd* gjg(CWnd* p0);

    /// <summary>
    /// ThisCall on a CWnd instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gjh(CWnd* p0);

    /// <summary>
    /// ThisCall on a CStatic instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gji(CStatic* p0);

    /// <summary>
    /// p1 zero disables the window and nonzero enables it. The return value reports the previous
    /// state, not success: nonzero means the window had been disabled before the call.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int EnableWindow(HWND__* p0, int p1);

    /// <summary>
    /// Compares at most p2 bytes and stops early at a terminator. It returns 0 when the first p2
    /// bytes match, so comparing "abcd" with "abxx" over 2 bytes gives 0. Only the sign of any
    /// other result has meaning.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int strncmp(sbyte* p0, sbyte* p1, uint p2);

    /// <summary>
    /// Parses an integer from p0 in base p2; base 0 reads a 0x prefix as hex and a leading 0 as
    /// octal. When p1 is not null, *p1 receives the first unparsed character: "12ab" in base 10
    /// gives 12 with *p1 at 'a'. Out-of-range input clamps to the int limits and sets errno to
    /// ERANGE. With no digits at all it returns 0 and sets *p1 to p0.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int strtol(sbyte* p0, sbyte** p1, int p2);

    /// <summary>
    /// Nonzero only for the characters '0' to '9'. The argument must be EOF or an unsigned char
    /// value. An sbyte above 127 sign-extends to a negative int, so mask it with &amp; 0xFF before
    /// the call.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static int isdigit(int p0);

    /// <summary>
    /// The @ lets the C# keyword new serve as the member name. It requests p0 bytes. The uint size
    /// caps a single request just below 4 GB and matches size_t only in a 32-bit process.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe void* @new(uint p0);

    /// <summary>
    /// Releases a section set up by InitializeCriticalSection. No thread may own it or wait on it
    /// at that moment, and it cannot be entered again unless it is reinitialized.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Raises a native C++ exception: p0 is the object to throw, and p1 describes its type and how
    /// to copy it. Control does not come back to the caller.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Throws an MFC OLE exception carrying HRESULT p0. The call never returns, so code after it
    /// does not run.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static void AfxThrowOleException(int p0);

    /// <summary>
    /// Throws an MFC memory exception and does not return.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void AfxThrowMemoryException();

    /// <summary>
    /// Cdecl entry taking one narrow string, with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe void gjj(sbyte* p0);

    /// <summary>
    /// Two gjk overloads on a std.exception instance: this one takes another std.exception, and the
    /// next takes a pointer to a narrow-string pointer. Both return a std.exception pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe std.exception* gjk(std.exception* p0, std.exception* p1);

    /// <summary>
    /// gjk form taking the address of a narrow-string pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.exception* gjk(std.exception* p0, sbyte** p1);

    /// <summary>
    /// ThisCall on a std.exception instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gjl(std.exception* p0);

    /// <summary>
    /// gik form taking an ak* as its argument.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gik(al* p0, ak* p1);

    /// <summary>
    /// The gjm overloads differ only in a single sbyte versus a narrow string, each with an int. A
    /// char literal must be cast to sbyte to reach this form.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gjm(al* p0, sbyte p1, int p2);

    /// <summary>
    /// gjm form taking a narrow string and an int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gjm(al* p0, sbyte* p1, int p2);

    /// <summary>
    /// ThisCall on an al instance taking another al* and an int, returning an al*.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe al* gjn(al* p0, al* p1, int p2);

    /// <summary>
    /// Cdecl, unlike most entries whose first parameter is ak*, so p0 travels as an ordinary
    /// argument rather than as an instance pointer. It takes two narrow strings, each followed by
    /// an int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe void gjo(ak* p0, sbyte* p1, int p2, sbyte* p3, int p4);

    /// <summary>
    /// gil form that takes a string manager in place of text.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gil(al* p0, IAtlStringMgr* p1);

    /// <summary>
    /// ThisCall on an al instance that returns a string manager pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe IAtlStringMgr* gjp(al* p0);

    /// <summary>
    /// Writes the full path of module p0 into p1, which holds p2 characters; null p0 means the
    /// running executable. It returns the length without the terminator. A return equal to p2 means
    /// the path was cut short, and 0 means failure.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

    /// <summary>
    /// Copies at most p2 bytes. When the source is p2 bytes or longer, no terminator is written, so
    /// the caller must store one at index p2 − 1. When the source is shorter, the rest is
    /// zero-padded: copying "ab" with p2 = 5 writes 'a', 'b' and three zeros.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

    /// <summary>
    /// gik form taking a single sbyte character.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe al* gik(al* p0, sbyte p1);

    /// <summary>
    /// Converts leading digits after optional whitespace and sign: "42abc" gives 42 and "abc" gives
    /// 0. A real 0 and a failed parse look the same, so strtol is needed when that difference
    /// matters.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe int atoi(sbyte* p0);

    /// <summary>
    /// ThisCall on an al instance with a narrow string, returning an al*.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe al* gtb(al* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on an AFX_MAINTAIN_STATE2 instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gjq(AFX_MAINTAIN_STATE2* p0);

    /// <summary>
    /// Carries no DllImport, unlike its neighbours; Unmanaged with PreserveSig marks it as native
    /// with its signature kept exactly as declared. It returns the AFX_MODULE_STATE type that gjr
    /// takes as its second argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe AFX_MODULE_STATE* AfxGetStaticModuleState();

    /// <summary>
    /// ThisCall on an AFX_MAINTAIN_STATE2 instance that also receives a module state, and returns
    /// an AFX_MAINTAIN_STATE2 pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe AFX_MAINTAIN_STATE2* gjr(AFX_MAINTAIN_STATE2* p0, AFX_MODULE_STATE* p1);

    /// <summary>
    /// Sets the calling thread's locale to LCID p0 and returns nonzero on success. Only this thread
    /// is affected; GetThreadLocale on any other thread still reports that thread's own value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static int SetThreadLocale(uint p0);

    /// <summary>
    /// Returns the calling thread's LCID.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static uint GetThreadLocale();

    /// <summary>
    /// Unlike AfxMessageBox, takes the owner window p0 and the caption p2 directly. It returns the
    /// pressed button ID, or 0 on failure. A null owner lets the box fall behind other windows.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

    /// <summary>
    /// ThisCall on an ak instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gjs(ak* p0);

    /// <summary>
    /// ThisCall on an ak instance returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gjt(ak* p0);

    /// <summary>
    /// ThisCall on an ak instance returning int, under an entry separate from gjt.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gju(ak* p0);

    /// <summary>
    /// MarshalAs(UnmanagedType.U1) reads the result as a one-byte C++ bool. The default four-byte
    /// BOOL marshaling would also read three bytes the callee never set, and could report true for
    /// false. The other bool-returning entries below carry the same attribute for the same reason.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static unsafe bool gjw(ak* p0);

    /// <summary>
    /// ThisCall on a CFile instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gjx(CFile* p0);

    /// <summary>
    /// ThisCall on a CFile instance taking a narrow file name, uint flags and a CFileException
    /// pointer, and returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gjy(CFile* p0, sbyte* p1, uint p2, CFileException* p3);

    /// <summary>
    /// ThisCall on a CException instance returning a CException pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CException* gjz(CException* p0);

    /// <summary>
    /// ThisCall on a CFile instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gka(CFile* p0);

    /// <summary>
    /// ThisCall on a CFile instance returning a CFile pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CFile* gkb(CFile* p0);

    /// <summary>
    /// Converts narrow text p2 in code page p0 to UTF-16 in p4. p3 = -1 means p2 is
    /// null-terminated, and the returned count then includes the terminator. p5 = 0 only reports
    /// the size needed in chars, so a sizing call followed by a converting call avoids overflow.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    /// <summary>
    /// Returns the byte count before the terminator; null gives 0.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int lstrlenA(sbyte* p0);

    /// <summary>
    /// Parses a double using the current C locale's decimal point and stores the stop position in
    /// *p1: "3.5kg" gives 3.5 with *p1 at 'k'. Overflow returns ±HUGE_VAL and sets errno to ERANGE.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe double strtod(sbyte* p0, sbyte** p1);

    /// <summary>
    /// Declared as returning int because a C long is 32 bits on Windows. It parses like atoi and
    /// has the same lack of error reporting.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int atol(sbyte* p0);

    /// <summary>
    /// ThisCall on a CPropertySheet instance returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gkc(CPropertySheet* p0);

    /// <summary>
    /// Cdecl entry taking two narrow strings and returning a narrow string pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* gsy(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Reads key p1 of section p0 in file p3 as an integer, returning the default p2 when the key
    /// is missing. Text after the digits is ignored, so "12px" reads as 12, and text that does not
    /// start with a digit reads as 0.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe uint GetPrivateProfileIntA(sbyte* p0, sbyte* p1, int p2, sbyte* p3);

    /// <summary>
    /// ThisCall on an al instance with a narrow string, returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gkd(al* p0, sbyte* p1);

    /// <summary>
    /// Copies every key=value line of section p0 from file p3 into p1. Each line is null-terminated
    /// and the list ends with an extra null. A return of p2 − 2 means the buffer was too small and
    /// the list is cut short.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetPrivateProfileSectionA(sbyte* p0, sbyte* p1, uint p2, sbyte* p3);

    /// <summary>
    /// The @ lets the contextual keyword serve as the name. It deletes file p0, returning 0 on
    /// success and -1 with errno set on failure.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int @remove(sbyte* p0);

    /// <summary>
    /// ThisCall on a CDialog instance returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gke(CDialog* p0);

    /// <summary>
    /// StdCall with no instance: takes a raw window handle and returns a CWnd pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CWnd* gkf(HWND__* p0);

    /// <summary>
    /// Copies up to p2 bytes of a multibyte string, counting bytes rather than characters. Like
    /// strncpy, it leaves the destination unterminated when the source fills the count.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe byte* _mbsnbcpy(byte* p0, byte* p1, uint p2);

    /// <summary>
    /// Cdecl entry taking a narrow string and returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gkg(sbyte* p0);

    /// <summary>
    /// ThisCall on a std.locale.facet instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gkh(std.locale.facet* p0);

    /// <summary>
    /// Copies p2 bytes correctly even when source and destination overlap, and returns p0.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* memmove(void* p0, void* p1, uint p2);

    /// <summary>
    /// Sends command p2 with data p3 to the HTML Help viewer for file p1, owned by window p0. It
    /// returns the help window handle or null. Like AfxGetStaticModuleState, it has no DllImport.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HWND__* HtmlHelpA(HWND__* p0, sbyte* p1, uint p2, uint p3);

    /// <summary>
    /// Returns the module state active on the calling thread. This can differ from
    /// AfxGetStaticModuleState's result after code has switched module state.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe AFX_MODULE_STATE* AfxGetModuleState();

    /// <summary>
    /// gij form with an extra int argument.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe sbyte* gij(ak* p0, int p1);

    /// <summary>
    /// Cdecl entry taking one narrow string, with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gki(sbyte* p0);

    /// <summary>
    /// Writes p2 under key p1 in section p0 of file p3, creating the key and section as needed. A
    /// null p2 deletes the key, and a null p1 deletes the whole section. Returns nonzero on
    /// success.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int WritePrivateProfileStringA(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    /// <summary>
    /// ThisCall on a std._Locinfo instance with a narrow string, returning a std._Locinfo pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe std._Locinfo* gkj(std._Locinfo* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a std._Locinfo instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gkk(std._Locinfo* p0);

    /// <summary>
    /// ThisCall on a std._Locinfo instance that fills and returns a _Collvec pointer. That type is
    /// what _Strxfrm and _Strcoll take as their last argument.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe _Collvec* gkl(std._Locinfo* p0, _Collvec* p1);

    /// <summary>
    /// ThisCall on a std.locale.id instance returning uint.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint gkm(std.locale.id* p0);

    /// <summary>
    /// ThisCall on a std.locale.facet instance returning another facet pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale.facet* gkn(std.locale.facet* p0);

    /// <summary>
    /// ThisCall on a std.locale.facet instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gko(std.locale.facet* p0);

    /// <summary>
    /// ThisCall on a std.locale.facet instance with a uint, returning a facet pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale.facet* gkp(std.locale.facet* p0, uint p1);

    /// <summary>
    /// ThisCall on a std.lv instance with a short and an sbyte, returning a one-byte bool.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static unsafe bool gkq(std.lv* p0, short p1, sbyte p2);

    /// <summary>
    /// The two gkr overloads on std.lv take either a single sbyte, returning an sbyte, or two
    /// narrow pointers, returning a pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte gkr(std.lv* p0, sbyte p1);

    /// <summary>
    /// gkr form taking two narrow pointers and returning a narrow pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* gkr(std.lv* p0, sbyte* p1, sbyte* p2);

    /// <summary>
    /// Cdecl entry taking the address of a facet pointer and a std.locale pointer, returning uint.
    /// gqk further down has the same signature under another name.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint gks(std.locale.facet** p0, std.locale* p1);

    /// <summary>
    /// ThisCall on a std.lx instance returning a narrow string pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gkt(std.lx* p0);

    /// <summary>
    /// ThisCall on a CDialog instance with a narrow string and a parent CWnd, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int djb(CDialog* p0, sbyte* p1, CWnd* p2);

    /// <summary>
    /// Cdecl entry with no arguments returning an sbyte.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static sbyte gku();

    /// <summary>
    /// Cdecl entry with no arguments and no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static void gkv();

    /// <summary>
    /// Resizes a malloc block to p1 bytes and returns the new address, which may differ from p0. On
    /// failure it returns null and leaves the old block allocated, so storing the result over the
    /// only copy of p0 would lose the block. p1 = 0 frees the block.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* realloc(void* p0, uint p1);

    /// <summary>
    /// Returns a pointer to the first byte equal to p1 converted to char, or null. Searching for 0
    /// returns the address of the terminator.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* strchr(sbyte* p0, int p1);

    /// <summary>
    /// ThisCall on a std.bad_cast instance with a narrow string, returning a std.bad_cast pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe std.bad_cast* gkw(std.bad_cast* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a std._Container_base0 instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gkx(std._Container_base0* p0);

    /// <summary>
    /// Cdecl entry taking one int, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static void gky(int p0);

    /// <summary>
    /// gil form taking a narrow string and an int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gil(al* p0, sbyte* p1, int p2);

    /// <summary>
    /// Destroys the window and its children, sending WM_DESTROY and WM_NCDESTROY. It must be called
    /// from the thread that created the window.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int DestroyWindow(HWND__* p0);

    /// <summary>
    /// Twelve arguments in order: extended style, class name, title, style, x, y, width, height,
    /// parent, menu or child ID, instance, and creation data handed to WM_CREATE. Returns null on
    /// failure, with the reason in the last Win32 error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe HWND__* CreateWindowExA(uint p0, sbyte* p1, sbyte* p2, uint p3, int p4, int p5, int p6, int p7, HWND__* p8, HMENU__* p9, HINSTANCE__* p10, void* p11);

    /// <summary>
    /// ThisCall on a CWnd instance with a CDC, another CWnd and a uint, returning a brush handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe HBRUSH__* gkz(CWnd* p0, CDC* p1, CWnd* p2, uint p3);

    /// <summary>
    /// ThisCall on a CWnd instance with two narrow strings and a uint, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gla(CWnd* p0, sbyte* p1, sbyte* p2, uint p3);

    /// <summary>
    /// ThisCall on a CWnd instance with one int, returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int glb(CWnd* p0, int p1);

    /// <summary>
    /// ThisCall on a CWnd instance returning a CWnd pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CWnd* glc(CWnd* p0);

    /// <summary>
    /// ThisCall on a CWnd instance with one int, returning a CWnd pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CWnd* gld(CWnd* p0, int p1);

    /// <summary>
    /// ThisCall on a CWnd instance with one int, returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gle(CWnd* p0, int p1);

    /// <summary>
    /// With p0 null, p1 must be an IDC_* system cursor ID cast to a pointer, not a string. Shared
    /// cursors loaded this way are never destroyed by the caller.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe HICON__* LoadCursorA(HINSTANCE__* p0, sbyte* p1);

    /// <summary>
    /// Copies p1 into p0 field by field and returns nonzero on success.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int CopyRect(tagRECT* p0, tagRECT* p1);

    /// <summary>
    /// ThisCall on a CWnd instance with a window placement record, returning int. It has the same
    /// parameter types as glh below.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int glf(CWnd* p0, tagWINDOWPLACEMENT* p1);

    /// <summary>
    /// Returns the child of dialog p0 whose control ID is p1, or null when there is none. The
    /// caller does not own the returned handle.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HWND__* GetDlgItem(HWND__* p0, int p1);

    /// <summary>
    /// Sets a top-level window's caption or a control's text by sending WM_SETTEXT. Returns nonzero
    /// on success.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int SetWindowTextA(HWND__* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a CDialog instance returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int glg(CDialog* p0);

    /// <summary>
    /// Moves text between the control with ID p1 and p2, in the direction p0 records: control to p2
    /// when saving, and p2 to control when loading.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DDX_Text(CDataExchange* p0, int p1, al* p2);

    /// <summary>
    /// Attaches the control with ID p1 to the CWnd object p2 on the first exchange, so messages to
    /// that control go through p2. Later exchanges leave the attachment as it is.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DDX_Control(CDataExchange* p0, int p1, CWnd* p2);

    /// <summary>
    /// Returns a size or setting by SM_* index, for example SM_CXSCREEN (0) for the primary screen
    /// width in pixels. Unknown indexes return 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int GetSystemMetrics(int p0);

    /// <summary>
    /// ThisCall on a CWnd instance with a window placement record, returning int. It has the same
    /// signature as glf under a separate entry.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int glh(CWnd* p0, tagWINDOWPLACEMENT* p1);

    /// <summary>
    /// ThisCall on a CDialog instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gli(CDialog* p0);

    /// <summary>
    /// ThisCall on a CDialog instance with a uint and a parent CWnd, returning a CDialog pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CDialog* glj(CDialog* p0, uint p1, CWnd* p2);

    /// <summary>
    /// One of four parameterless StdCall entries here, with gob, gqz and grf, that return a
    /// CRuntimeClass pointer, MFC's run-time type record.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CRuntimeClass* glk();

    /// <summary>
    /// Cdecl, no arguments, returns a std.locale._Locimp pointer; glm has the same shape.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.locale._Locimp* gll();

    /// <summary>
    /// Cdecl, no arguments, returns a std.locale._Locimp pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.locale._Locimp* glm();

    /// <summary>
    /// Cdecl entry taking one int, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static void gln(int p0);

    /// <summary>
    /// Cdecl entry taking one int, with no result, separate from gln.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static void glo(int p0);

    /// <summary>
    /// Transforms the range [p2, p3) into [p0, p1) under collation p4, so that plain byte
    /// comparison of the results matches _Strcoll on the originals. It returns the length needed; a
    /// value larger than the output space means the output is incomplete.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe uint _Strxfrm(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, _Collvec* p4);

    /// <summary>
    /// Compares the ranges [p0, p1) and [p2, p3) under collation p4 and returns negative, zero or
    /// positive, like strcmp.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int _Strcoll(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, _Collvec* p4);

    /// <summary>
    /// Releases a block from malloc or realloc; null is ignored. Freeing the same block twice
    /// corrupts the heap.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void free(void* p0);

    /// <summary>
    /// ThisCall on a CEdit instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void glp(CEdit* p0);

    /// <summary>
    /// ThisCall on a CWnd instance returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int glq(CWnd* p0);

    /// <summary>
    /// ThisCall on a CWnd instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void glr(CWnd* p0);

    /// <summary>
    /// ThisCall on a CWnd instance returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gls(CWnd* p0);

    /// <summary>
    /// Fills p1 with the client area in client coordinates, so left and top are always 0 and right
    /// and bottom equal the width and height.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int GetClientRect(HWND__* p0, tagRECT* p1);

    /// <summary>
    /// Calls the window procedure synchronously and returns its result. If the window belongs to
    /// another thread, this thread waits until that thread handles the message. The uint wParam and
    /// int lParam and result match WPARAM, LPARAM and LRESULT only in a 32-bit process.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int SendMessageA(HWND__* p0, uint p1, uint p2, int p3);

    /// <summary>
    /// Gives the window's outer bounds, border and caption included, in screen coordinates.
    /// Converting the corners with ScreenToClient gives positions relative to another window.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetWindowRect(HWND__* p0, tagRECT* p1);

    /// <summary>
    /// ThisCall on a CButton instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void glt(CButton* p0);

    /// <summary>
    /// ThisCall on a CWnd instance with two uints, an int and an int pointer, returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int glu(CWnd* p0, uint p1, uint p2, int p3, int* p4);

    /// <summary>
    /// StdCall taking the address of a CPlex pointer and two uints, returning a CPlex pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CPlex* glv(CPlex** p0, uint p1, uint p2);

    /// <summary>
    /// Returns quotient and remainder together, truncating toward zero: ldiv(-7, 2) gives quotient
    /// -3 and remainder -1, and ldiv(7, -2) gives -3 and 1. A divisor of 0 is undefined.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static _ldiv_t ldiv(int p0, int p1);

    /// <summary>
    /// Cdecl entry taking a uint and returning an untyped pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* glw(uint p0);

    /// <summary>
    /// Throws an MFC invalid-argument exception and does not return.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static void AfxThrowInvalidArgException();

    /// <summary>
    /// ThisCall on a CDialog instance with one int, with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void glx(CDialog* p0, int p1);

    /// <summary>
    /// ThisCall on a CDialog instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gly(CDialog* p0);

    /// <summary>
    /// ThisCall on an al instance with a narrow string, returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int glz(al* p0, sbyte* p1);

    /// <summary>
    /// CPtrList entries: gma takes an int and returns the list pointer, gmb takes an element and
    /// returns a position, and gmd, gme, gmw and gmx take the list plus nothing or a position.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CPtrList* gma(CPtrList* p0, int p1);

    /// <summary>
    /// ThisCall on a CPtrList instance with a raw element pointer, returning a position pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe __POSITION* gmb(CPtrList* p0, void* p1);

    /// <summary>
    /// ThisCall on a CMapPtrToPtr instance with a key and an out pointer p2 for a value, returning
    /// int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gmc(CMapPtrToPtr* p0, void* p1, void** p2);

    /// <summary>
    /// ThisCall on a CPtrList instance with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gmd(CPtrList* p0);

    /// <summary>
    /// ThisCall on a CPtrList instance with no result, separate from gmd.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gme(CPtrList* p0);

    /// <summary>
    /// Must run once before any EnterCriticalSection on p0. Initializing a section that is already
    /// in use corrupts its state.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Releases one level of ownership. Because a thread may enter the same section recursively,
    /// the owner must call this once for every Enter.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Blocks until this thread owns p0. A re-entry by the owning thread succeeds immediately and
    /// raises a count that LeaveCriticalSection must unwind.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// ThisCall on a std._Container_base0 instance taking another one, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gmf(std._Container_base0* p0, std._Container_base0* p1);

    /// <summary>
    /// Milliseconds since system start as a uint, wrapping to 0 after about 49.7 days. Measure
    /// intervals as now − start in unsigned arithmetic, which stays right across one wrap: start
    /// 4294967000 and now 200 give 496.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static uint GetTickCount();

    /// <summary>
    /// ThisCall on an ak instance with an int, returning a narrow pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe sbyte* gmg(ak* p0, int p1);

    /// <summary>
    /// The gmh to gmn entries all take a CMapStringToOb instance. gmi returns the address of a
    /// CObject pointer, gmj reports a value through a CObject** out parameter, and gml takes a
    /// __POSITION** it can update along with outputs for a key and a value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gmh(CMapStringToOb* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a CMapStringToOb instance with a narrow key, returning the address of a CObject
    /// pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CObject** gmi(CMapStringToOb* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a CMapStringToOb instance with a narrow key and an out CObject pointer,
    /// returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gmj(CMapStringToOb* p0, sbyte* p1, CObject** p2);

    /// <summary>
    /// ThisCall on a CMapStringToOb instance with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gmk(CMapStringToOb* p0);

    /// <summary>
    /// ThisCall on a CMapStringToOb instance taking a position-pointer address, an al* and an out
    /// CObject pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gml(CMapStringToOb* p0, __POSITION** p1, al* p2, CObject** p3);

    /// <summary>
    /// ThisCall on a CMapStringToOb instance with no result, separate from gmk.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gmm(CMapStringToOb* p0);

    /// <summary>
    /// ThisCall on a CMapStringToOb instance with an int, returning the map pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CMapStringToOb* gmn(CMapStringToOb* p0, int p1);

    /// <summary>
    /// gmo form with two int arguments; another overload further down takes one.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gmo(al* p0, al* p1, int p2, int p3);

    /// <summary>
    /// ThisCall on a CPlex instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gmp(CPlex* p0);

    /// <summary>
    /// ThisCall on a CArchive instance with a buffer and a uint byte count, returning uint. gmr has
    /// the same arguments but no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint gmq(CArchive* p0, void* p1, uint p2);

    /// <summary>
    /// Throws an MFC archive exception with cause code p0 and file name p1, and does not return.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe void AfxThrowArchiveException(int p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a CArchive instance with a buffer and a uint count, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gmr(CArchive* p0, void* p1, uint p2);

    /// <summary>
    /// StdCall rather than ThisCall, so the CArchive pointer is an ordinary first argument,
    /// followed by an al* and an int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gms(CArchive* p0, al* p1, int p2);

    /// <summary>
    /// ThisCall on a CArchive instance returning uint.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe uint gmt(CArchive* p0);

    /// <summary>
    /// ThisCall on a CArchive instance with a uint, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gmu(CArchive* p0, uint p1);

    /// <summary>
    /// ThisCall on a CMapPtrToPtr instance with a position-pointer address and out pointers for a
    /// key and a value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gmv(CMapPtrToPtr* p0, __POSITION** p1, void** p2, void** p3);

    /// <summary>
    /// ThisCall on a CPtrList instance returning an untyped element pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* gmw(CPtrList* p0);

    /// <summary>
    /// Builds path p0 from drive p1, directory p2, name p3 and extension p4, adding ':', '\' and
    /// '.' where they are missing. Nothing limits the copy, so p0 needs _MAX_PATH (260) bytes.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _makepath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

    /// <summary>
    /// Splits p0 into drive, directory, name and extension: "C:\dir\file.txt" gives "C:", "\dir\",
    /// "file" and ".txt". Any output may be null to skip that part. Each non-null buffer must hold
    /// its matching _MAX_ size, because the copy is unchecked.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void _splitpath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

    /// <summary>
    /// Handles dialog keyboard navigation, such as Tab and Enter, for modeless dialog p0. When it
    /// returns nonzero the message has been consumed and must not also be translated and
    /// dispatched.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int IsDialogMessageA(HWND__* p0, tagMSG* p1);

    /// <summary>
    /// Flushes and closes the stream, returning 0 or EOF. The stream pointer is invalid afterwards,
    /// even when the result is EOF.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe int fclose(_iobuf* p0);

    /// <summary>
    /// Writes p2 items of p1 bytes each and returns the number of whole items written. A smaller
    /// count means an error occurred.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

    /// <summary>
    /// Opens p0 with mode p1, such as "rb" or "w". Text modes translate line endings, so binary
    /// data needs "b". Returns null on failure, with errno set.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Writes the temporary directory, ending in a backslash, and returns its length without the
    /// terminator. If the buffer is too small it returns the size needed including the terminator;
    /// 0 means failure.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetTempPathA(uint p0, sbyte* p1);

    /// <summary>
    /// Copies p2 into p0, whose size p1 counts the terminator, and returns 0 on success. When the
    /// source does not fit it sets p0[0] to 0 and calls the invalid-parameter handler, which ends
    /// the process under default settings.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

    /// <summary>
    /// ThisCall on a CPtrList instance with a position, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gmx(CPtrList* p0, __POSITION* p1);

    /// <summary>
    /// Drops one reference taken by LoadLibraryA. The DLL unloads when the count reaches zero, and
    /// its function pointers must not be called after that.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int FreeLibrary(HINSTANCE__* p0);

    /// <summary>
    /// Loads the DLL, or adds a reference if it is already loaded, and returns its module handle or
    /// null. A bare file name goes through the DLL search order, so a full path avoids loading a
    /// different file of the same name.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);

    /// <summary>
    /// Copies p3 bytes into p0, whose size is p1, and allows overlapping ranges. It returns 0, or
    /// an error code without copying when p3 exceeds p1 or a pointer is null.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// Makes the same size and null checks as memmove_s, but overlapping source and destination
    /// ranges give undefined results.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int memcpy_s(void* p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// CListCtrl entries: gmy, gmz, eeh, gna, gnc, gqt, gqu and gqv all take the list control
    /// instance first, with int item or column indexes, narrow text and uint flags after it.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gmy(CListCtrl* p0, int p1, uint p2, uint p3);

    /// <summary>
    /// ThisCall on a CListCtrl instance with two ints and narrow text, returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gmz(CListCtrl* p0, int p1, int p2, sbyte* p3);

    /// <summary>
    /// ThisCall on a CListCtrl instance with seven further arguments, narrow text in the fourth
    /// position, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int eeh(CListCtrl* p0, uint p1, int p2, sbyte* p3, uint p4, uint p5, int p6, int p7);

    /// <summary>
    /// ThisCall on a CListCtrl instance with an int, narrow text and three ints, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gna(CListCtrl* p0, int p1, sbyte* p2, int p3, int p4, int p5);

    /// <summary>
    /// ThisCall on a CDialog instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gnb(CDialog* p0);

    /// <summary>
    /// ThisCall on a CListCtrl instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gnc(CListCtrl* p0);

    /// <summary>
    /// ThisCall on an al instance with a uint, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gnd(al* p0, uint p1);

    /// <summary>
    /// ThisCall on an al instance with another al*, narrow text and an int pointer, returning an
    /// al*.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gne(al* p0, al* p1, sbyte* p2, int* p3);

    /// <summary>
    /// ThisCall on an al instance returning an al*.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gnf(al* p0);

    /// <summary>
    /// Signed form of _ui64toa. In base 10 a negative value gets a leading '-', so -5 gives "-5";
    /// in other bases the bits print as unsigned, so -1 in base 16 gives "ffffffffffffffff". The
    /// buffer needs 65 bytes.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe sbyte* _i64toa(long p0, sbyte* p1, int p2);

    /// <summary>
    /// ThisCall on an ak instance with an int, returning an sbyte. gnt has the same signature under
    /// a separate entry.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe sbyte gng(ak* p0, int p1);

    /// <summary>
    /// ThisCall on an al instance with another al* and narrow text, returning an al*.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gnh(al* p0, al* p1, sbyte* p2);

    /// <summary>
    /// CObList entries: gni takes an int and returns the list, gnj and gnm take an element and
    /// return a position, and gnk, gnl and gnn take the list plus nothing or a position.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CObList* gni(CObList* p0, int p1);

    /// <summary>
    /// ThisCall on a CObList instance with a CObject, returning a position.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe __POSITION* gnj(CObList* p0, CObject* p1);

    /// <summary>
    /// Converts calendar fields to a 64-bit count of 100-nanosecond ticks in FILETIME form. It
    /// returns 0 if any field is out of range, such as month 13.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int SystemTimeToFileTime(_SYSTEMTIME* p0, _FILETIME* p1);

    /// <summary>
    /// Fills the current time zone data and returns 0 (unknown), 1 (standard time), 2 (daylight
    /// time), or 0xFFFFFFFF on failure. Bias values are in minutes, with UTC equal to local time
    /// plus the bias.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint GetTimeZoneInformation(_TIME_ZONE_INFORMATION* p0);

    /// <summary>
    /// ThisCall on a CObList instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gnk(CObList* p0);

    /// <summary>
    /// ThisCall on a CObList instance with a position, with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gnl(CObList* p0, __POSITION* p1);

    /// <summary>
    /// ThisCall on a CObList instance with a CObject and a position, returning a new position.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe __POSITION* gnm(CObList* p0, CObject* p1, __POSITION* p2);

    /// <summary>
    /// ThisCall on a CObList instance with no result, separate from gnk.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gnn(CObList* p0);

    /// <summary>
    /// CMapPtrToPtr entries: gno takes a key and returns int, gnp returns the address of a value
    /// slot, gnq takes an int and returns the map, and gnr takes only the map.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gno(CMapPtrToPtr* p0, void* p1);

    /// <summary>
    /// ThisCall on a CMapPtrToPtr instance with a key, returning the address of a value slot.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void** gnp(CMapPtrToPtr* p0, void* p1);

    /// <summary>
    /// ThisCall on a CMapPtrToPtr instance with an int, returning the map pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CMapPtrToPtr* gnq(CMapPtrToPtr* p0, int p1);

    /// <summary>
    /// ThisCall on a CMapPtrToPtr instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gnr(CMapPtrToPtr* p0);

    /// <summary>
    /// ThisCall on an al instance returning an al*.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gns(al* p0);

    /// <summary>
    /// Same signature as gng, an ak instance and an int returning an sbyte, but a separate entry.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe sbyte gnt(ak* p0, int p1);

    /// <summary>
    /// ThisCall on an al instance with narrow text, returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gnu(al* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a CStringArray instance with an int index and an al*, with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gnv(CStringArray* p0, int p1, al* p2);

    /// <summary>
    /// ThisCall on a CStringArray instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gnw(CStringArray* p0);

    /// <summary>
    /// ThisCall on a CStringArray instance returning the array pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CStringArray* gnx(CStringArray* p0);

    /// <summary>
    /// CStringList entries: gny takes an al* and returns a position, gnz takes narrow text and a
    /// start position and returns a position, and goa, gph and gpi take the list plus nothing or an
    /// int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe __POSITION* gny(CStringList* p0, al* p1);

    /// <summary>
    /// ThisCall on a CStringList instance with narrow text and a start position, returning a
    /// position.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe __POSITION* gnz(CStringList* p0, sbyte* p1, __POSITION* p2);

    /// <summary>
    /// ThisCall on a CStringList instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void goa(CStringList* p0);

    /// <summary>
    /// Parameterless StdCall returning a CRuntimeClass pointer, like glk.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CRuntimeClass* gob();

    /// <summary>
    /// ThisCall on a CWnd instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void goc(CWnd* p0);

    /// <summary>
    /// ThisCall on a CWnd instance with no result, separate from goc.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void god(CWnd* p0);

    /// <summary>
    /// ThisCall on a CWnd instance returning uint.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint goe(CWnd* p0);

    /// <summary>
    /// Returns the parent window, or the owner for a top-level window, and null when there is
    /// neither.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe HWND__* GetParent(HWND__* p0);

    /// <summary>
    /// Point p1 is in p0's client coordinates, not screen coordinates, and CWP_* flags in p2 skip
    /// invisible, disabled or transparent children. It returns p0 itself when the point is inside
    /// p0 but over no child, and null when the point is outside.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HWND__* ChildWindowFromPointEx(HWND__* p0, tagPOINT p1, uint p2);

    /// <summary>
    /// Converts screen point *p1 in place to p0's client coordinates and returns nonzero on
    /// success.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int ScreenToClient(HWND__* p0, tagPOINT* p1);

    /// <summary>
    /// Nonzero when the window accepts mouse and keyboard input.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int IsWindowEnabled(HWND__* p0);

    /// <summary>
    /// Takes the point by value, in screen coordinates such as those GetCursorPos reports. Hidden
    /// and disabled windows are skipped.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe HWND__* WindowFromPoint(tagPOINT p0);

    /// <summary>
    /// Counts the left and top edges as inside but not the right and bottom: for rect (0,0,10,10),
    /// point (0,0) is inside and (10,5) is outside.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int PtInRect(tagRECT* p0, tagPOINT p1);

    /// <summary>
    /// Writes the mouse position in screen coordinates to *p0 and returns nonzero on success.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int GetCursorPos(tagPOINT* p0);

    /// <summary>
    /// Returns the window that has captured the mouse on this thread, or null.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HWND__* GetCapture();

    /// <summary>
    /// The structure's dwOSVersionInfoSize must hold its own size before the call, or the call
    /// fails.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetVersionExA(_OSVERSIONINFOA* p0);

    /// <summary>
    /// gof form with two narrow strings; the other overload takes two single sbyte characters.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gof(al* p0, sbyte* p1, sbyte* p2);

    /// <summary>
    /// Sends escape code p1 with p2 input bytes from p3 and output p4 to device context p0,
    /// returning an int status.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int Escape(HDC__* p0, int p1, int p2, sbyte* p3, void* p4);

    /// <summary>
    /// Like DrawTextA but with tab and margin settings in p5, which may be null. p2 = -1 treats p1
    /// as null-terminated.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int DrawTextExA(HDC__* p0, sbyte* p1, int p2, tagRECT* p3, uint p4, tagDRAWTEXTPARAMS* p5);

    /// <summary>
    /// Draws p4 characters of p3 at (p1, p2), expanding tabs at the p5 positions listed in p6. It
    /// returns the width in the low word and the height in the high word.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int TabbedTextOutA(HDC__* p0, int p1, int p2, sbyte* p3, int p4, int p5, int* p6, int p7);

    /// <summary>
    /// Draws p6 characters of p5 at (p1, p2) with ETO_* options p3, optionally clipped or filled to
    /// rectangle p4. p7 gives per-character spacing or is null.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int ExtTextOutA(HDC__* p0, int p1, int p2, uint p3, tagRECT* p4, sbyte* p5, uint p6, int* p7);

    /// <summary>
    /// p4 is the character count, so the text need not be null-terminated.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int TextOutA(HDC__* p0, int p1, int p2, sbyte* p3, int p4);

    /// <summary>
    /// Nonzero when any part of the rectangle lies inside the DC's clipping region.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RectVisible(HDC__* p0, tagRECT* p1);

    /// <summary>
    /// Nonzero when point (p1, p2) lies inside the DC's clipping region.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int PtVisible(HDC__* p0, int p1, int p2);

    /// <summary>
    /// Draws a one-unit border just inside the rectangle; brush p2, not a pen, sets the colour.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int FrameRect(HDC__* p0, tagRECT* p1, HBRUSH__* p2);

    /// <summary>
    /// Draws with XOR, so a second call with the same rectangle erases the first.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int DrawFocusRect(HDC__* p0, tagRECT* p1);

    /// <summary>
    /// Returns the window with keyboard focus on this thread, or null.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HWND__* GetFocus();

    /// <summary>
    /// ThisCall on a CDC instance with a rectangle and two uints, with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gog(CDC* p0, tagRECT* p1, uint p2, uint p3);

    /// <summary>
    /// Draws a standard control part, such as a button or caption glyph, in rectangle p1, with type
    /// p2 and DFCS_* state p3.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int DrawFrameControl(HDC__* p0, tagRECT* p1, uint p2, uint p3);

    /// <summary>
    /// ThisCall on a CDC instance with a rectangle and a uint, with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void goh(CDC* p0, tagRECT* p1, uint p2);

    /// <summary>
    /// Fills up to but not including the right and bottom edges: rect (0,0,10,10) paints rows and
    /// columns 0 to 9.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int FillRect(HDC__* p0, tagRECT* p1, HBRUSH__* p2);

    /// <summary>
    /// Moves each side outward by p1 horizontally and p2 vertically, and negative values shrink the
    /// rectangle: (0,0,10,10) inflated by 2,2 becomes (-2,-2,12,12).
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int InflateRect(tagRECT* p0, int p1, int p2);

    /// <summary>
    /// StdCall taking a raw DC handle and returning a CDC pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CDC* goi(HDC__* p0);

    /// <summary>
    /// StdCall taking a raw GDI handle and returning a CGdiObject pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CGdiObject* goj(void* p0);

    /// <summary>
    /// Moves the rectangle without resizing it: (0,0,10,10) offset by 5,-3 becomes (5,-3,15,7).
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int OffsetRect(tagRECT* p0, int p1, int p2);

    /// <summary>
    /// Draws p2 characters of p1 inside p3 under DT_* format p4, where p2 = -1 means
    /// null-terminated. Returns the text height, or 0 on failure.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int DrawTextA(HDC__* p0, sbyte* p1, int p2, tagRECT* p3, uint p4);

    /// <summary>
    /// Measures p2 characters of p1 in the DC's selected font and writes the width and height to
    /// *p3.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetTextExtentPoint32A(HDC__* p0, sbyte* p1, int p2, tagSIZE* p3);

    /// <summary>
    /// ThisCall on a CWnd instance with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gok(CWnd* p0);

    /// <summary>
    /// Blends a p8×p9 source area into a p3×p4 destination. The _BLENDFUNCTION is passed by value;
    /// a SourceConstantAlpha of 255 keeps the source's own opacity and 0 makes it invisible.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int AlphaBlend(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, int p8, int p9, _BLENDFUNCTION p10);

    /// <summary>
    /// Creates a bitmap of p0×p1 pixels with p2 planes and p3 bits per pixel from data p4; null p4
    /// leaves the contents undefined. Freed with DeleteObject.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HBITMAP__* CreateBitmap(int p0, int p1, uint p2, uint p3, void* p4);

    /// <summary>
    /// ThisCall on a CDC instance with a uint, returning uint.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint gol(CDC* p0, uint p1);

    /// <summary>
    /// Copies a p3×p4 area from (p6, p7) in source DC p5 to (p1, p2) in p0 using raster operation
    /// p8. SRCCOPY (0x00CC0020) copies pixels unchanged.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int BitBlt(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, uint p8);

    /// <summary>
    /// ThisCall on a CDC instance with a CPoint and two ints, returning a CPoint pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CPoint* gom(CDC* p0, CPoint* p1, int p2, int p3);

    /// <summary>
    /// Pass the window or screen DC here. A freshly created memory DC holds a 1×1 monochrome
    /// bitmap, so passing one gives a monochrome result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HBITMAP__* CreateCompatibleBitmap(HDC__* p0, int p1, int p2);

    /// <summary>
    /// Selects p1 into DC p0 and returns the object it replaces. That old object must be selected
    /// back before the new one, or the DC, is deleted.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* SelectObject(HDC__* p0, void* p1);

    /// <summary>
    /// Returns a memory DC for off-screen drawing. A bitmap must be selected into it before
    /// anything drawn there is kept.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe HDC__* CreateCompatibleDC(HDC__* p0);

    /// <summary>
    /// ThisCall on a CDC instance with a raw DC handle, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gon(CDC* p0, HDC__* p1);

    /// <summary>
    /// ThisCall on a CDC instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void goo(CDC* p0);

    /// <summary>
    /// ThisCall on a CDC instance returning a CDC pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CDC* gop(CDC* p0);

    /// <summary>
    /// Map entries: goq, gos, gov, goz and gpa take a CMapStringToPtr with narrow keys, while gor,
    /// got, gou, gow, gox and goy take a CMapWordToPtr with ushort keys. goq and gor return
    /// value-slot addresses, and gos and got report values through void** outputs.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void** goq(CMapStringToPtr* p0, sbyte* p1);

    /// <summary>
    /// ThisCall on a CMapWordToPtr instance with a ushort key, returning the address of a value
    /// slot.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void** gor(CMapWordToPtr* p0, ushort p1);

    /// <summary>
    /// ThisCall on a CMapStringToPtr instance with a narrow key and an out value, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gos(CMapStringToPtr* p0, sbyte* p1, void** p2);

    /// <summary>
    /// ThisCall on a CMapWordToPtr instance with a ushort key and an out value, returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int got(CMapWordToPtr* p0, ushort p1, void** p2);

    /// <summary>
    /// ThisCall on a CMapWordToPtr instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gou(CMapWordToPtr* p0);

    /// <summary>
    /// ThisCall on a CMapStringToPtr instance with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gov(CMapStringToPtr* p0);

    /// <summary>
    /// ThisCall on a CMapWordToPtr instance with a position-pointer address and outputs for a
    /// ushort key and a value.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gow(CMapWordToPtr* p0, __POSITION** p1, ushort* p2, void** p3);

    /// <summary>
    /// ThisCall on a CMapWordToPtr instance with no result, separate from gou.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gox(CMapWordToPtr* p0);

    /// <summary>
    /// ThisCall on a CMapWordToPtr instance with an int, returning the map pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CMapWordToPtr* goy(CMapWordToPtr* p0, int p1);

    /// <summary>
    /// ThisCall on a CMapStringToPtr instance with no result, separate from gov.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void goz(CMapStringToPtr* p0);

    /// <summary>
    /// ThisCall on a CMapStringToPtr instance with an int, returning the map pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe CMapStringToPtr* gpa(CMapStringToPtr* p0, int p1);

    /// <summary>
    /// CArchive entries: gpb takes a uint, gpc, gpd and gpe take only the archive, and gpf takes a
    /// CFile, a uint, an int and a raw pointer and returns the archive.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gpb(CArchive* p0, uint p1);

    /// <summary>
    /// ThisCall on a CArchive instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gpc(CArchive* p0);

    /// <summary>
    /// ThisCall on a CArchive instance with no result, separate from gpc.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gpd(CArchive* p0);

    /// <summary>
    /// ThisCall on a CArchive instance with no result, separate from gpd.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gpe(CArchive* p0);

    /// <summary>
    /// ThisCall on a CArchive instance with a CFile, a uint, an int and a raw pointer, returning
    /// the archive pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CArchive* gpf(CArchive* p0, CFile* p1, uint p2, int p3, void* p4);

    /// <summary>
    /// gil form taking a UTF-16 string.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe al* gil(al* p0, char* p1);

    /// <summary>
    /// Nonzero for 0 to 9, a to f and A to F. It has the same EOF-or-unsigned-char argument rule as
    /// isdigit.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int isxdigit(int p0);

    /// <summary>
    /// gil form taking a UTF-16 string and an int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gil(al* p0, char* p1, int p2);

    /// <summary>
    /// Returns p0 bytes of uninitialized memory, or null on failure. Release it with free or resize
    /// it with realloc.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe void* malloc(uint p0);

    /// <summary>
    /// Reads a string length prefix from archive p0 and reports the character width through *p1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe uint AfxReadStringLength(CArchive* p0, int* p1);

    /// <summary>
    /// Writes string length p1 to archive p0; p2 records whether the characters are wide.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void AfxWriteStringLength(CArchive* p0, uint p1, int p2);

    /// <summary>
    /// ThisCall on an al instance with an int and narrow text, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gpg(al* p0, int p1, sbyte* p2);

    /// <summary>
    /// Reads up to p2 items of p1 bytes each and returns the number of whole items read. A short
    /// count means end of file or an error.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

    /// <summary>
    /// ThisCall on a CStringList instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gph(CStringList* p0);

    /// <summary>
    /// ThisCall on a CStringList instance with an int, returning the list pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CStringList* gpi(CStringList* p0, int p1);

    /// <summary>
    /// Copies string resource p1 from module p0 into p2, which holds p3 chars, and returns the
    /// length copied. Text that is too long is cut short and terminated; 0 means the resource was
    /// not found.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int LoadStringA(HINSTANCE__* p0, uint p1, sbyte* p2, int p3);

    /// <summary>
    /// Case-sensitive counterpart of _mbsicmp. Again only the sign of the result has meaning.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe int _mbscmp(byte* p0, byte* p1);

    /// <summary>
    /// ThisCall on an al instance returning an al*.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe al* gpj(al* p0);

    /// <summary>
    /// gmo form with one int; the overload above takes two.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gmo(al* p0, al* p1, int p2);

    /// <summary>
    /// gja form with narrow text and an int, returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gja(CWnd* p0, sbyte* p1, int p2);

    /// <summary>
    /// ThisCall on a CWnd instance with an int, returning int.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gpk(CWnd* p0, int p1);

    /// <summary>
    /// ThisCall on a CComboBox instance with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gpl(CComboBox* p0);

    /// <summary>
    /// Converts a 32-bit value; base 2 needs up to 33 bytes including the terminator. It follows
    /// the same sign rule as _i64toa.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* _ltoa(int p0, sbyte* p1, int p2);

    /// <summary>
    /// Suspends the thread for at least p0 milliseconds, and 0 gives up the rest of the time slice.
    /// While a thread that owns windows sleeps, its messages wait unhandled.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static void Sleep(uint p0);

    /// <summary>
    /// ThisCall on an al instance with two ints, returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gpm(al* p0, int p1, int p2);

    /// <summary>
    /// gof form with two single sbyte characters; char literals need casts to sbyte.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gof(al* p0, sbyte p1, sbyte p2);

    /// <summary>
    /// ThisCall on a std.codecvt_base instance returning a one-byte bool.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static unsafe bool gpn(std.codecvt_base* p0);

    /// <summary>
    /// ThisCall on a std.ios_base instance returning an untyped pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* gpo(std.ios_base* p0);

    /// <summary>
    /// ThisCall on a std.lz instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gpp(std.lz* p0);

    /// <summary>
    /// ThisCall on a std.ma instance with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void gpq(std.ma* p0);

    /// <summary>
    /// The bool parameter is also marshaled as one byte (U1) to match a C++ bool; without that, the
    /// callee would receive a four-byte value.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gpr(std.ma* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    /// <summary>
    /// ThisCall on a std.lw instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void gps(std.lw* p0);

    /// <summary>
    /// gpt and gpu share an identical eight-parameter signature on std.ly, so only the name chooses
    /// between them.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gpt(std.ly* p0, int* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    /// <summary>
    /// Same signature as gpt under a separate entry.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gpu(std.ly* p0, int* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    /// <summary>
    /// gpv, gpw, gpx, gpy, gpz, gqa, gqb and gqc all take only a std.lz instance and return a
    /// narrow pointer; they differ only by name.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gpv(std.lz* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gpw(std.lz* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gpx(std.lz* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* gpy(std.lz* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gpz(std.lz* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gqa(std.lz* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gqb(std.lz* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte* gqc(std.lz* p0);

    /// <summary>
    /// ThisCall on a std.ma instance returning a std.ma pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.ma* gqd(std.ma* p0);

    /// <summary>
    /// ThisCall on a std.lw instance with a std.lz, a one-byte bool and an int, returning a std.lw
    /// pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe std.lw* gqe(std.lw* p0, std.lz* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    /// <summary>
    /// ThisCall on a std.ly instance with five arguments, returning int; it is the shorter relative
    /// of gpt and gpu.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gqf(std.ly* p0, int* p1, sbyte* p2, sbyte* p3, sbyte** p4);

    /// <summary>
    /// ThisCall on a std.lz instance returning a std.lz pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.lz* gqg(std.lz* p0);

    /// <summary>
    /// ThisCall on a std.lz instance with a std.locale, returning a std.locale pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale* gqh(std.lz* p0, std.locale* p1);

    /// <summary>
    /// ThisCall on a std.lz instance with three narrow pointers, with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gqi(std.lz* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    /// <summary>
    /// The two gqj overloads on std.lz take either nothing or six out pointers: narrow-pointer
    /// addresses and int pointers.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gqj(std.lz* p0);

    /// <summary>
    /// gqj form with six output pointers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gqj(std.lz* p0, sbyte** p1, sbyte** p2, int* p3, sbyte** p4, sbyte** p5, int* p6);

    /// <summary>
    /// Same signature as gks: the address of a facet pointer and a std.locale, returning uint.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint gqk(std.locale.facet** p0, std.locale* p1);

    /// <summary>
    /// Cdecl entry with narrow text and two ints, returning a stream pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe _iobuf* gql(sbyte* p0, int p1, int p2);

    /// <summary>
    /// Writes buffered output to the file; fflush(null) flushes every output stream. Returns 0 or
    /// EOF.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fflush(_iobuf* p0);

    /// <summary>
    /// Must be called after opening the stream and before any other operation on it. A null p1 lets
    /// the runtime allocate a buffer of p3 bytes.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int setvbuf(_iobuf* p0, sbyte* p1, int p2, uint p3);

    /// <summary>
    /// The position is an opaque 64-bit value declared as long*. Only values obtained from fgetpos
    /// on the same stream are meaningful here.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fsetpos(_iobuf* p0, long* p1);

    /// <summary>
    /// Stores the current position into *p1 for a later fsetpos, and returns 0 on success.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fgetpos(_iobuf* p0, long* p1);

    /// <summary>
    /// Moves by the 64-bit offset p1 from origin p2: 0 the start, 1 the current position, 2 the
    /// end. Returns 0 on success and clears end-of-file.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe int _fseeki64(_iobuf* p0, long p1, int p2);

    /// <summary>
    /// Each _lock_file must be matched by one _unlock_file on the same thread. Between the two
    /// calls, other threads block on the stream.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _unlock_file(_iobuf* p0);

    /// <summary>
    /// Takes the stream lock; it pairs with _unlock_file above.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void _lock_file(_iobuf* p0);

    /// <summary>
    /// Pushes one character back onto the stream. Only one push-back is guaranteed, and pushing EOF
    /// fails.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int ungetc(int p0, _iobuf* p1);

    /// <summary>
    /// Writes p0 as one byte and returns it, or EOF on error.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fputc(int p0, _iobuf* p1);

    /// <summary>
    /// Returns the byte as a value from 0 to 255, or EOF (-1). Keep the result in an int until it
    /// has been tested, or byte 255 cannot be told apart from EOF.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static unsafe int fgetc(_iobuf* p0);

    /// <summary>
    /// gil form taking a UTF-16 string with a string manager.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gil(al* p0, char* p1, IAtlStringMgr* p2);

    /// <summary>
    /// Nonzero for letters in the current C locale. It follows the same argument rule as isdigit.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int isalpha(int p0);

    /// <summary>
    /// ThisCall on a std.ios_base instance returning a one-byte bool.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static unsafe bool gqm(std.ios_base* p0);

    /// <summary>
    /// ThisCall on a std.lz instance returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gqn(std.lz* p0);

    /// <summary>
    /// ThisCall on a std.lz instance returning int, separate from gqn.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gqo(std.lz* p0);

    /// <summary>
    /// ThisCall on a std.ma instance returning a std.lz pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.lz* gqp(std.ma* p0);

    /// <summary>
    /// ThisCall on a std.lz instance returning int, separate from gqn and gqo.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int gqq(std.lz* p0);

    /// <summary>
    /// Takes and returns a bool, both marshaled as one byte to match C++.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static unsafe bool gqr(std.lw* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// ThisCall on a std.ma instance with one sbyte, returning an sbyte.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe sbyte gqs(std.ma* p0, sbyte p1);

    /// <summary>
    /// ThisCall on an al instance with a UTF-16 string, returning an al*.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe al* gtc(al* p0, char* p1);

    /// <summary>
    /// Searches the first p2 bytes for p1, taken as an unsigned char, and returns its address or
    /// null. Unlike strchr, it does not stop at a zero byte.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* memchr(void* p0, int p1, uint p2);

    /// <summary>
    /// ThisCall on a CListCtrl instance with two ints, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gqt(CListCtrl* p0, int p1, int p2);

    /// <summary>
    /// ThisCall on a CListCtrl instance with two ints, a narrow buffer and its int length,
    /// returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gqu(CListCtrl* p0, int p1, int p2, sbyte* p3, int p4);

    /// <summary>
    /// ThisCall on a CListCtrl instance with one int, returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int gqv(CListCtrl* p0, int p1);

    /// <summary>
    /// Counts UTF-16 code units, not characters, so a surrogate pair counts as 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int lstrlenW(char* p0);

    /// <summary>
    /// Copies p1 into p0 with no size limit, so p0 must already be large enough; returns p0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe sbyte* lstrcpyA(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Reverse of MultiByteToWideChar. p6 and p7 supply and report the default character used for
    /// text that cannot be converted, and both must be null for code page 65001.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    /// <summary>
    /// ThisCall on an ak instance returning a narrow pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe sbyte* gqw(ak* p0);

    /// <summary>
    /// Queues the message and returns at once, nonzero on success. Any pointer passed in p2 or p3
    /// must stay valid until the receiver runs, so stack buffers cannot be used.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe int PostMessageA(HWND__* p0, uint p1, uint p2, int p3);

    /// <summary>
    /// ThisCall on a CPropertyPage instance with no result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void gqx(CPropertyPage* p0);

    /// <summary>
    /// ThisCall on a CPropertyPage instance with three uints, returning a CPropertyPage pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe CPropertyPage* gqy(CPropertyPage* p0, uint p1, uint p2, uint p3);

    /// <summary>
    /// Parameterless StdCall returning a CRuntimeClass pointer, like glk and gob.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CRuntimeClass* gqz();

    /// <summary>
    /// ThisCall on a CPropertySheet instance with one int, returning int.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int gra(CPropertySheet* p0, int p1);

    /// <summary>
    /// ThisCall on a CPropertySheet instance returning int.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe int grb(CPropertySheet* p0);

    /// <summary>
    /// ThisCall on a CPropertySheet instance taking a CPropertyPage, with no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    internal extern static unsafe void grc(CPropertySheet* p0, CPropertyPage* p1);

    /// <summary>
    /// ThisCall on a CPropertySheet instance with no result.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe void grd(CPropertySheet* p0);

    /// <summary>
    /// ThisCall on a CPropertySheet instance with a narrow caption, a parent CWnd and a uint,
    /// returning the sheet pointer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CPropertySheet* gre(CPropertySheet* p0, sbyte* p1, CWnd* p2, uint p3);

    /// <summary>
    /// Parameterless StdCall returning a CRuntimeClass pointer, the last of the four such entries.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe CRuntimeClass* grf();

    /// <summary>
    /// Takes the standard DllMain arguments: module handle p0, reason p1 (0 process detach, 1
    /// process attach, 2 thread attach, 3 thread detach) and reserved p2. It returns nonzero to
    /// accept. Declared without DllImport.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

    /// <summary>
    /// Nonzero when the current module is a DLL rather than an executable.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static int AfxIsModuleDll();

    /// <summary>
    /// Returns the module instance handle with no arguments.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal extern static unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    /// <summary>
    /// Same DllMain argument list and reason codes as InternalDllMain, also declared without
    /// DllImport.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern static unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

    /// <summary>
    /// Parameterless and returns an untyped pointer; declared without DllImport, like
    /// InternalDllMain.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern static unsafe void* _getFiberPtrId();

    /// <summary>
    /// Reports runtime error code p0 and ends the process, so control never returns.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static void _amsg_exit(int p0);

    /// <summary>
    /// Sets the process's buffer-overrun check value. It has to run before any function guarded by
    /// that value starts; a guarded function already running would otherwise check against a
    /// different value on return.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern static void __security_init_cookie();

    /// <summary>
    /// Runs the registered exit-time handlers and flushes streams but leaves the process running,
    /// unlike exit.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();

    /// <summary>
    /// Takes exception pointers and returns an int in the structured exception filter convention.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Ends the program through the C++ terminate handler and never returns.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void terminate();
}
