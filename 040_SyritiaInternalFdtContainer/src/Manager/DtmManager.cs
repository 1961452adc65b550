using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.Manager
{
    public class DtmManager
    {
        /// <summary>
        /// Number of remaining instances at which the limit-reaching warning starts. Example: with
        /// a maximum of 10, warnings begin at 7 instances.
        /// </summary>
        private const int RemaingDtmInstanceAlertStarts = 3;


        /// <summary>
        /// Enables or disables the window; where there are no Win32 windows (Mono on Linux) there
        /// is nothing to block.
        /// </summary>
        public static bool EnableWindow(IntPtr HWnd, bool Enabled)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && EnableWindowNative(HWnd, Enabled);
        }

        public static IntPtr GetForegroundWindow()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? GetForegroundWindowNative() : IntPtr.Zero;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "EnableWindow")]
        private static extern bool EnableWindowNative(IntPtr HWnd, bool Enabled);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindowNative();

        #region Fields (9) 

        private readonly System.Resources.ResourceManager resourceManager;

        private readonly SyritiaFdtContainer syritiaFdtContainer;
        /// <summary>
        /// Holds the node of the last Cut or Copy until a cut is pasted or ClearClipboard runs.
        /// </summary>
        private IDtmProxy internalClipboardNode;
        /// <summary>
        /// Decides whether Paste moves the clipboard node or clones it. It keeps its value after
        /// the clipboard is cleared.
        /// </summary>
        private OperationType operationType;
        /// <summary>
        /// Set once in the constructor. Every limit check and warning compares against this value.
        /// </summary>
        private readonly int maxCountDtmInstance;
        private DtmNameDisplayPattern dtmNameDisplayPattern;
        private bool displayBusAddress;
        /// <summary>
        /// Kept in step by Remove, cut-paste and the internal increase and decrease methods.
        /// SetDtmInstanceCounterToZero resets it.
        /// </summary>
        private int currentCountDtmInstance;
        /// <summary>
        /// Only Error-level messages pass this source unless its level is reconfigured.
        /// </summary>
        private static readonly System.Diagnostics.TraceSource traceSource = new System.Diagnostics.TraceSource("Syritia.Fdt.Container.Manager.DtmManager", System.Diagnostics.SourceLevels.Error);

        #endregion Fields 

        #region Events (4) 

        public event EventHandler<TopologyChangedEventArgs> TopologyChanged;

        public event EventHandler<ProjectNodeNameChangedEventsArgs> ProjectNodeNameChanged;

        public event EventHandler<DtmInstanceLimitReachedEventArgs> DtmInstanceLimitReached;

        public event EventHandler<DtmInstanceLimitReachingEventArgs> DtmInstanceLimitReaching;

        #endregion Events 

        #region Constructors (1) 

        public DtmManager(SyritiaFdtContainer syritiaFdtContainer, int maxCountDtmInstance)
        {
            this.syritiaFdtContainer = syritiaFdtContainer;
            this.maxCountDtmInstance = maxCountDtmInstance;
            // The resource manager is taken from the container once. A null container fails here.
            resourceManager = this.syritiaFdtContainer.ResourceManager;
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// This property is true, if the maxium DTM instance limit reached.
        /// The default value is false.
        /// </summary>
        public bool LimitReached
        {
            get
            {
                bool returnValue = false;

                // True as soon as the count equals the maximum, so with a maximum of 10, ten
                // instances already count as reached.
                if (currentCountDtmInstance >= maxCountDtmInstance)
                {
                    returnValue = true;
                }

                return returnValue;
            }
        }
        internal IDtmProxy InternalClipboardNode
        {
            get { return internalClipboardNode; }
            set { internalClipboardNode = value; }
        }

        #endregion Properties 

        #region Methods (21) 

        // Public Methods (19) 

        /// <summary>
        /// This method returns a IList{IFdtChannelProxy} of IFdtChannelProxy objects usable in a add operation (Add, Cut, Copy and Paste). This IList{IFdtChannelProxy} contains all IFdtChannelProxy which can accept the child and are consistent with the underlying communication protocol, as specified in the asset management.
        /// </summary>
        /// <param name="parent">The proxy for the DeviceTypeManager executable which manages the IDtmProxy object to add.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <returns>A IList{IFdtChannelProxy} of IFdtChannelProxy objects which can accept the child and are consistent with the underlying communication protocol.</returns>                               
        public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForOperation(IDtmProxy parent, IDtmProxy child)
        {
            if (parent == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Parent", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("parent");
            }
            if (child == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Child", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("child");
            }

            return parent.GetListOfFdtChannelProxyUsableForAddOperation(child);

        }

        /// <summary>
        /// This method returns a IList{IFdtChannelProxy} of IFdtChannelProxy objects usable in a add clipboard node operation (Paste). 
        /// This IList{IFdtChannelProxy} contains all IFdtChannelProxy which can accept the child and are consistent with the underlying communication protocol, as specified in the asset management.
        /// </summary>
        /// <param name="parent">The proxy for the DeviceTypeManager executable which manages the IDtmProxy object to add.</param>
        /// <returns>A IList{IFdtChannelProxy} of IFdtChannelProxy objects which can accept the child and are consistent with the underlying communication protocol.</returns>                               
        public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForClipboardNodeOperation(IDtmProxy parent)
        {
            if (parent == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Parent", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("parent");
            }
            // The clipboard must hold a node, otherwise this throws.
            if (internalClipboardNode == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.InternalClipboardNode", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("internalClipboardNode");
            }

            return parent.GetListOfFdtChannelProxyUsableForAddOperation(internalClipboardNode);
        }

        /// <summary>
        /// This method returns a IList{IDtmProxy} of all IDtmProxy objects in the FDT topology container requiring an idTag in case of an add operation and which have no more than one child as Project or IFdtChannelProxy. 
        /// </summary>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <returns>A IList{IDtmProxy} of all IDtmProxy objects in the FDT topology container requiring an idTag in case of an add operation and which have no more than one child as Project or IFdtChannelProxy.</returns>
        public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForOperation(IDtmProxy child)
        {
            if (child == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Child", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("child");
            }

            return child.GetListOfDtmProxyRequiringIdTagForAddOperation();
        }

        /// <summary>
        /// This method returns a IList{IDtmProxy} of all IDtmProxy objects in the FDT topology container requiring an idTag in case of an add clipboard node operation (Paste) and which have no more than one child as Project or IFdtChannelProxy. 
        /// </summary>
        /// <returns>A IList{IDtmProxy} of all IDtmProxy objects in the FDT topology container requiring an idTag in case of an add clipboard node operation (Paste) and which have no more than one child as Project or IFdtChannelProxy.</returns>
        public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForClpboardNodeOperation()
        {
            // Throws when nothing was cut or copied.
            if (internalClipboardNode == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.InternalClipboardNode", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("internalClipboardNode");
            }

            return internalClipboardNode.GetListOfDtmProxyRequiringIdTagForAddOperation();
        }

        /// <summary>
        /// This method adds the passed IDtmProxy object as child to the passed Project.
        /// </summary>
        /// <param name="parent">The Project to add the IDtmProxy object to add to.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy could be added and the TopologyChanged event got fired, false if the IDtmProxy could not be added. The TopologyChanged event is not fired.</returns>
        public bool AddChild(IProject parent, IDtmProxy child, int position, IList<object> idTags)
        {
            bool success = false;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "DtmManager.AddChild", System.Diagnostics.TraceEventType.Verbose);
            if (parent != null && child != null)
            {
                // The foreground window is disabled while Add and UpdateParameters run, so user
                // input cannot reach it during the change. It is enabled again afterwards.
                IntPtr forGWindow = GetForegroundWindow();
                EnableWindow(forGWindow, false);

                // The last argument is true here, whereas ExecuteMove passes false for the same
                // Add call.
                parent.Add(child, position, idTags, true);
                child.UpdateParameters();
                EnableWindow(forGWindow, true);
                success = true;
                // The event is raised with the Project cast to IProjectNode.
                OnTopologyChanged(new TopologyChangedEventArgs(parent));
            }
            return success;
        }
        /// <summary>
        /// Adds the child at the end of the channel, with no id tags (as the topology scan does).
        /// </summary>
        public bool AddChild(IFdtChannelProxy parent, IDtmProxy child)
        {
            return AddChild(parent, child, -1, new List<object>(0));
        }


        /// <summary>
        /// This method adds the passed IDtmProxy object as child to the passed IFdtChannelProxy.
        /// </summary>
        /// <param name="parent">The IFdtChannelProxy to add the IDtmProxy object to add to.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy could be added and the TopologyChanged event got fired, false if the IDtmProxy could not be added. The TopologyChanged event is not fired.</returns>
        public bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position, IList<object> idTags)
        {
            bool success = false;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "DtmManager.AddChild", System.Diagnostics.TraceEventType.Verbose);
            if (parent != null && child != null)
            {
                // Same input blocking as the Project overload, applied while the channel adds the
                // child.
                IntPtr forGWindow = GetForegroundWindow();
                EnableWindow(forGWindow, false);

                parent.Add(child, position, idTags, true);
                child.UpdateParameters();
                EnableWindow(forGWindow, true);
                success = true;
                OnTopologyChanged(new TopologyChangedEventArgs(parent));
            }
            return success;
        }

        /// <summary>
        /// This method removes the passed IDtmProxy object from the FDT topology container.
        /// </summary>
        /// <param name="child">The IDtmProxy object to remove.</param>
        /// <returns>true, if the IDtmProxy could be removed and the TopologyChanged event got fired, false if the IDtmProxy could not be removed. The TopologyChanged event is not fired.</returns>
        public bool RemoveChild(IDtmProxy child)
        {
            // Starts as true, so a non-DtmProxy or a parentless node returns true without removing
            // anything or raising an event.
            bool success = true;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.RemoveFdtObject.Starting", System.Diagnostics.TraceEventType.Verbose);
            DtmProxy dtmProxy = child as DtmProxy;
            if (dtmProxy != null)
            {
                // The subtree's DTMs are counted before removal, because the tree cannot be walked
                // afterwards to know how many instances to release.
                int nodeCountInTree = TreeMethods.GetNodeCountInTree(child, Syritia.Fdt.Container.NodeType.Dtm, resourceManager);
                // The DTM parent is preferred. The plain parent is used only when there is no
                // parent DTM.
                ProjectNode parent = dtmProxy.ParentDtm as DtmProxy;
                if (parent == null)
                {
                    parent = dtmProxy.Parent as ProjectNode;
                }

                if (parent != null)
                {
                    FdtMethodWrapper.InitializePathToDtm(dtmProxy);
                    success = parent.Remove(dtmProxy,
                                     true,
                                     true);

                    // The counter drops by the whole subtree size only when Remove succeeded.
                    // Example: a DTM with four DTMs below it lowers the count by 5.
                    if (success)
                    {
                        currentCountDtmInstance -= nodeCountInTree;
                    }

                    // The event is raised whenever a parent was found, even if Remove failed.
                    OnTopologyChanged(new TopologyChangedEventArgs(parent));
                }
            }
            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "DtmManager.CurrentDtmInstanceCount", currentCountDtmInstance.ToString(), System.Diagnostics.TraceEventType.Information);
            return success;
        }

        /// <summary>
        /// This method moves the passed IDtmProxy object from the FDT topology container to the passed Project.
        /// </summary>
        /// <param name="newParent">The Project to add the IDtmProxy object to add to.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy could be moved and the TopologyChanged event got fired, false if the IDtmProxy could not be moved. The TopologyChanged event is not fired.</returns>
        public bool MoveChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            return ExecuteMove(newParent,
                                child,
                                idTags,
                                position,
                                false,
                                false);
        }

        /// <summary>
        /// This method moves the passed IDtmProxy object from the FDT topology container to the passed IFdtChannelProxy.
        /// </summary>
        /// <param name="newParent">The IFdtChannelProxy to add the IDtmProxy object to add to.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy could be moved and the TopologyChanged event got fired, false if the IDtmProxy could not be moved. The TopologyChanged event is not fired.</returns>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            return ExecuteMove(newParent,
                                child,
                                idTags,
                                position,
                                false,
                                false);
        }

        /// <summary>
        /// This method copies the passed IDtmProxy object from the FDT topology container to the passed Project.
        /// </summary>
        /// <param name="newParent">The Project to add the IDtmProxy object to add to.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy could be copied and the TopologyChanged event got fired, false if the IDtmProxy could not be copied. The TopologyChanged event is not fired.</returns>
        public bool CopyChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            return ExecuteMove(newParent,
                                 child,
                                 idTags,
                                 position,
                                 true,
                                 false);
        }

        /// <summary>
        /// This method copies the passed IDtmProxy object from the FDT topology container to the passed IFdtChannelProxy.
        /// </summary>
        /// <param name="newParent">The IFdtChannelProxy to add the IDtmProxy object to add to.</param>
        /// <param name="child">The IDtmProxy object to add.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy could be copied and the TopologyChanged event got fired, false if the IDtmProxy could not be copied. The TopologyChanged event is not fired.</returns>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            return ExecuteMove(newParent,
                                 child,
                                 idTags,
                                 position,
                                 true,
                                 false);

        }

        /// <summary>
        /// This method cuts the passed IDtmProxy object from the FDT topology container into a intern clipboard.
        /// </summary>
        /// <param name="nodeToCut">The IDtmProxy object to cut.</param>
        /// <returns>true, if the IDtmProxy is cutted and the TopologyChanged event got fired. If the IDtmProxy can not be cutted the TopologyChanged event is not fired.</returns>
        public bool Cut(IDtmProxy nodeToCut)
        {
            bool success = false;
            bool result = false;
            string errorMsg = string.Empty;
           

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.Cut", System.Diagnostics.TraceEventType.Verbose);
            DtmProxy dtmProxy = nodeToCut as DtmProxy;
            if (dtmProxy != null
                && dtmProxy.CanCut(ref errorMsg))
            {
                // A root-level node is cut only when its parent is a Project. Here success records
                // "parent is Project" for the removal step, while result records whether the cut
                // may go on.
                if (dtmProxy.ParentDtm == null)
                {
                    if (dtmProxy.Parent is Project)
                    {
                        success = true;
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
                if (result)
                {
                    // DTMs are collected depth-first in pre-order before anything is removed, so
                    // the whole subtree can be saved and unregistered afterwards.
                    IList<IProjectNode> tree = TreeMethods.TraversingTree(dtmProxy,
                                                                      Syritia.Fdt.Container.SearchType.DepthSearch,
                                                                      Syritia.Fdt.Container.NodeOrder.PreOrder,
                                                                      Syritia.Fdt.Container.NodeType.Dtm,
                                                                      resourceManager);
                    FdtMethodWrapper.InitializePathToDtm(dtmProxy);
                    foreach (DtmProxy item in tree)
                    {
                        // Each DTM is saved before its UI controls are closed. The loop stops at
                        // the first DTM whose controls cannot be removed, and in that case nothing
                        // is detached from the tree.
                        FdtMethodWrapper.PersistXXXSave(item,
                                                        true,
                                                        true);
                        result = syritiaFdtContainer.UIControlManager.RemoveAllUIControlsOfDtm(item);
                        if (!result)
                        {
                            break;
                        }
                    }
                    IDtmProxy oldParent = null;
                    if (result)
                    {
                        if (success)
                        {
                            oldParent =  dtmProxy.Parent as IDtmProxy;
                            result = ((Project)dtmProxy.Parent).Remove(nodeToCut, false,true, true);
                        }
                        else
                        {
                            oldParent = dtmProxy.ParentDtm;
                            result = ((DtmProxy)dtmProxy.ParentDtm).Remove(nodeToCut, false,true, true);
                        }
                        if (result)
                        {
                            // The clipboard and cut mode are set only after the node left its
                            // parent. Each DTM of the subtree is unregistered after the removal.
                            internalClipboardNode = dtmProxy;
                            foreach (DtmProxy item in tree)
                            {
                                item.UnregisterDtmInDtmManager();
                            }
                            operationType = OperationType.CutOperation;
                        }

                        // The event is raised once the save loop has succeeded, even when the
                        // final Remove returned false.
                        OnTopologyChanged(new TopologyChangedEventArgs(oldParent));
                    }
                }
            }         
            return result;
        }

        /// <summary>
        /// This method copies the passed IDtmProxy object from the FDT topology container into a intern clipboard.
        /// </summary>
        /// <param name="nodeToCopy">The IDtmProxy object to copy.</param>
        /// <returns>true, if the IDtmProxy is copied and the TopologyChanged event got fired. If the IDtmProxy cannot be copied the TopologyChanged event is not fired.</returns>

        public bool Copy(IDtmProxy nodeToCopy)
        {
            bool success = false;


            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.Copy", System.Diagnostics.TraceEventType.Verbose);
            // Only a reference is stored. The clone is made at paste time, so every paste of a
            // copy produces a new node, and later edits to the original are included.
            if (nodeToCopy != null)
            {
                // Copy casts to DtmProxy unchecked, so it needs a DtmProxy and not just any
                // IDtmProxy.
                FdtMethodWrapper.InitializePathToDtm((DtmProxy)nodeToCopy);
                internalClipboardNode = nodeToCopy;
                operationType = OperationType.CopyOperation;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// This method adds the IDtmProxy in the intern clipboard to the passed Project.
        /// </summary>
        /// <param name="nodeToAddTo">The Project to add the clipboard to.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy in the intern clipboard could be added and the TopologyChanged event got fired, false if the IDtmProxy in the intern clipboard could not be copied. The TopologyChanged event is not fired.</returns>
        public bool Paste(IProject nodeToAddTo, int position, IList<object> idTags)
        {
            string errorMsg = string.Empty;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.Paste", System.Diagnostics.TraceEventType.Verbose);
            // A null target or one refusing the paste returns false without touching the clipboard
            // or raising an event.
            bool success = (nodeToAddTo != null ? nodeToAddTo.CanPaste(ref errorMsg) : false);
            if (success)
            {
                DtmProxy dtmProxy = internalClipboardNode as DtmProxy;
                if (dtmProxy != null)
                {
                    int nodeCountInTree = TreeMethods.GetNodeCountInTree(dtmProxy, Syritia.Fdt.Container.NodeType.Dtm, resourceManager);
                    // An operation type other than cut or copy leaves success as returned by
                    // CanPaste. The event is still raised.
                    switch (operationType)
                    {
                        case OperationType.CutOperation:
                            // The Project overload always appends at the end, so the position
                            // argument is not used here.
                            success = ExecuteMove(nodeToAddTo,
                                                    dtmProxy,
                                                    idTags,
                                                    -1,
                                                    false,
                                                    true);
                            // A cut is pasted only once. The clipboard is emptied and the
                            // subtree's DTMs are counted again whatever ExecuteMove returned.
                            // Example: cutting a DTM with two child DTMs adds 3.
                            internalClipboardNode = null;
                            currentCountDtmInstance += nodeCountInTree;
                            break;

                        // A copy keeps the clipboard filled, so it can be pasted again.
                        case OperationType.CopyOperation:
                            success = ExecuteMove(nodeToAddTo,
                                                    dtmProxy,
                                                    idTags,
                                                    -1,
                                                    true,
                                                    false);
                            break;
                    }
                    OnTopologyChanged(new TopologyChangedEventArgs(nodeToAddTo));
                }
            }

            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "DtmManager.CurrentDtmInstanceCount", currentCountDtmInstance.ToString(), System.Diagnostics.TraceEventType.Information);
            return success;
        }

        /// <summary>
        /// This method adds the IDtmProxy in the intern clipboard to the passed IFdtChannelProxy.
        /// </summary>
        /// <param name="nodeToAddTo">The IFdtChannelProxy to add the clipboard to.</param>
        /// <param name="position">The position to add the object in the children list. If -1 is passed, the object will be added to the end of the children list.</param>
        /// <param name="idTags">A IList{object} containing the current id tag or id tags of the DTM parent node in case of a Gateway or Multi Drop DTM.</param>
        /// <returns>true, if the IDtmProxy in the intern clipboard could be added and the TopologyChanged event got fired, false if the IDtmProxy in the intern clipboard could not be copied. The TopologyChanged event is not fired.</returns>
        public bool Paste(IFdtChannelProxy nodeToAddTo, int position, IList<object> idTags)
        {
            string errorMsg = string.Empty;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.Paste", System.Diagnostics.TraceEventType.Verbose);
            // A null target or a refused paste returns false, and neither the clipboard nor the
            // counter is changed.
            bool success = (nodeToAddTo != null ? nodeToAddTo.CanPaste(ref errorMsg) : false);
            if (success)
            {
                DtmProxy dtmProxy = internalClipboardNode as DtmProxy;
                if (dtmProxy != null)
                {
                    int nodeCountInTree = TreeMethods.GetNodeCountInTree(dtmProxy, Syritia.Fdt.Container.NodeType.Dtm, resourceManager);
                    // The mode is read once into a local variable before the switch.
                    OperationType op = operationType;
                    switch (op)
                    {
                        case OperationType.CutOperation:
                            success = ExecuteMove(nodeToAddTo,
                                                    dtmProxy,
                                                    idTags,
                                                    position,
                                                    false,
                                                    true);
                            // As in the Project overload, a cut empties the clipboard and adds the
                            // subtree size back to the instance count.
                            internalClipboardNode = null;
                            currentCountDtmInstance += nodeCountInTree;
                            break;

                        case OperationType.CopyOperation:
                            success = ExecuteMove(nodeToAddTo,
                                                    dtmProxy,
                                                    idTags,
                                                    position,
                                                    true,
                                                    false);
                            break;
                    }
                    // Parameters are refreshed on the clipboard node's direct DTM children. For a
                    // copy, that is the original's children, not the clone's.
                    foreach (IDtmProxy item in dtmProxy.DtmChildren)
                    {
                        item.UpdateParameters();
                    }
                    OnTopologyChanged(new TopologyChangedEventArgs(nodeToAddTo));
                }
            }

            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "DtmManager.CurrentDtmInstanceCount", currentCountDtmInstance.ToString(), System.Diagnostics.TraceEventType.Information);
            return success;
        }

        /// <summary>
        /// This method clears the internal clipboard.
        /// </summary>
        public void ClearClipboard()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.ClearClipboard", System.Diagnostics.TraceEventType.Verbose);
            internalClipboardNode = null;
        }

        /// <summary>
        /// This action sets the pattern to use for display of instantiated DTM's.
        /// </summary>
        /// <param name="dtmNameDisplayPattern">The pattern to use for displaying the name of the DTM's.</param>
        /// <param name="displayBusAddress">True if the bus address shall be displayed in the GUI. False if not.</param>
        public void SetDtmNameDisplayPattern(DtmNameDisplayPattern dtmNameDisplayPattern, bool displayBusAddress)
        {
            this.dtmNameDisplayPattern = dtmNameDisplayPattern;
            this.displayBusAddress = displayBusAddress;
        }

        public string CreateSystemGuiLabel(IDtmProxy dtmProxy)
        {
            // Always builds the label from the catalog name without a bus address, independent of
            // the pattern set through SetDtmNameDisplayPattern.
            return Utility.CreateDtmNameFromPattern(Syritia.Fdt.Container.DtmNameDisplayPattern.CatalogName, false, dtmProxy);
        }
        
        /// <summary>
        /// This method ensures if the passed IDtmProxy object is initialized.
        /// </summary>
        /// <param name="dtmProxy">The IDtmProxy object to ensure if its initialized.</param>
        /// <returns>true, if the IDtmProxy object is initialized and the TopologyChanged event got fired. If the IDtmProxy is not initialized, the TopologyChanged event is not fired and false is returned.</returns>
        public bool EnsureIsInitialized(IDtmProxy dtmProxy)
        {
            // Returns false for null, or when path initialisation reports failure. No event is
            // raised here.
            if (dtmProxy != null && FdtMethodWrapper.InitializePathToDtm(dtmProxy as DtmProxy, false))
            {
                return true;
            }
            return false;
        }

        // Private Methods (2) 

        private bool ExecuteMove(IFdtChannelProxy newParent,
                                 IDtmProxy child,
                                 IList<object> idTags,
                                 int position,
                                 bool copyOperation,
                                 bool cutOperation)
        {
            bool success = true;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.MoveFdtObject", System.Diagnostics.TraceEventType.Verbose);
            if (newParent != null && child != null)
            {
                DtmProxy oldDtmParent, newDtmParent;
                FdtChannelProxy oldChannelParent;
                bool currentDtmParentIsFdtChannel = false;

                oldChannelParent = child.Parent as FdtChannelProxy;
                oldDtmParent = child.ParentDtm as DtmProxy;
                newDtmParent = newParent.Parent as DtmProxy;
                // The channel's own parent must be a DTM. Otherwise this throws before anything in
                // the tree has been touched.
                if (newDtmParent == null)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.NewParentDtm", System.Diagnostics.TraceEventType.Error);
                    throw new ArgumentNullException("newParentDtm");
                }
                int oldPosition;
                // Get old position
                if (oldChannelParent != null)
                {
                    oldPosition = oldChannelParent.Children.IndexOf(child);
                }
                else if (oldDtmParent != null)
                {
                    oldPosition = oldDtmParent.Children.IndexOf(child);
                }
                else
                {
                    oldPosition = 0;
                }
                // Check if child is already child of new parent
                if ((newParent.Children).Contains(child)
                    && !copyOperation)
                {
                    currentDtmParentIsFdtChannel = true;
                }
                // Move child inside of the children list of the new parent to a new position
                if (currentDtmParentIsFdtChannel)
                {
                    // Get list of the children of the new parent
                    IList<IProjectNode> children = ((ProjectNode)child.Parent).children;
                    if (children == null)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Children", System.Diagnostics.TraceEventType.Error);
                        throw new ArgumentNullException("children");
                    }
                    // Avoid ArgumentOutOfRangeException
                    if (position == -1)
                    {
                        position = children.Count;
                    }
                    // Removing the child first shifts every later index down by one, so a target
                    // behind the old slot is pulled back one place. Example: children [A,B,C],
                    // move A to the end. -1 becomes Count = 3, and since 0 < 3 it becomes 2. After
                    // removing A the list is [B,C], and inserting at 2 gives [B,C,A]. Moving A to
                    // position 1 ("before B") gives 0, which equals the old slot, so nothing is
                    // done.
                    if (oldPosition < position)
                    {
                        position--;
                    }
                    // When the adjusted target equals the old slot, the list is left alone and no
                    // TopologyChanged event is raised.
                    if (oldPosition != position)
                    {
                        // Remove child from old position in children list
                        success = children.Remove(child);
                        if (success)
                        {
                            // Insert child at new position in children list
                            children.Insert(position, child);
                            OnTopologyChanged(new TopologyChangedEventArgs(newParent));
                        }
                    }
                }
                else
                {
                    DtmProxy newChild;
                    DtmProxy dtmChild = child as DtmProxy;
                    // The new parent DTM's path is initialised before cloning or moving, and the
                    // child's path only while it is still attached to a parent.
                    FdtMethodWrapper.InitializePathToDtm(newDtmParent);
                    if (child.Parent != null)
                    {
                        FdtMethodWrapper.InitializePathToDtm(dtmChild);
                    }
                    if (copyOperation)
                    {
                        // Copy child
                        if (idTags != null && idTags.Count > 0)
                        {
                            // When id tags are supplied, the copy takes only the first one. The
                            // remaining tags are passed on to Add.
                            newChild = child.Clone(idTags[0], true) as DtmProxy;
                        }
                        else
                        {
                            newChild = child.Clone(true) as DtmProxy;
                        }
                    }
                    else
                    {
                        newChild = dtmChild;
                    }
                    if (newChild != null)
                    {
                        // Only a plain move detaches the node from its old DTM parent here. A cut
                        // was already detached by Cut, and a copy leaves the original where it is.
                        if (!copyOperation
                             && !cutOperation)
                        {
                            if (oldDtmParent != null)
                            {
                                // Remove child from old position in children list
                                success = oldDtmParent.Remove(child, false, true);
                            }
                        }
                        // Add child at new position in children list
                        if (success)
                        {

                            // Need to set ID Tag from Datasource in XXX_Load, if copied node has a Datasource.
                            if (newChild.DtmInternalData != null && newChild.DtmState == DtmState.NoInstance)
                            {
                                success = FdtMethodWrapper.PersistXXXLoad(newChild);
                                if (!success)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.PersistXXXLoadFailed", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else if (newChild.DtmState == DtmState.NoInstance)
                            {
                                success = FdtMethodWrapper.PersistXXXInitNew(newChild);
                                if (!success)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.PersistXXXInitNewFailed", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else if (newChild.DtmState == DtmState.ComInstance)
                            {
                                success = FdtMethodWrapper.DtmCreateComInstance(newChild);
                                if (!success)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.DtmCreateComInstance", System.Diagnostics.TraceEventType.Error);
                                }
                                else
                                {
                                    if (newChild.DtmInternalData != null)
                                    {
                                        success = FdtMethodWrapper.PersistXXXLoad(newChild);
                                        if (!success)
                                        {
                                            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.PersistXXXLoadFailed", System.Diagnostics.TraceEventType.Error);
                                        }
                                    }
                                    else
                                    {
                                        success = FdtMethodWrapper.PersistXXXInitNew(newChild);
                                        if (!success)
                                        {
                                            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.PersistXXXInitNewFailed", System.Diagnostics.TraceEventType.Error);
                                        }
                                    }
                                }
                            }
                            if (success)
                            {
                                success = FdtMethodWrapper.EncapsulatesValidDtm(newChild);
                                if (success)
                                {
                                    if (newChild.SupportsIDtm2)
                                    {
                                        success = FdtMethodWrapper.Dtm2Environment2(newChild);
                                    }
                                    // DtmEnvironment runs when the DTM lacks IDtm2, and also as a
                                    // fallback when Dtm2Environment2 returned false. Its result
                                    // then decides success.
                                    if (!newChild.SupportsIDtm2
                                        || (newChild.SupportsIDtm2
                                        && !success))
                                    {
                                        success = FdtMethodWrapper.DtmEnvironment(newChild);
                                    }
                                    if (success)
                                    {
                                        // DtmInitNew runs only for a node without stored data. A
                                        // loaded node keeps its persisted state.
                                        if (newChild.DtmInternalData == null)
                                        {
                                            // The parent is assigned before DtmInitNew, and the
                                            // method execution manager stays blocked for the
                                            // duration of the call. Blocked is set back to false
                                            // on both success and failure results.
                                            newChild.methodExecutionManager.Blocked = true;
                                            newChild.Parent = newParent;
                                            success = FdtMethodWrapper.DtmInitNew(newChild);
                                            newChild.methodExecutionManager.Blocked = false;
                                        }
                                        if (success)
                                        {
                                            FdtMethodWrapper.DtmSetLanguage(newChild);
                                            FdtMethodWrapper.Dtm2SetSystemGuiLabel(newChild, newChild.Name);
                                            // DtmConfig also runs with the method execution
                                            // manager blocked, and it is unblocked right after.
                                            newChild.methodExecutionManager.Blocked = true;
                                            success = FdtMethodWrapper.DtmConfig(newChild);
                                            newChild.methodExecutionManager.Blocked = false;
                                            if (success)
                                            {
                                                FdtMethodWrapper.DtmPrivateDialogEnabled(newChild, syritiaFdtContainer.PrivateDialogsEnabled);
                                            }
                                            else
                                            {
                                                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.DtmProxy.CreateInstance.DtmConfigFailed", System.Diagnostics.TraceEventType.Error);
                                            }
                                        }
                                        else
                                        {
                                            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.DtmInitNewFailed", System.Diagnostics.TraceEventType.Error);
                                            // Only a failed DtmInitNew calls DtmPrepareToRelease.
                                            // Other failures just log.
                                            FdtMethodWrapper.DtmPrepareToRelease(newChild);
                                        }
                                    }
                                    else
                                    {
                                        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.DtmEnvironmentFailed", System.Diagnostics.TraceEventType.Error);
                                    }
                                }
                                else
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.EncapsulatesValidDtmFailed", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            // When any setup step failed, the node is replaced by a fresh clone
                            // and success is forced to true. This means the node is still
                            // inserted, but as the clone rather than the instance that failed.
                            if (!success)
                            {
                                newChild = newChild.Clone(true) as DtmProxy;
                                success = true;
                            }
                            if (success)
                            {
                                // The last argument is false here, whereas AddChild passes true
                                // for the same Add call.
                                newParent.Add(newChild,
                                              position,
                                              idTags,
                                              false);
                                success = FdtMethodWrapper.SetupTopology((ProjectNode)newParent,
                                                                    newChild);
                                // When SetupTopology fails, the new node is taken out again. For a
                                // plain move only, it is re-added to its old channel parent at its
                                // old index, and the method returns false.
                                if (!success)
                                {
                                    success = FdtMethodWrapper.RemoveChild(newChild, false, true, true);
                                    if (success)
                                    {
                                        if (!copyOperation
                                             && !cutOperation)
                                        {
                                            if (oldChannelParent != null)
                                            {
                                                oldChannelParent.Add(newChild,
                                                                     oldPosition,
                                                                     false);
                                            }
                                            else
                                            {
                                                // When the old parent is not a channel, the node
                                                // goes back only if the old DTM parent is also a
                                                // Project. Otherwise it stays detached.
                                                Project project = oldDtmParent as Project;
                                                if (project != null)
                                                {
                                                    project.Add(newChild,
                                                                oldPosition,
                                                                false);
                                                }
                                            }
                                        }
                                        success= false;
                                    }
                                }
                            }
                            // A ComInstance node gets its path re-initialised after insertion,
                            // before its subtree is refreshed.
                            if (newChild.DtmState == DtmState.ComInstance)
                            {
                                FdtMethodWrapper.InitializePathToDtm(newChild);
                            }
                            // This traversal has no node-type filter, so it returns both DTMs and
                            // channels of the moved subtree, in depth-first pre-order.
                            IList<IProjectNode> list = TreeMethods.TraversingTree(newChild,
                                                                            Syritia.Fdt.Container.SearchType.DepthSearch,
                                                                            Syritia.Fdt.Container.NodeOrder.PreOrder,
                                                                            resourceManager);
                            foreach (IProjectNode node in list)
                            {
                                DtmProxy dtm = node as DtmProxy;
                                if (dtm != null)
                                {
                                    // Signals and process channel proxies are cleared and rebuilt
                                    // from parameters, so nothing from the old position is kept.
                                    dtm.fieldbusSignals.Clear();
                                    dtm.processChannelProxies.Clear();
                                    if (dtm.DtmState == DtmState.ComInstance)
                                    {
                                        FdtMethodWrapper.InitializePathToDtm(dtm,false);
                                    }
                                    dtm.UpdateChannelsFromParameters();
                                }
                                FdtChannelProxy channel = node as FdtChannelProxy;
                                if (channel != null)
                                {
                                    // The channel path is read from the encapsulated FDT channel
                                    // while FdtChannelUpdateRequired is true, and the flag is
                                    // reset afterwards. Channels whose object is not an
                                    // IFdtChannel keep their old path.
                                    channel.FdtChannelUpdateRequired = true;
                                    Jigfdt.Fdt100.IFdtChannel ifdtchannel = channel.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
                                    if (ifdtchannel != null)
                                    {
                                        channel.ChannelPath = ifdtchannel.GetChannelPath();
                                    }
                                    channel.FdtChannelUpdateRequired = false;
                                }
                            }
                            // Both the old channel parent and the new parent get an event. The old
                            // one may be null when the node did not sit under a channel.
                            OnTopologyChanged(new TopologyChangedEventArgs(oldChannelParent));
                            OnTopologyChanged(new TopologyChangedEventArgs(newParent));
                        }
                    }
                }
            }
            return success;
        }

        private bool ExecuteMove(IProject newParent,
                                 IDtmProxy child,
                                 IList<object> idTags,
                                 int position,
                                 bool copyOperation,
                                 bool cutOperation)
        {
            bool success = true;

            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.MoveFdtObject", System.Diagnostics.TraceEventType.Verbose);
            if (newParent != null && child != null)
            {
                IList<IProjectNode> children = null;
                ProjectNode oldDtmParent;
                bool currentDtmParentIsFdtChannel = false;

                // The old parent is the parent DTM, or the plain parent when there is no parent
                // DTM. Without either, children stays null and the full path below is taken.
                oldDtmParent = child.ParentDtm as DtmProxy;
                if (oldDtmParent == null)
                {
                    oldDtmParent = child.Parent as ProjectNode;
                }
                if (oldDtmParent != null)
                {
                    children = oldDtmParent.children;
                    if (children == null)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Children", System.Diagnostics.TraceEventType.Error);
                        throw new ArgumentNullException("children");
                    }
                    // Check if child is already child of new parent
                    if ((newParent.Children).Contains(child)
                         && !copyOperation)
                    {
                        currentDtmParentIsFdtChannel = true;
                    }
                }
                // Move child inside of the children list of the new parent to a new position
                if (currentDtmParentIsFdtChannel)
                {
                    if (children != null)
                    {
                        int oldPosition = children.IndexOf(child);
                        // Avoid ArgumentOutOfRangeException
                        if (position == -1)
                        {
                            position = children.Count;
                        }
                        // Same index shift as in the channel variant. With [A,B,C], moving B (old
                        // 1) to the end gives 3, then 2, and the result is [A,C,B]. Moving B to 2
                        // gives 1, which is unchanged, so it is a no-op.
                        if (oldPosition < position)
                        {
                            position--;
                        }
                        // An unchanged slot means no list edit and no event.
                        if (oldPosition != position)
                        {
                            // Remove child from old position in children list
                            success = children.Remove(child);
                            if (success)
                            {
                                // Insert child at new position in children list
                                children.Insert(position, child);
                                OnTopologyChanged(new TopologyChangedEventArgs(newParent));
                            }
                        }
                    }
                }
                else
                {
                    DtmProxy newChild;
                    DtmProxy dtmChild = child as DtmProxy;

                    // The path to the original is initialised only when it still has a DTM parent.
                    if (oldDtmParent != null)
                    {
                        FdtMethodWrapper.InitializePathToDtm(dtmChild);
                    }
                    if (copyOperation)
                    {
                        // Copy child
                        if (idTags != null && idTags.Count > 0)
                        {
                            // As in the channel variant, a copy is cloned with only the first id
                            // tag.
                            newChild = child.Clone(idTags[0], true) as DtmProxy;
                        }
                        else
                        {
                            newChild = child.Clone(true) as DtmProxy;
                        }
                    }
                    else
                    {
                        newChild = child as DtmProxy;
                    }
                    if (newChild != null)
                    {
                        // Only a plain move detaches here. Cut nodes are already out of the tree,
                        // and copies keep the original in place.
                        if (!copyOperation
                            && !cutOperation)
                        {
                            if (oldDtmParent != null)
                            {
                                // Remove child from old position in children list
                                success = oldDtmParent.Remove(child, false, true);
                            }
                        }
                        // Add child at new position in children list
                        if (success)
                        {

                            // Need to set ID Tag from Datasource in XXX_Load, if copied node has a Datasource.
                            if (newChild.DtmInternalData != null && newChild.DtmState == DtmState.NoInstance)
                            {
                                success = FdtMethodWrapper.PersistXXXLoad(newChild);
                                if (!success)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.PersistXXXLoadFailed", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else if (newChild.DtmState == DtmState.NoInstance)
                            {
                                success = FdtMethodWrapper.PersistXXXInitNew(newChild);
                                if (!success)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.PersistXXXInitNewFailed", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            if (success)
                            {
                                success = FdtMethodWrapper.EncapsulatesValidDtm(newChild);
                                if (success)
                                {
                                    if (newChild.SupportsIDtm2)
                                    {
                                        success = FdtMethodWrapper.Dtm2Environment2(newChild);
                                    }
                                    // Same fallback: the plain environment call is used when IDtm2
                                    // is absent or Dtm2Environment2 failed.
                                    if (!newChild.SupportsIDtm2
                                        || (newChild.SupportsIDtm2
                                        && !success))
                                    {
                                        success = FdtMethodWrapper.DtmEnvironment(newChild);
                                    }
                                    if (success)
                                    {
                                        if (newChild.DtmInternalData == null)
                                        {
                                            newChild.methodExecutionManager.Blocked = true;
                                            success = FdtMethodWrapper.DtmInitNew(newChild);
                                            newChild.methodExecutionManager.Blocked = false;
                                        }
                                        if (success)
                                        {
                                            FdtMethodWrapper.DtmSetLanguage(newChild);
                                            FdtMethodWrapper.Dtm2SetSystemGuiLabel(newChild, newChild.Name);
                                            newChild.methodExecutionManager.Blocked = true;
                                            success = FdtMethodWrapper.DtmConfig(newChild);
                                            newChild.methodExecutionManager.Blocked = false;
                                            if (success)
                                            {
                                                FdtMethodWrapper.DtmPrivateDialogEnabled(newChild, syritiaFdtContainer.PrivateDialogsEnabled);
                                            }
                                            else
                                            {
                                                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.DtmProxy.CreateInstance.DtmConfigFailed", System.Diagnostics.TraceEventType.Error);
                                            }
                                        }
                                        else
                                        {
                                            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.DtmInitNewFailed", System.Diagnostics.TraceEventType.Error);
                                            FdtMethodWrapper.DtmPrepareToRelease(newChild);
                                        }
                                    }
                                    else
                                    {
                                        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.DtmEnvironmentFailed", System.Diagnostics.TraceEventType.Error);
                                    }
                                }
                                else
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.CreateInstance.EncapsulatesValidDtmFailed", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            // As in the channel variant, a failed setup does not stop insertion. A
                            // clone takes the node's place and success is reset to true.
                            if (!success)
                            {
                                newChild = newChild.Clone(true) as DtmProxy;
                                success = true;
                            }
                            if (success)
                            {

                                // Only DTM nodes are listed here, in depth-first pre-order, so
                                // they can be matched one to one against the supplied id tags.
                                IList<IProjectNode> list = TreeMethods.TraversingTree(newChild, Syritia.Fdt.Container.SearchType.DepthSearch, Syritia.Fdt.Container.NodeOrder.PreOrder, Syritia.Fdt.Container.NodeType.Dtm, newChild.ResourceManager);
                                // Id tags are reassigned only when there is one tag per DTM in the
                                // subtree and the root already carries the first tag.
                                if (idTags != null
                                    && list.Count == idTags.Count
                                    && newChild.IdTag == idTags[0])
                                {
                                    int idTagIndex = 0;
                                    foreach (IProjectNode node in list)
                                    {
                                        ((DtmProxy)node).IdTag = idTags[idTagIndex];
                                        idTagIndex++;
                                    }
                                }
                                newParent.Add(newChild,
                                                position,
                                                idTags, false);
                                success = FdtMethodWrapper.SetupTopology((ProjectNode)newParent,
                                                                          newChild);
                            }
                            if (newChild.DtmState == DtmState.ComInstance)
                            {
                                FdtMethodWrapper.InitializePathToDtm(newChild);
                            }
                            IList<IProjectNode> subList = TreeMethods.TraversingTree(newChild,
                                                                                  Syritia.Fdt.Container.SearchType.DepthSearch,
                                                                                  Syritia.Fdt.Container.NodeOrder.PreOrder,
                                                                                  resourceManager);
                            // Same refresh of signals, process channels and channel paths as in
                            // the channel variant, applied to the whole inserted subtree.
                            foreach (IProjectNode node in subList)
                            {
                                DtmProxy dtm = node as DtmProxy;
                                if (dtm != null)
                                {
                                    dtm.fieldbusSignals.Clear();
                                    dtm.processChannelProxies.Clear();
                                    if (dtm.DtmState == DtmState.ComInstance)
                                    {
                                        FdtMethodWrapper.InitializePathToDtm(dtm,false);
                                    }
                                    dtm.UpdateChannelsFromParameters();
                                }
                                FdtChannelProxy channel = node as FdtChannelProxy;
                                if (channel != null)
                                {
                                    channel.FdtChannelUpdateRequired = true;
                                    Jigfdt.Fdt100.IFdtChannel ifdtchannel = channel.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
                                    if (ifdtchannel != null)
                                    {
                                        channel.ChannelPath = ifdtchannel.GetChannelPath();
                                    }
                                    channel.FdtChannelUpdateRequired = false;
                                }
                            }
                            // Only the new parent is reported, because a Project parent has no old
                            // channel to notify.
                            OnTopologyChanged(new TopologyChangedEventArgs(newParent));
                        }
                    }
                }
            }
            return success;
        }

        #endregion Methods 

        #region Internal Methods (7) 

        /// <summary>
        /// This Method increases the counter of the used DTM instances.
        /// The maximum DTM instances count will be lower by 1.
        /// </summary>
        internal bool IncreaseDtmInstanceCounter()
        {
            bool returnValue = false;

            // The counter is raised even past the limit, so it can exceed the maximum. Example
            // with a maximum of 10: reaching 7 leaves 3 and raises DtmInstanceLimitReaching,
            // reaching 10 leaves 0 and still warns, and reaching 11 raises DtmInstanceLimitReached
            // and returns false.
            currentCountDtmInstance++;

            if (currentCountDtmInstance <= maxCountDtmInstance)
            {
                returnValue = true;

                int remainingDtmInstances = maxCountDtmInstance - currentCountDtmInstance;

                // Warnings start when 3 or fewer instances remain and repeat on every further
                // increase up to the limit.
                if (remainingDtmInstances <= RemaingDtmInstanceAlertStarts)
                {
                    OnDtmInstanceLimitReaching(new DtmInstanceLimitReachingEventArgs(remainingDtmInstances, maxCountDtmInstance));
                }
            }
            else
            {
                OnDtmInstanceLimitReached(new DtmInstanceLimitReachedEventArgs(maxCountDtmInstance));
            }

            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "DtmManager.CurrentDtmInstanceCount", currentCountDtmInstance.ToString(), System.Diagnostics.TraceEventType.Information);

            return returnValue;
        }

        /// <summary>
        /// This method decreases the counter of the used DTM instances.
        /// </summary>
        internal bool DecreaseDtmInstanceCounter()
        {
            bool returnValue = false;

            // The counter never goes below zero. A call at zero returns false and changes nothing.
            if (currentCountDtmInstance > 0)
            {
                currentCountDtmInstance--;
                returnValue = true;
            }

            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "DtmManager.CurrentDtmInstanceCount", currentCountDtmInstance.ToString(), System.Diagnostics.TraceEventType.Information);

            return returnValue;
        }

        /// <summary>
        /// This method sets the counter of the used DTM instances to zero.
        /// </summary>
        internal void SetDtmInstanceCounterToZero()
        {
            // Only the counter is reset. No event is raised, even if it was above the limit
            // before.
            currentCountDtmInstance = 0;

            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "DtmManager.CurrentDtmInstanceCount", currentCountDtmInstance.ToString(), System.Diagnostics.TraceEventType.Information);
        }

        /// <summary>
        /// This method fires the TopologyChanged event.
        /// </summary>
        /// <param name="arg"></param>
        protected virtual void OnTopologyChanged(TopologyChangedEventArgs arg)
        {
            // Nothing happens when no handler is attached.
            if (TopologyChanged != null)
            {
                TopologyChanged(this, arg);
            }
        }

        /// <summary>
        /// This method fires the ProjectNodeNameChanged event.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnProjectNodeNameChanged(ProjectNodeNameChangedEventsArgs args)
        {
            if (ProjectNodeNameChanged != null)
            {
                ProjectNodeNameChanged(this, args);
            }
        }

        /// <summary>
        /// The message goes to the user and the debug log even when no handler is attached.
        /// </summary>
        protected virtual void OnDtmInstanceLimitReached(DtmInstanceLimitReachedEventArgs arg)
        {
            TraceWrapper.WriteMessageToUser("DtmManager.OnDtmInstanceLimitReached", System.Diagnostics.TraceEventType.Verbose);
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "DtmManager.OnDtmInstanceLimitReached", System.Diagnostics.TraceEventType.Verbose);

            if (DtmInstanceLimitReached != null)
            {
                DtmInstanceLimitReached(this, arg);
            }
        }

        /// <summary>
        /// The user message and the log carry the remaining and maximum counts. Example: 2
        /// remaining of 10.
        /// </summary>
        protected virtual void OnDtmInstanceLimitReaching(DtmInstanceLimitReachingEventArgs arg)
        {
            TraceWrapper.WriteMessageToUser("DtmManager.OnDtmInstanceLimitReaching", System.Diagnostics.TraceEventType.Verbose, arg.RemainingDtmInstances.ToString(), "Placeholder.MaxDtmInstances", arg.MaxCountDtmInstances.ToString());
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "DtmManager.OnDtmInstanceLimitReaching", arg.RemainingDtmInstances.ToString(), "Placeholder.MaxDtmInstances", arg.MaxCountDtmInstances.ToString(), System.Diagnostics.TraceEventType.Verbose);

            if (DtmInstanceLimitReaching != null)
            {
                DtmInstanceLimitReaching(this, arg);
            }
        }

        #endregion Internal Methods 
    }
}
