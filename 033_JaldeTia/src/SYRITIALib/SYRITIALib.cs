/*
 * Declares managed views of the host's COM add-in contract: four int-based enums and two imported
 * interfaces that the add-in class implements. ISyritiaAddIn uses the default dual interface type,
 * so late-bound callers find its members by DispId and early-bound callers by declaration order.
 * ISyritiaUpDownloadObserver is IUnknown-based, so its one method is bound only by its vtable
 * position.
 */
using System;
using System.Runtime.InteropServices;

namespace SYRITIALib
{
    /// COM Enum SyritiaConnectMode
    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
    public enum SyritiaConnectMode : int
    {
        syritiaCmAfterStartup = 0,
        syritiaCmStartup = 1,
        syritiaCmExternal = 2,
        syritiaCmCommandLine = 3
    }

    /// COM Enum SyritiaDisconnectMode
    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
    public enum SyritiaDisconnectMode : int
    {
        syritiaDmHostShutdown = 0,
        syritiaDmUserClosed = 1
    }

    /// COM Enum SyritiaLoadDirection
    public enum SyritiaLoadDirection : int
    {
        /// <summary>
        /// These values start at 1, unlike the connect and disconnect modes, and are marshalled as
        /// plain ints. The numbers must therefore match the host's numbers exactly.
        /// </summary>
        syritiaLdDown = 1,
        syritiaLdUp = 2
    }

    /// COM Enum SyritiaUpDownloadType
    public enum SyritiaUpDownloadType : int
    {
        syritiaUdtProject = 1,
        syritiaUdtBootProject = 2,
        syritiaUdtChanges = 3,
        syritiaUdtFile = 4
    }

    /// COM Interface ISyritiaAddIn
    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    [ComImport]
    public interface ISyritiaAddIn
    {
        /// <summary>
        /// Late-bound calls from the host find each member by these DispIds, so the numbers must
        /// stay fixed.
        /// </summary>
        [DispId(1)]
        void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object Application, [In] SyritiaConnectMode ConnectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array Custom);

        [DispId(2)]
        void OnDisconnection([In] SyritiaDisconnectMode RemoveMode, [In] ref Array Custom);

        [DispId(3)]
        void OnAddInsUpdate([In] ref Array Custom);

        [DispId(4)]
        void OnStartupComplete([In] ref Array Custom);

        [DispId(5)]
        void OnBeginShutdown([In] ref Array Custom);
    }

    /// COM Interface ISyritiaUpDownloadObserver
    [Guid("03000000-0108-2706-1099-0080C7AC3298")]
    [ComImport]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISyritiaUpDownloadObserver
    {
        /// <summary>
        /// Cancel is [In, Out] by reference, so a value the implementer writes is marshalled back
        /// to the caller.
        /// </summary>
        void BeforeLoad([In] SyritiaLoadDirection Direction, [In] SyritiaUpDownloadType DownloadType, [In, MarshalAs(UnmanagedType.IDispatch)] object NewObject, [In, Out] ref bool Cancel);
    }
}
