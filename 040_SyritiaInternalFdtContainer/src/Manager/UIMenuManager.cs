/*
 * Builds and caches the standard function menu entries for the selected device proxy: one entry
 * each for connect, disconnect, docking, upload, download and two topology scans, each with an
 * enabled flag. Selection and online-state notifications drop the cache key and rebuild;
 * GetFdtStdFunctionMenu either returns the cache when it still matches the proxy and its DtmState,
 * or rebuilds it first. Once created, the same dictionary instance is cleared and refilled on
 * every rebuild, so a caller holding it sees later changes. Nodes that are not IDtmProxy, and
 * virtual nodes, never get a menu.
 */
using System.Resources;

using System;
using Syritia.Fdt.Container;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Windows.Forms;

namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// <see cref="UIMenuManager">FDT標準機能のメニュー情報を管理するクラス</see>
    /// </summary>
    public class UIMenuManager : IUiMenuManager
    {

        /// <summary>
        /// Created lazily with capacity 5 and never reassigned afterwards; it is cleared and
        /// refilled in place, and it is the object returned to callers.
        /// </summary>
        private IDictionary<UIMenuItemID, IUIMenuItem> cachedStdFunctionMenu;
        /// <summary>
        /// Together with cachedDtmState this forms the cache key; it is set only after a rebuild,
        /// so setting it to null forces the next rebuild to run.
        /// </summary>
        private IDtmProxy cachedProxy;
        /// <summary>
        /// DtmState of cachedProxy when the dictionary was filled; a later state change makes
        /// IsCached false.
        /// </summary>
        private DtmState cachedDtmState;

        private Queue qQueue;
        private AutoResetEvent arevNewData;
        private ManualResetEvent mrevExit;

        /// <summary>
        /// Static, so every UIMenuManager instance writes through this one source.
        /// </summary>
        private static readonly TraceSource traceSource = new System.Diagnostics.TraceSource("Syritia.Fdt.Container", SourceLevels.Error);

        /// <summary>
        /// Non-null only while a rebuild is running; a rebuild request arriving meanwhile returns
        /// at once and leaves the dictionary as it is.
        /// </summary>
        private object syncObject;

        private SyritiaFdtContainer syritiaFdtContainer;

        private readonly ResourceManager resourceManager;


        /// <summary>
        /// Win32 user32 declarations for waiting on handles and pumping window messages, with the
        /// constants they take.
        /// </summary>
        internal class NativeMethods
        {
            public const int WAIT_OBJECT_0 = 0;
            public const int WAIT_FAILED = -1;
            /// <summary>
            /// -1 as an int has the same bits as the Win32 infinite timeout value.
            /// </summary>
            public const int INFINITE = -1;
            public const int WM_USER = 0x400;
            public const int QS_ALLEVENTS = 0xBF;
            /// <summary>
            /// With this flag PeekMessage looks at a message but leaves it in the queue.
            /// </summary>
            public const int PM_NOREMOVE = 0x0000;

            [DllImport("user32.dll",
                       ExactSpelling = true,
                       CharSet = CharSet.Auto)]
            public static extern int MsgWaitForMultipleObjects(
             [In] int nCount,
             [In]
[MarshalAs(UnmanagedType.LPArray,
                   SizeParamIndex = 0)] IntPtr[] pHandles,
             [In] bool fWaitAll,
             [In] int dwMilliseconds,
             [In] int dwWakeMask);

            [DllImport("user32.dll",
                       ExactSpelling = true,
                       CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern int MsgWaitForMultipleObjectsEx(
             [In] int nCount,
             [In]
[MarshalAs(UnmanagedType.LPArray,
                   SizeParamIndex = 0)] IntPtr[] pHandles,
             [In] int dwMilliseconds,
             [In] int dwWakeMask,
             [In] int dwFlags);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern int DispatchMessage(
             [In] ref MSG lpMsg);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool PeekMessage([In][Out] ref MSG lpMsg,
             [In] IntPtr hWnd, [In] int wMsgFilterMin, [In] int wMsgFilterMax,
             [In] int wRemoveMsg);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool GetMessage([In][Out] ref MSG lpMsg,
             [In] IntPtr hWnd, [In] int wMsgFilterMin, [In] int wMsgFilterMax);

            /// <summary>
            /// Field order follows the Win32 MSG structure, with its POINT member split into pt_x
            /// and pt_y so the sequential layout still matches.
            /// </summary>
            public struct MSG
            {
                public IntPtr hwnd;
                public int message;
                public IntPtr wParam;
                public IntPtr lParam;
                public int time;
                public int pt_x;
                public int pt_y;
            }

        }//NativeMethods

        /// <summary>
        /// <see cref="WorkItem">内部結果比較処理用クラス</see>
        /// </summary>
        private class WorkItem
        {
            /// <summary>
            /// <see cref="IDtmProxy">DTMプロキシ</see>
            /// </summary>
            public IDtmProxy currentProxy;

            /// <summary>
            /// <see cref="IMessage">レスポンスメッセージ</see>
            /// </summary>
            public IMessage response;


            /// <summary>
            /// <see cref="WorkItem">内部処理用クラス</see>
            /// </summary>
            /// <param name="response">レスポンスメッセージ</param>
            /// <param name="currentProxy">DTMプロキシ</param>
            public WorkItem(IMessage response, IDtmProxy currentProxy)
            {
                this.currentProxy = currentProxy;
                this.response = response;
            }
        }//WorkItem


        #region コンストラクタ/デストラクタ


        /// <summary>
        /// デストラクタ
        /// </summary>
        ~UIMenuManager()
        {
        }//~UIMenuManager()

        #endregion


        /// <summary>
        /// <see cref="UIMenuManager">メンバ変数を初期化するコンストラクタ</see>
        /// </summary>
        /// <param name="syritiaFdtContainer">FDTコンテナインスタンス</param>
        /// <param name="resourceManager">リソースマネージャ</param>
        public UIMenuManager(SyritiaFdtContainer syritiaFdtContainer, ResourceManager resourceManager)
        {
            this.syritiaFdtContainer = syritiaFdtContainer;
            this.resourceManager = resourceManager;

            cachedStdFunctionMenu = null;
            cachedProxy = null;
            // Queue.Synchronized wraps the queue so that each single call on it is thread-safe.
            qQueue = Queue.Synchronized(new Queue());
            // An AutoResetEvent goes back to unsignaled after releasing one waiter.
            arevNewData = new AutoResetEvent(false);
            // A ManualResetEvent stays signaled until it is reset, so every waiter sees it.
            mrevExit = new ManualResetEvent(false);

        }//UIMenuManager


        /// <summary>
        /// <see cref="IDictionary&lt;UIMenuItemID, IUIMenuItem&gt;">FDT標準機能のメニュー情報取得処理</see>
        /// </summary>
        /// <param name="currentProxy">FDT標準機能メニューに表示するデバイス又はノード</param>
        /// <param name="OnlyChaced">[IsCached]==trueの場合、値を返し、[IsCached]==falseの場合にはnullを返します。</param>
        /// <seealso cref="UIMenuManager"/>
        public IDictionary<UIMenuItemID, IUIMenuItem> GetFdtStdFunctionMenu(IProjectNode currentProxy, bool OnlyChaced)
        {
            // The as-cast gives null for nodes that are not IDtmProxy; IsCached treats null as not
            // cached.
            IDtmProxy dtmProxy = currentProxy as IDtmProxy;

            /// 
            /// キャッシュした情報を返す場合、canxxxのプロパティーを取得せず返す。
            /// 
            if (OnlyChaced)
            {
                if (cachedStdFunctionMenu != null)
                {
                    // Example: the menu was built for proxy A while its DtmState was S1; if A is
                    // now in S2, null is returned rather than stale entries.
                    if (IsCached(dtmProxy))
                    {
                        return cachedStdFunctionMenu;
                    }
                    else
                        return null;
                }
                else
                    return null;

            }//OnlyChachedがfalseでGetFdtStandardFunctionMenu()から呼ばれる場合。
            ///
            /// static Viewに、物理仮想デバイスの場合。
            /// 
            else
            {
                // The dictionary is returned even when InternalGetFdtStdFunctionMenu returns early
                // because the cache is valid or a rebuild is already running.
                if (dtmProxy != null && (dtmProxy is IVirtualNode) == false)
                {
                    InternalGetFdtStdFunctionMenu(dtmProxy);
                    return cachedStdFunctionMenu;
                }
                else
                    return null;

            }
        }// GetFdtStandardFunctionMenu() end



        #region プロジェクトツリーへの伝達

        /// <summary>
        /// <see cref="UIMenuManager">デバイス状態変更通知処理</see>
        /// </summary>
        /// <param name="dtmProxy">デバイス状態変更されたDtmProxy</param>
        /// <param name="onlineState">オンライン状態</param>
        public void OnOnlineStateChanged(IDtmProxy dtmProxy, bool onlineState)
        {
            // Only a change on the proxy whose menu is cached matters; other proxies are ignored.
            if (cachedProxy != null && dtmProxy == cachedProxy)
            {
                // Without this, IsCached could still be true and the rebuild would be skipped.
                cachedProxy = null; //改めて再取得する為
                InternalGetFdtStdFunctionMenu(dtmProxy);
            }

        }//OnOnlineStateChanged()


        /// <summary>
        /// <see cref="UIMenuManager"> FDT標準機能キャッシュデータ作成要求受信処理 </see>
        /// </summary>
        /// <param name="currentProxy">選択されたノード又は、物理デバイス</param>
        public void OnSelectionChanged(IProjectNode currentProxy)
        {
            IDtmProxy dtmProxy = currentProxy as IDtmProxy;
            if (dtmProxy != null)
                if ((dtmProxy is IVirtualNode) == false)
                {
                    // Setting the key to null makes the following call rebuild even when the same
                    // proxy is selected again.
                    cachedProxy = null; //選択項目が変わるので、キャッシュ情報を無効化する。
                    InternalGetFdtStdFunctionMenu(dtmProxy);
                }
        }//OnSelectionChanged()

        #endregion


        /// <summary>
        /// <see cref="UIMenuManager">FDT標準機能リスト取得</see>
        /// </summary>
        /// <param name="currentProxy">対象プロキシ</param>
        private void InternalGetFdtStdFunctionMenu(IDtmProxy currentProxy)
        {
            //環境が変わらなければ、Dtmproxy情報を再取得しない。
            if (IsCached(currentProxy))
                return;

            //キャッシュされていないので、配列を初期化
            if (cachedStdFunctionMenu == null)
                cachedStdFunctionMenu = new Dictionary<UIMenuItemID, IUIMenuItem>(5);


            // Re-entry guard: a second request during a rebuild would otherwise clear the
            // dictionary the first one is filling.
            if (syncObject != null)
                return;

            syncObject = new object();

            //成功すると、リモートに投げて非同期で戻ってくるので、まずは、成功という風に扱っておいて、
            //戻ってこない場合は、もちろんfalseを返す。
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.UIMenuManager.StartGetFdtStdFunction", TraceEventType.Verbose);

            // Needed because Dictionary.Add throws on an existing key; after clearing, each
            // rebuild adds every ID exactly once.
            cachedStdFunctionMenu.Clear();

            try
            {
                // Only on a true result is the cache key stored; if an exception propagates, the
                // key is left unchanged and the finally block still frees the guard.
                if (AsyncInternalGetFdtStdFunctionMenu(currentProxy))
                {
                    cachedProxy = currentProxy;
                    // The state is read after the entries are built, so IsCached compares later
                    // calls against this value.
                    cachedDtmState = currentProxy.DtmState;
                }
            }
            finally
            {
                // Reset so the next refresh is not blocked, also when
                // AsyncInternalGetFdtStdFunctionMenu throws.
                syncObject = null;
            }
        }//InternalGetFdtStdFunctionMenu()


        /// <summary>
        /// <see cref="UIMenuManager">選択されたデバイスからDTMプロキシの状態を取得する</see>
        /// </summary>
        /// <param name="currentProxy">現在選択されているデバイス</param>
        /// <returns>true:正常終了</returns>
        private bool IsCached(IDtmProxy currentProxy)
        {
            // Proxy must be the same reference and its DtmState equal to the stored one; for
            // example, A with DtmState S1 cached and A queried in S1 gives true, A in S2 or any
            // other proxy gives false.
            return (currentProxy != null && cachedProxy == currentProxy && (cachedDtmState == currentProxy.DtmState));            //依頼が来た物理デバイスがオフラインでオフラインの状態のキャッシュがあれば、再度問い合わせない。
        }//IsCached()


        private bool AsyncInternalGetFdtStdFunctionMenu(IDtmProxy currentProxy)
        {

            // The Can... queries below run on Functions, so it is created first when missing.
            if (currentProxy.Functions == null)
            {   //IProjectNodeが保持しているFunctions(IFunctionsオブジェクト)がnullのため、InitializeFunction()を呼び出し初期化する.
                currentProxy.InitializeFunction();
            }

            // One variable is shared by every Can... call; the texts they write are not used here.
            string message = string.Empty;

            AsyncAddMenuItem(UIMenuItemID.Connect, currentProxy.CanConnect(ref message));

            AsyncAddMenuItem(UIMenuItemID.DisConnrct, currentProxy.CanDisconnect(ref message));

            // Docking is always enabled, whatever the proxy reports.
            AsyncAddMenuItem(UIMenuItemID.DeviceDocking, true);

            AsyncAddMenuItem(UIMenuItemID.Upload, currentProxy.CanUpload(ref message));

            AsyncAddMenuItem(UIMenuItemID.Downlaod, currentProxy.CanDownload(ref message));

            AsyncAddMenuItem(UIMenuItemID.ScanTopology, currentProxy.CanScanTopology(ref message));

            AsyncAddMenuItem(UIMenuItemID.ScanTopology2, currentProxy.CanScanTopology2(ref message));

            // Returns true whenever no exception occurred.
            return true;
        }



        private void AsyncAddMenuItem(UIMenuItemID id, bool enabled)
        {
            // Each entry is built without an ApplicationID; a repeated id would make Add throw
            // ArgumentException.
            cachedStdFunctionMenu.Add(id, new UIMenuItem(id, enabled));
        }

    }//class UIMenuManager 

}//namespace Syritia.Internal.Fdt.Container.Manager
