/*
 * Implements the container's project, catalog and topology operations: loading a project tree,
 * persisting DTM data, exporting the project as a document, closing, and editing the tree by add,
 * move, copy, cut and paste. Each typed method has an object[] overload that unpacks positional
 * arguments by cast and forwards to it, so callers can invoke every operation through one generic
 * shape. Long work such as catalog update, adding a DTM and parameter upload or download runs on
 * lazily created BackgroundWorker fields, each paired with a canCancel flag that the abort methods
 * read. Tree edits go to dtmManager and UI controls to uiControlManager, while the private
 * handlers relay events from these managers, dtmCatalog and the verify-project worker as this
 * container's own events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Resources;
using System.Threading;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using Jigfdt.Fdt100;
using Jigfdt.FdtFa;

namespace Syritia.Fdt.Container
{
    public partial class SyritiaFdtContainer : ISyritiaFdtContainer
    {
        #region Internal methods

        /// <summary>
        /// The LoadProjectSilent method is used by the FDT client to pass a PartialProject object to the FDT frame.
        /// The FDT frame will copy the content of the partial project to its own instance and proceed in initializing the new project.
        /// This sequence is being executed in background, without attempting to update the User Interface of the FDT Frame.
        /// </summary>
        /// <param name="fdtProject"> is the partial project to be loaded</param>
        /// <returns>set to true if the operation was successful; set to false if the LoadProjectSilent method has encountered problems just after receiving the PartialProject object as parameter</returns>
        internal bool InternalLoadProjectSilent(IProject fdtProject, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only set to true inside the loop, so a traversal that yields no ProjectNode at all,
            // or any exception, ends as a failed load.
            var success = false;
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.LoadProjectSilent",
                                                TraceEventType.Verbose);

            // Every exception inside the try, including the argument checks thrown below, is
            // caught and turned into a false result, so callers see failure through the return
            // value and the ProjectLoadedSilent event rather than through an exception.
            try
            {
                if (fdtProject == null)
                {
                    TraceWrapper.WriteMessageToLog(traceSource,
                                                   resourceManager,
                                                   "ArgumentNullException.PartialProject",
                                                   TraceEventType.Error);
                    // Thrown inside the try, so it does not leave the method: it is caught below,
                    // logged a second time, and the load ends with success false.
                    throw new ArgumentNullException("fdtProject");
                }

                // Breadth-first order visits a parent before its children, so a parent's IsUsable
                // is already settled when a channel copies it and when a DTM combines it with its
                // own flag below.
                var listOfAllProjectNode = TreeMethods.TraversingTree(fdtProject,
                                                                      SearchType.BreadthFirst,
                                                                      NodeOrder.BfsNode,
                                                                      resourceManager);

                // One table is created per load and handed to every DtmProxy.Load call of this
                // project, so all DTMs loaded here share it.
                var detTnumberTable = new Dictionary<string, string>();
                // Elements that are not ProjectNode instances are skipped entirely and do not
                // change success.
                foreach (var project in listOfAllProjectNode)
                {
                    //
                    // Type of Nodes in project tree :
                    // - ProjectNode (partialProject)
                    // - FdtChannelProxy and ProcessChannelProxy
                    // - DtmProxy
                    //
                    var projectNode = project as Internal.Fdt.Container.ProjectNode;
                    if (projectNode != null)
                    {
                        //
                        // Initialization of all nodes (ProjectNode, FdtChannelProxy or ProcessChannelProxy)
                        projectNode.InternalInitialize(this, true, false);

                        // First cancellation point, checked after each node's initialisation. On
                        // cancel the project is handed to InternalCloseProjectSilent and false is
                        // returned at once, so neither the ProjectLoadedSilent event nor the
                        // result log below is produced.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // Project native reference is disposed, it is not necessary any more to
                            // manualy make a clean.
                            InternalCloseProjectSilent(fdtProject);
                            // Nothing to do
                            return false;
                        }

                        if (projectNode is FdtChannelProxy)
                        {
                            // A channel proxy takes over the usability of its parent node, which
                            // breadth-first order has handled earlier in this loop.
                            projectNode.IsUsable = projectNode.Parent.IsUsable;
                        }

                        // continue loading only if the node is a dtmProxy
                        if (projectNode.GetNodeType() != NodeType.DTM)
                        {
                            // A successfully initialised node that is not a DTM, such as the
                            // project root or a channel, counts as success and skips all
                            // DTM-specific steps.
                            success = true;
                            continue;
                        }

                        var dtmProxy = projectNode as DtmProxy;
                        // A node that reports NodeType.DTM but is not a DtmProxy aborts the whole
                        // load through the catch below.
                        if (dtmProxy == null)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource,
                                                           resourceManager,
                                                           "ArgumentNullException.DtmProxy",
                                                           TraceEventType.Error);
                            throw new ArgumentNullException("dtmProxy");
                        }

                        //
                        // Check is the DTM is available in the catalog (installed).
                        //
                        if (dtmCatalog.Contains(dtmProxy))
                        {
                            dtmProxy.IsInstalled = true;
                            // An installed DTM stays usable only if it has a parent, that parent
                            // is usable, and it was usable already. For example, a usable DTM
                            // under an unusable channel becomes unusable, and so do its channels
                            // when they copy its flag.
                            dtmProxy.IsUsable = (dtmProxy.Parent != null) && dtmProxy.Parent.IsUsable && dtmProxy.IsUsable;
                        }
                        else
                        {
                            // A DTM missing from the catalog is marked both not installed and
                            // unusable, whatever the state of its parent.
                            dtmProxy.IsInstalled = false;
                            dtmProxy.IsUsable = false;
                        }

                        //
                        // Load the dtm
                        //
                        dtmProxy.Load(detTnumberTable, fdtProject);

                        // 
                        // Add the proxy to the list of system tag - dtm proxy.
                        //
                        systemTagDtmProxyTable.Add(dtmProxy.SystemTag, dtmProxy);

                        //
                        // If the dtm proxy has an ID Tag
                        if (dtmProxy.IdTag != null)
                        {
                            // add it to the list of id tag - dtm proxy
                            idTagDtmProxyTable.Add(dtmProxy.IdTag, dtmProxy);
                        }

                        // Second cancellation point, reached after the DTM has been loaded and
                        // registered in the system tag and id tag tables; the project is again
                        // handed to InternalCloseProjectSilent and false is returned without
                        // raising the event.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // Project native reference is disposed, it is not necessary any more to
                            // manualy make a clean.
                            InternalCloseProjectSilent(fdtProject);
                            // Nothing to do
                            return false;
                        }

                        // At last, the load of the Dtm Process Channels
                        foreach (var childChannel in dtmProxy.processChannelProxies)
                        {
                            // Process channels are initialised only after their owning DTM has
                            // been loaded and registered; entries that are not ProcessChannelProxy
                            // instances are ignored.
                            var processChannelProxy = childChannel as ProcessChannelProxy;
                            if (processChannelProxy != null)
                            {
                                processChannelProxy.InternalInitialize(this, true, false);
                            }
                        }
                        // success is never set back to false inside the loop, so after the loop it
                        // is true whenever at least one node was processed without an exception.
                        success = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // On failure the exception message is logged; the event below still fires,
                // carrying success false.
                TraceWrapper.WriteMessageToLog(traceSource,
                                               resourceManager,
                                               "SyritiaFdtContainer.LoadProjectSilent.Failed",
                                               exception.Message,
                                               TraceEventType.Error);
                success = false;
            }

            //
            // Raise the ProjectLoadedSiltent event
            //
            var projectLoadedArgs = new ProjectLoadedEventArgs(fdtProject, success);
            // Raised after a completed or failed load, but not after the two cancellation returns
            // above.
            OnProjectLoadedSilent(projectLoadedArgs);

            //
            // Write the result to a log file
            //
            var resourceString = projectLoadedArgs.Success
                                     ? "SyritiaFdtContainer.LoadProjectSilent.Success"
                                     : "SyritiaFdtContainer.LoadProjectSilent.Canceled";

            // The resource key follows the event's Success flag, so a failed load is logged at
            // Information level with the Canceled text.
            TraceWrapper.WriteMessageToLog(traceSource,
                                           resourceManager,
                                           resourceString,
                                           TraceEventType.Information);

            //
            // Return the result
            //
            return success;
        }

        /// <summary>
        /// Generic entry point: element 0 is cast with as, so an argument that is not an IProject
        /// reaches the typed overload as null.
        /// </summary>
        internal object InternalLoadProject(object[] methodParameters)
        {
            var fdtProject = methodParameters[0] as IProject;
            return InternalLoadProject(fdtProject);
        }

        internal object InternalLoadProjectSilent(object[] methodParameters)
        {
            var fdtProject = methodParameters[0] as IProject;
            // The nullable cast turns a null or non-CancellationToken element into no value, and
            // GetValueOrDefault then yields the default token, which never reports cancellation.
            var cancellationToken = methodParameters[1] as CancellationToken?;
            return InternalLoadProjectSilent(fdtProject, cancellationToken.GetValueOrDefault());
        }

        /// <summary>
        /// This method may only be called if HasProject = true.
        /// It will cause the DTM instances in the project to persist their current data by calling IDtmProxy.Save().
        /// Dirty-flag of partial project will be reset to 0.
        /// </summary>
        /// <returns>Changed project instance (with actual DTM parameters) used for later persistence</returns>
        internal IProject InternalSaveProject()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.SaveProject",
                                                TraceEventType.Verbose);

            // Subscribers are told with the current project field before any DTM is asked to
            // persist its data.
            OnProjectSaving(new ProjectSavingEventArgs(project));

            // Walks the container's own project field rather than an argument, in breadth-first
            // order.
            var listOfAllProjectNode = TreeMethods.TraversingTree(project, SearchType.BreadthFirst, NodeOrder.BfsNode, resourceManager);
            // The foreach casts each element to ProjectNode, so the traversal is expected to yield
            // only ProjectNode instances here; a DTM node forces its data to persist, then every
            // node has its dirty flag cleared.
            foreach (ProjectNode node in listOfAllProjectNode)
            {
                if (node.GetNodeType() == NodeType.DTM)
                {
                    ((DtmProxy)node).ForcePersistenceOfDtmData();
                }
                node.IsDirty = false;
            }

            TraceWrapper.WriteMessageToLog(traceSource,
                                           resourceManager,
                                           "SyritiaFdtContainer.SaveProject.Success",
                                           TraceEventType.Information);

            // Saved is raised with true once the loop completes; there is no try, so an exception
            // during persistence propagates to the caller and no Saved event is raised.
            OnProjectSaved(new ProjectSavedEventArgs(true));
            // The same project instance is returned, now holding the persisted DTM data.
            return project;
        }

        internal object InternalSaveProject(object[] methodParameters)
        {
            return InternalSaveProject();
        }

        /// <summary>
        /// Performs the same persistence walk as InternalSaveProject but on a caller-supplied
        /// project, raises no saving or saved events, and returns true whenever the loop completes.
        /// </summary>
        internal bool InternalSaveFdtProject(IProject fdtProject)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.SaveProject",
                                                TraceEventType.Verbose);

            var listOfAllProjectNode = TreeMethods.TraversingTree(fdtProject, SearchType.BreadthFirst, NodeOrder.BfsNode, resourceManager);
            foreach (ProjectNode node in listOfAllProjectNode)
            {
                if (node.GetNodeType() == NodeType.DTM)
                {
                    ((DtmProxy)node).ForcePersistenceOfDtmData();
                }
                node.IsDirty = false;
            }

            TraceWrapper.WriteMessageToLog(traceSource,
                                           resourceManager,
                                           "SyritiaFdtContainer.SaveProject.Success",
                                           TraceEventType.Information);

            return true;
        }

        internal object InternalSaveFdtProject(object[] methodParameters)
        {
            // Element 0 is cast with as, so a non-IProject argument is passed on as null.
            var fdtProject = methodParameters[0] as IProject;
            return InternalSaveFdtProject(fdtProject);
        }

        internal string InternalExportProject()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.ExportProject",
                                                TraceEventType.Verbose);

            ImportExportDocument exportDocument = null;
            try
            {
                // The document is built from the current project field with null as its first
                // argument; any exception from construction is logged at Information level and
                // leaves exportDocument null.
                exportDocument = new ImportExportDocument(null, project);
            }
            catch (Exception argumentException)
            {
                TraceWrapper.WriteMessageToLog(traceSource,
                                               resourceManager,
                                               "SyritiaFdtContainer.ExportProject.Failed",
                                               argumentException.Message,
                                               TraceEventType.Information);
            }

            if (exportDocument != null)
            {
                TraceWrapper.WriteMessageToLog(traceSource,
                                               resourceManager,
                                               "SyritiaFdtContainer.ExportProject.Success",
                                               TraceEventType.Information);
                // The exported text is the document's ToString result.
                return exportDocument.ToString();
            }

            // An empty string signals a failed export to the caller instead of an exception.
            return string.Empty;
        }

        internal object InternalExportProject(object[] methodParameters)
        {
            return InternalExportProject();
        }

        internal bool InternalPrepareToCloseProject()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.CloseProject",
                                                TraceEventType.Verbose);

            // Subscribers can veto the close by setting Cancel on these arguments; in that case
            // external applications and DTM instances are left running and false is returned.
            var projectClosingArgs = new ProjectClosingEventArgs(project);
            OnProjectClosing(projectClosingArgs);

            if (projectClosingArgs.Cancel)
                return false;

            // Every external application still registered under an invoke id is ended before any
            // DTM instance is closed.
            foreach (var invokeId in invokeIdObjectManagerExternalApps.GetInvokeIds())
            {
                this.EndExternalApp(invokeId);
            }

            // With no project there is nothing to close, so the result defaults to true; otherwise
            // it is whatever CloseAllDtmInstances reports for the current project with false as
            // its second argument.
            var closeAllDtmInstances = true;
            if (project != null)
                closeAllDtmInstances = CloseAllDtmInstances(project, false);

            return closeAllDtmInstances;
        }

        /// <summary>
        /// Passes true as the second argument, unlike the false used when preparing a normal close;
        /// the silent load calls this on both of its cancellation paths.
        /// </summary>
        internal bool InternalCloseProjectSilent(IProject fdtProject)
        {
            return CloseAllDtmInstances(fdtProject, true);
        }

        internal object InternalPrepareToCloseProject(object[] methodParameters)
        {
            return InternalPrepareToCloseProject();
        }

        internal bool InternalCloseProject()
        {
            var success = true;
            // This method only clears state and closes no DTM instances itself. The project
            // reference is dropped before the events are raised, so TopologyChangedEventArgs is
            // built with null.
            project = null;

            //
            // Free the clipboard
            //
            dtmManager.ClearClipboard();

            OnProjectClosed(new ProjectClosedEventArgs());
            OnTopologyChanged(new TopologyChangedEventArgs(project));
            // Always true, since none of the steps above reports a result.
            return success;
        }

        internal object InternalCloseProject(object[] methodParameters)
        {
            return InternalCloseProject();
        }

        internal object InternalCloseProjectSilent(object[] methodParameters)
        {
            var fdtProject = methodParameters[0] as IProject;
            return InternalCloseProjectSilent(fdtProject);
        }

        internal bool InternalLoadCatalog(IList<IDtmProxy> dtmTypes)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.LoadCatalog",
                                                TraceEventType.Verbose);
            // Catalog event handlers are attached before loading, so changes raised while the
            // catalog loads can reach this container.
            AttachCatalogEvents();
            // The boolean result comes straight from dtmCatalog.LoadCatalog.
            return dtmCatalog.LoadCatalog(dtmTypes);
        }

        internal object InternalLoadCatalog(object[] methodParameters)
        {
            // Element 0 is cast with as, so a value that is not an IList<IDtmProxy> is passed on
            // as null.
            var dtmTypes = methodParameters[0] as IList<IDtmProxy>;
            return InternalLoadCatalog(dtmTypes);
        }

        internal IList<IDtmProxy> InternalSaveCatalog()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.SaveCatalog",
                                                TraceEventType.Verbose);

            // CatalogChanged is raised with the current catalog before its DtmTypes list is handed
            // back for the caller to persist.
            OnCatalogChanged(new CatalogChangedEventArgs(dtmCatalog));
            return dtmCatalog.DtmTypes;
        }

        internal object InternalSaveCatalog(object[] methodParameters)
        {
            return InternalSaveCatalog();
        }

        #region AddDtmToCatalog methods

        internal void InternalAddDtmToCatalog(string progid)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.AddDtmToCatalog",
                                                TraceEventType.Verbose);

            // The worker is created lazily on first use and reused afterwards; progress reporting
            // and cancellation support are enabled once, at creation.
            if (addDtmToCatalogBackgroundWorker == null)
            {
                addDtmToCatalogBackgroundWorker = new BackgroundWorker();
                addDtmToCatalogBackgroundWorker.WorkerReportsProgress = true;
                addDtmToCatalogBackgroundWorker.WorkerSupportsCancellation = true;
            }
            // Catalog and worker handlers are attached on every call, before the worker is
            // started.
            AttachCatalogEvents();
            AttachAddDtmToCatalogBackgroundWorkerEvents();

            // Set even when the worker is busy and this request is dropped, so a later abort still
            // cancels the job that is running.
            canCancelAddingDtmToCatalog = true;
            // A call while a previous addition is still running is ignored; otherwise the prog id
            // becomes the argument of the worker's DoWork handler.
            if (!addDtmToCatalogBackgroundWorker.IsBusy)
            {
                addDtmToCatalogBackgroundWorker.RunWorkerAsync(progid);
            }
        }

        internal object InternalAddDtmToCatalog(object[] methodParameters)
        {
            // A hard cast, so a non-string element throws InvalidCastException here; null is
            // returned because the work runs asynchronously and has no result yet.
            string progid = (string)methodParameters[0];
            this.InternalAddDtmToCatalog(progid);
            return null;
        }

        #endregion AddDtmToCatalog methods

        internal void InternalStartUpdateCatalog()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.StartUpdateCatalog",
                                                TraceEventType.Verbose);

            // Created lazily like the add-DTM worker and reused for later updates.
            if (updateCatalogBackgroundWorker == null)
            {
                updateCatalogBackgroundWorker = new BackgroundWorker();
                updateCatalogBackgroundWorker.WorkerReportsProgress = true;
                updateCatalogBackgroundWorker.WorkerSupportsCancellation = true;
            }
            AttachCatalogEvents();
            AttachUpdateCatalogBackgroundWorkerEvents();

            // Set before the busy check, so an abort also applies to an update that was already
            // running when this call arrived.
            canCancelUpdateCatalog = true;
            if (!updateCatalogBackgroundWorker.IsBusy)
            {
                // Started without an argument; a request while an update runs is ignored.
                updateCatalogBackgroundWorker.RunWorkerAsync();
            }
        }

        internal object InternalStartUpdateCatalog(object[] methodParameters)
        {
            this.InternalStartUpdateCatalog();
            return null;
        }

        internal void InternalAbortUpdateCatalog()
        {
            // Each flag guards one CancelAsync call and is then cleared, so repeated aborts cancel
            // at most once per start. A flag is only true after the matching start method created
            // its worker, so CancelAsync is not reached on a null field.
            if (canCancelUpdateCatalog)
            {
                updateCatalogBackgroundWorker.CancelAsync();
                canCancelUpdateCatalog = false;
            }

            // The same abort also cancels a running add-DTM job, so both catalog workers stop
            // through this one method.
            if (canCancelAddingDtmToCatalog)
            {
                addDtmToCatalogBackgroundWorker.CancelAsync();
                canCancelAddingDtmToCatalog = false;
            }
        }

        internal object InternalAbortUpdateCatalog(object[] methodParameters)
        {
            this.InternalAbortUpdateCatalog();
            return null;
        }

        internal IList<IFdtChannelProxy> InternalGetListOfFdtChannelProxyUsableForOperation(IDtmProxy parent, IDtmProxy child)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.InternalGetListOfFdtChannelProxyUsableForAddOperation",
                                                TraceEventType.Verbose);

            // The list of suitable channels comes entirely from dtmManager for the given parent
            // and child.
            return dtmManager.GetListOfFdtChannelProxyUsableForOperation(parent, child);
        }

        internal object InternalGetListOfFdtChannelProxyUsableForOperation(object[] methodParameters)
        {
            // Both elements are cast with as, so wrong types reach the typed overload as null.
            var parent = methodParameters[0] as IDtmProxy;
            var child = methodParameters[1] as IDtmProxy;
            return InternalGetListOfFdtChannelProxyUsableForOperation(parent, child);
        }

        internal IList<IFdtChannelProxy> InternalGetListOfFdtChannelProxyUsableForPasteOperation(IDtmProxy parent, bool dummyEntry)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.InternalGetListOfFdtChannelProxyUsableForAddOperation",
                                                TraceEventType.Verbose);

            // There is no pb to check :
            // Contains a DTM node-> the DTM node contained must have tag and compatible communication.
            // Contains Channels -> the Channels contained must have communication type compatible

            return dtmManager.GetListOfFdtChannelProxyUsableForClipboardNodeOperation(parent);
        }

        internal object InternalGetListOfFdtChannelProxyUsableForPasteOperation(object[] methodParameters)
        {
            var parent = methodParameters[0] as IDtmProxy;
            // The boolean passed here only selects the typed overload.
            return InternalGetListOfFdtChannelProxyUsableForPasteOperation(parent, true);
        }

        internal IList<IDtmProxy> InternalGetListOfDtmProxyRequiringIdTagForOperation(IDtmProxy child,
                                                                                      bool dummyValue)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.InternalGetListOfDtmProxyRequiringIdTagForAddOperation",
                                                TraceEventType.Verbose);

            // The candidate DTMs come entirely from dtmManager for the given child.
            return dtmManager.GetListOfDtmProxyRequiringIdTagForOperation(child);
        }

        internal object InternalGetListOfDtmProxyRequiringIdTagForOperation(object[] methodParameters)
        {
            var child = methodParameters[0] as IDtmProxy;
            return InternalGetListOfDtmProxyRequiringIdTagForOperation(child, true);
        }

        internal IList<IDtmProxy> InternalGetListOfDtmProxyRequiringIdTagForPasteOperation()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.InternalGetListOfDtmProxyRequiringIdTagForPasteOperation",
                                                TraceEventType.Verbose);
            // Takes no node argument; dtmManager's clipboard-node variant decides which DTMs need
            // an id tag.
            return dtmManager.GetListOfDtmProxyRequiringIdTagForClpboardNodeOperation();
        }

        internal object InternalGetListOfDtmProxyRequiringIdTagForPasteOperation(object[] methodParameters)
        {
            return InternalGetListOfDtmProxyRequiringIdTagForPasteOperation();
        }

        internal bool InternalAddChild(IFdtChannelProxy parent, IDtmProxy child, int position, IList<object> idTags)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.AddChild",
                                                TraceEventType.Verbose);
            // isInAddChildSequence is raised only when the child's vendor does not start with a
            // fixed prefix, compared ignoring case, while dtmProxyInsertedToTopology is set for
            // every add through a channel.
            if (!child.Vendor.StartsWith("Phoenix", true, null))
            {
                isInAddChildSequence = true;
            }
            dtmProxyInsertedToTopology = child;
            var result = dtmManager.AddChild(parent, child, position, idTags);
            // Both fields are cleared right after AddChild returns, so they only hold while
            // dtmManager performs the add.
            isInAddChildSequence = false;
            dtmProxyInsertedToTopology = null;
            return result;
        }
        internal bool InternalAddChild(IProject parent, IDtmProxy child, int position, IList<object> idTags)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.AddChild",
                                                TraceEventType.Verbose);
            // Adding directly under the project root sets neither isInAddChildSequence nor
            // dtmProxyInsertedToTopology.
            return dtmManager.AddChild(parent, child, position, idTags);
        }

        internal object InternalAddChild(object[] methodParameters)
        {
            // Element 0 chooses the overload: a channel proxy goes to the channel version,
            // anything else is retried as IProject.
            var parent = methodParameters[0] as IFdtChannelProxy;
            var child = methodParameters[1] as IDtmProxy;
            // position is unboxed with a hard cast, so element 2 must be a boxed int.
            var position = (int)methodParameters[2];
            var idTags = methodParameters[3] as IList<object>;
            if (parent != null)
                return InternalAddChild(parent, child, position, idTags);
            var project = methodParameters[0] as IProject;
            return InternalAddChild(project, child, position, idTags);
        }

        public bool InternalRemoveChild(IDtmProxy child)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.RemoveChild",
                                                TraceEventType.Verbose);
            return dtmManager.RemoveChild(child);
        }

        public object InternalRemoveChild(object[] methodParameters)
        {
            var child = methodParameters[0] as IDtmProxy;
            return InternalRemoveChild(child);
        }

        internal bool InternalMoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position,
                                        IList<object> idTags)
        {
            var result = false;
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.MoveChildTo",
                                                TraceEventType.Verbose);
            // A null parent or child returns false without calling dtmManager.
            if ((newParent != null) && (child != null))
            {
                result = dtmManager.MoveChild(newParent, child, position, idTags);

                // Only a successful move marks the project root dirty, reached through the Project
                // property cast to ProjectNode.
                if (result)
                {
                    (Project as ProjectNode).IsDirty = true;
                }
            }
            return result;
        }

        internal bool InternalMoveChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            var result = false;
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.MoveChildTo",
                                                TraceEventType.Verbose);
            // Same guard and dirty marking as the channel overload, for a move directly under the
            // project root.
            if ((newParent != null) && (child != null))
            {
                result = dtmManager.MoveChild(newParent, child, position, idTags);

                if (result)
                {
                    (Project as ProjectNode).IsDirty = true;
                }
            }
            return result;
        }

        internal object InternalMoveChild(object[] methodParameters)
        {
            // Same unpacking rule as InternalAddChild: a channel proxy in element 0 picks the
            // channel overload, otherwise it is retried as IProject.
            var parent = methodParameters[0] as IFdtChannelProxy;
            var child = methodParameters[1] as IDtmProxy;
            var position = (int)methodParameters[2];
            var idTags = methodParameters[3] as IList<object>;
            if (parent != null)
                return InternalMoveChild(parent, child, position, idTags);
            var project = methodParameters[0] as IProject;
            return InternalMoveChild(project, child, position, idTags);
        }

        public bool InternalCopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position,
                                      IList<object> idTags)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.CopyChild",
                                                TraceEventType.Verbose);
            // Unlike a move, a copy does not mark the project dirty here; the result comes
            // straight from dtmManager.
            return dtmManager.CopyChild(newParent, child, position, idTags);
        }

        public bool InternalCopyChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.CopyChild",
                                                TraceEventType.Verbose);
            return dtmManager.CopyChild(newParent, child, position, idTags);
        }

        public object InternalCopyChild(object[] methodParameters)
        {
            // Same unpacking rule as add and move, with position unboxed by a hard cast from
            // element 2.
            var parent = methodParameters[0] as IFdtChannelProxy;
            var child = methodParameters[1] as IDtmProxy;
            var position = (int)methodParameters[2];
            var idTags = methodParameters[3] as IList<object>;
            if (parent != null)
                return InternalCopyChild(parent, child, position, idTags);
            var project = methodParameters[0] as IProject;
            return InternalCopyChild(project, child, position, idTags);
        }

        internal bool InternalCut(IDtmProxy nodeToCut)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.Paste",
                                                TraceEventType.Verbose);
            // Cutting is left entirely to dtmManager; the log uses the Paste key.
            return dtmManager.Cut(nodeToCut);
        }

        internal object InternalCut(object[] methodParameters)
        {
            var nodeToCut = methodParameters[0] as IDtmProxy;
            return InternalCut(nodeToCut);
        }

        internal bool InternalCopy(IDtmProxy nodeToCopy)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.Paste",
                                                TraceEventType.Verbose);
            // Copying to the clipboard is left entirely to dtmManager; the log uses the Paste key.
            return dtmManager.Copy(nodeToCopy);
        }

        public object InternalCopy(object[] methodParameters)
        {
            var nodeToCopy = methodParameters[0] as IDtmProxy;
            return InternalCopy(nodeToCopy);
        }

        internal bool InternalPaste(IFdtChannelProxy parent, int position, IList<object> idTags)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.Paste",
                                                TraceEventType.Verbose);
            // isInPasteSequence is true only while dtmManager.Paste runs and is cleared right
            // after it returns.
            isInPasteSequence = true;
            var result = dtmManager.Paste(parent, position, idTags);
            isInPasteSequence = false;
            return result;
        }

        internal bool InternalPaste(IProject parent, int position, IList<object> idTags)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.Paste",
                                                TraceEventType.Verbose);
            // Same flag handling as the channel overload, for pasting directly under the project
            // root.
            isInPasteSequence = true;
            var result = dtmManager.Paste(parent, position, idTags);
            isInPasteSequence = false;
            return result;
        }

        internal object InternalPaste(object[] methodParameters)
        {
            var parent = methodParameters[0] as IFdtChannelProxy;
            // Paste has no child argument, so position is element 1 and the id tags element 2.
            var position = (int)methodParameters[1];
            var idTags = methodParameters[2] as IList<object>;
            if (parent != null)
                return InternalPaste(parent, position, idTags);
            var project = methodParameters[0] as IProject;
            return InternalPaste(project, position, idTags);
        }

        internal bool InternalCloseUIControl(string invokeId, bool executeClose)
        {
            // executeClose is passed straight to uiControlManager.RemoveUIControl together with
            // the invoke id.
            return uiControlManager.RemoveUIControl(invokeId, executeClose);
        }

        internal object InternalCloseUIControl(object[] methodparameters)
        {
            var invokeId = methodparameters[0] as string;
            // Hard cast, so element 1 must be a boxed bool.
            var executeClose = (bool)methodparameters[1];
            return InternalCloseUIControl(invokeId, executeClose);
        }

        internal bool InternalCloseAllUiControls()
        {
            var success = true;
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.CloseAllDtmInstances",
                                                TraceEventType.Verbose);

            // With no project there are no DTMs to visit, and the method returns true.
            if (Project != null)
            {
                // Close all ui control for dtm
                var dtmInstances = TreeMethods.TraversingTree(Project,
                                                              SearchType.BreadthFirst,
                                                              NodeOrder.BfsDtm,
                                                              NodeType.DTM,
                                                              resourceManager);

                // Stops at the first DTM whose controls could not all be removed and returns
                // false; DTMs later in breadth-first order keep their controls open.
                foreach (DtmProxy dtmProxy in dtmInstances)
                {
                    success = uiControlManager.RemoveAllUIControlsOfDtm(dtmProxy);
                    if (!success)
                    {
                        TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                            resourceManager,
                                                            "SyritiaFdtContainer.RemoveAllUIControlsOfDtm",
                                                            TraceEventType.Verbose);
                        return false;
                    }
                }
            }
            return success;
        }

        internal object InternalCloseAllUiControls(object[] methodparameters)
        {
            return InternalCloseAllUiControls();
        }

        internal object InternalEnsureIsInitialized(object[] methodParameters)
        {
            var dtmProxy = methodParameters[0] as IDtmProxy;
            return InternalEnsureIsInitialized(dtmProxy);
        }

        internal bool InternalEnsureIsInitialized(IDtmProxy dtmProxy)
        {
            // Initialisation is done by the DtmManager property for the given proxy.
            return this.DtmManager.EnsureIsInitialized(dtmProxy);
        }

        internal void InternalStartUploadParameters(IProjectNode node)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.StartUploadParameters",
                                                TraceEventType.Verbose);

            if (uploadParametersBackgroundWorker == null)
            {
                uploadParametersBackgroundWorker = new BackgroundWorker();
                uploadParametersBackgroundWorker.WorkerReportsProgress = true;
                uploadParametersBackgroundWorker.WorkerSupportsCancellation = true;
            }
            AttachUploadParametersBackgroundWorkerEvents();

            // Set before the busy check, so an abort also reaches an upload that was already
            // running.
            canCancelUploadParameters = true;
            // As for the catalog workers, a start while an upload is running is ignored.
            if (!uploadParametersBackgroundWorker.IsBusy)
            {
                uploadParametersBackgroundWorker.RunWorkerAsync(node);
            }
        }

        internal object InternalStartUploadParameters(object[] methodParameters)
        {
            // Element 0 is cast with as, so a non-IProjectNode argument starts the worker with
            // null.
            this.InternalStartUploadParameters(methodParameters[0] as IProjectNode);
            return null;
        }

        internal void InternalAbortUploadParameters()
        {
            if (canCancelUploadParameters)
            {
                // The flag is only true after a start created the worker, so CancelAsync is not
                // reached on a null field; it is cleared so a second abort does nothing.
                uploadParametersBackgroundWorker.CancelAsync();
                canCancelUploadParameters = false;
            }
        }

        internal object InternalAbortUploadParameters(object[] methodParameters)
        {
            this.InternalAbortUploadParameters();
            return null;
        }

        internal void InternalStartDownloadParameters(IProjectNode node)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                resourceManager,
                                                "SyritiaFdtContainer.StartDownloadParameters",
                                                TraceEventType.Verbose);

            if (downloadParametersBackgroundWorker == null)
            {
                downloadParametersBackgroundWorker = new BackgroundWorker();
                downloadParametersBackgroundWorker.WorkerReportsProgress = true;
                downloadParametersBackgroundWorker.WorkerSupportsCancellation = true;
            }
            AttachDownloadParametersBackgroundWorkerEvents();

            // Set before the busy check, so an abort also reaches a download that was already
            // running.
            canCancelDownloadParameters = true;
            // Same rule as the upload: a second start while the worker is busy is ignored.
            if (!downloadParametersBackgroundWorker.IsBusy)
            {
                downloadParametersBackgroundWorker.RunWorkerAsync(node);
            }
        }

        internal object InternalStartDownloadParameters(object[] methodParameters)
        {
            this.InternalStartDownloadParameters(methodParameters[0] as IProjectNode);
            return null;
        }

        internal void InternalAbortDownloadParameters()
        {
            if (canCancelDownloadParameters)
            {
                // Guarded and cleared the same way as the upload abort.
                downloadParametersBackgroundWorker.CancelAsync();
                canCancelDownloadParameters = false;
            }
        }

        internal object InternalAbortDownloadParameters(object[] methodParameters)
        {
            this.InternalAbortDownloadParameters();
            return null;
        }

        internal static object GetCurrentUICultureInfo()
        {
            // Returns the calling thread's UI culture boxed as object.
            return Thread.CurrentThread.CurrentUICulture;
        }

        internal static object GetCurrentCultureInfo()
        {
            // Returns the calling thread's formatting culture boxed as object.
            return Thread.CurrentThread.CurrentCulture;
        }
        #endregion Internal methods

        #region Private methods

        private void dtmCatalog_CatalogChanging(object sender, CatalogChangingEventArgs e)
        {
            // A new, empty arguments object is raised instead of forwarding e.
            OnCatalogChanging(new CatalogChangingEventArgs());
        }

        private void dtmCatalog_CatalogChanged(object sender, CatalogChangedEventArgs e)
        {
            // The project is synchronised with the changed catalog before subscribers hear
            // CatalogChanged, so they see the updated project.
            SynchronizeProjectWithUpdatedDtmCatalog();
            OnCatalogChanged(e);
        }

        private void dtmManager_TopologyChanged(object sender, TopologyChangedEventArgs e)
        {
            // Relays dtmManager's topology changes as this container's event with the same
            // arguments.
            this.OnTopologyChanged(e);
        }

        private void dtmManager_ProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e)
        {
            // Relays node renames from dtmManager unchanged.
            this.OnProjectNodeNameChanged(e);
        }

        private void uiControlManager_OnShowModalDialog(object sender, ShowModalDialogEventArgs e)
        {
            // This and the following handlers relay uiControlManager events unchanged as this
            // container's own events.
            this.OnShowModalDialog(e);
        }

        private void uiControlManager_OnActiveXControlOpened(object sender, ActiveXControlOpenedEventArgs e)
        {
            this.OnActiveXControlOpened(e);
        }

        private void uiControlManager_OnActiveXControlPreOpen(object sender, ActiveXControlPreOpenEventArgs e)
        {
            OnActiveXControlPreOpen(e);
        }

        private void uiControlManager_ActiveXControlClosing(object sender, ActiveXControlClosingEventArgs e)
        {
            OnActiveXControlClosing(e);
        }

        private void UiControlManager_OnActiveXControlClosed(object sender, ActiveXControlClosedEventArgs e)
        {
            OnActiveXControlClosed(e);
        }

        #region Verify Project

        private void verifyProjectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a worker thread that need not share the caller's cultures, so both
            // cultures are applied before verification starts.
            Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;

            // The worker itself is passed on along with the arguments, so the verification can
            // work with this worker and its DoWork arguments.
            VerrifyProject(sender as BackgroundWorker, e);
        }

        private void verifyProjectBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;

            // The progress text names the DTM currently being processed by its prog id, or an
            // empty string when none is set.
            var currentDeviceProgID = currentProgressedDtmProxy != null ? currentProgressedDtmProxy.ProgId : string.Empty;
            OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("VerifyProject.Title"),
                                                           resourceManager.GetString("VerifyProject.Text"),
                                                           currentDeviceProgID,
                                                           (short)e.ProgressPercentage,
                                                           true));
        }

        /// <summary>
        /// Runs once the verification has ended and always raises ProjectVerified, whatever the
        /// outcome.
        /// </summary>
        private void verifyProjectBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OperationResult operationResult;
            IList<IDtmProxy> result = null;
            var message = string.Empty;
            // First, handle the case where an exception was thrown.
            Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;

            // Error is tested before Cancelled, and only the success branch reads e.Result,
            // because reading Result after an error or a cancellation throws.
            if (e.Error != null)
            {
                // No closing progress event is raised on error; only ProjectVerified carries the
                // exception text.
                operationResult = OperationResult.Error;
                message = e.Error.ToString();
            }
            else if (e.Cancelled)
            {
                // Next, handle the case where the user cancelled the operation.
                operationResult = OperationResult.Canceled;
                // This message is a fixed literal, while the progress texts come from the resource
                // manager.
                message = "Verify Project aborted.";
                OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("VerifyProject.Title"),
                                                               resourceManager.GetString("VerifyProject.Aborted.Text"),
                                                               "",
                                                               100,
                                                               false));
            }
            else
            {
                // Finally, handle the case where the operation succeeded.
                result = e.Result as IList<IDtmProxy>;
                // The as cast turns a result that is not an IList<IDtmProxy> into null, which the
                // check below replaces with an empty list.
                operationResult = OperationResult.Success;
                OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("VerifyProject.Title"),
                                                               resourceManager.GetString("VerifyProject.Completed.Text"),
                                                               "",
                                                               100,
                                                               false));
            }

            // Handle of case where the result is NULL (because uncatch error, canceled or any other reason)
            if (result == null)
            {
                // Subscribers therefore always receive a non-null list, empty after an error or a
                // cancellation.
                result = new List<IDtmProxy>();
            }

            OnProjectVerified(new ProjectVerifiedEventArgs(result, operationResult, message));
            // Cleared after completion so a later abort does not try to cancel a finished
            // verification.
            canCancelVerifyProject = false;
        }

        #endregion

        #endregion Private methods
    }
}
