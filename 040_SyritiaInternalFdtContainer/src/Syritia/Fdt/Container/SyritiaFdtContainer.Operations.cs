/*
 * Runs the container's internal operations: initializing with a schema path and catalog, creating,
 * loading and closing a project, checking a project against the catalog, rebuilding or extending
 * the catalog, and running online operations over the tree. Creating, loading and closing the
 * project keep two lookup tables (by system tag and by id tag) in step with the tree. The catalog,
 * online and project-check methods are written as BackgroundWorker DoWork bodies: they walk the
 * tree, report progress through ReportProgress, stop when cancellation is pending and leave their
 * outcome in e.Result. The object[] overloads unpack positional arguments and forward them to the
 * typed methods. Each group of event handlers has a status field, so attaching or detaching twice
 * has no effect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The container's own work behind its public operations: the project's life cycle, the
    /// catalog update and the long operations that its background workers run, and the wiring of
    /// its managers' events.
    /// </summary>
    public partial class SyritiaFdtContainer
    {
        #region Initialization

        /// <summary>
        /// The schema path is always replaced, even by null, but the catalog only when one is
        /// given. Handlers are taken off the current catalog before the swap, so the old catalog no
        /// longer raises into this container and the new one is not subscribed twice.
        /// </summary>
        internal void InternalInitialize(string xmlSchemaPath, IDtmCatalog dtmCatalog)
        {
            this.xmlSchemaPath = xmlSchemaPath;
            if (dtmCatalog != null)
            {
                DetachCatalogEvents();
                this.dtmCatalog = dtmCatalog;
                AttachCatalogEvents();
            }
        }

        /// <summary>
        /// Item 0 is the schema path and item 1 the catalog. An item of the wrong type becomes null
        /// through "as", so a second item that is not a catalog leaves the catalog unchanged. Fewer
        /// than two items throws IndexOutOfRangeException. Returns null because the wrapped method
        /// returns nothing.
        /// </summary>
        internal object InternalInitialize(object[] methodParameters)
        {
            InternalInitialize(methodParameters[0] as string, methodParameters[1] as IDtmCatalog);
            return null;
        }

        /// <summary>
        /// Raises the name-changed event for the given node even though nothing was renamed here,
        /// so listeners refresh on demand.
        /// </summary>
        internal void InternalForceProjectNodeNameChanged(IProjectNode projectNode)
        {
            OnProjectNodeNameChanged(new ProjectNodeNameChangedEventsArgs(projectNode));
        }

        /// <summary>
        /// Item 0 is the node; an item that is not an IProjectNode is passed on as null.
        /// </summary>
        internal object InternalForceProjectNodeNameChanged(object[] methodParameters)
        {
            InternalForceProjectNodeNameChanged(methodParameters[0] as IProjectNode);
            return null;
        }

        /// <summary>
        /// Raises the topology event for the node without changing the tree, so listeners rebuild
        /// their view on demand.
        /// </summary>
        internal void InternalForceTopologyUpdate(IProjectNode projectNode)
        {
            OnTopologyChanged(new TopologyChangedEventArgs(projectNode));
        }

        /// <summary>
        /// Item 0 is the node; an item that is not an IProjectNode is passed on as null.
        /// </summary>
        internal object InternalForceTopologyUpdate(object[] methodParameters)
        {
            InternalForceTopologyUpdate(methodParameters[0] as IProjectNode);
            return null;
        }

        /// <summary>
        /// A null tag returns null before the table is asked, so a null key never reaches the
        /// lookup; an unknown tag also gives null.
        /// </summary>
        internal IDtmProxy InternalGetdtmProxyBySystemTag(string systemTag)
        {
            IDtmProxy dtmProxy;
            if (systemTag == null || !systemTagDtmProxyTable.TryGetValue(systemTag, out dtmProxy))
            {
                dtmProxy = null;
            }
            return dtmProxy;
        }

        /// <summary>
        /// The id-tag table holds IProjectNode values. The final "as" turns an entry that is not an
        /// IDtmProxy into null, the same result as a missing entry.
        /// </summary>
        internal IDtmProxy InternalGetdtmProxyByIdTag(object idTag)
        {
            IProjectNode projectNode;
            if (idTag == null || !idTagDtmProxyTable.TryGetValue(idTag, out projectNode))
            {
                projectNode = null;
            }
            return projectNode as IDtmProxy;
        }

        /// <summary>
        /// Item 0 is the id tag, passed through unchanged because id tags are plain objects.
        /// </summary>
        internal object InternalGetdtmProxyByIdTag(object[] methodParameters)
        {
            return InternalGetdtmProxyByIdTag(methodParameters[0]);
        }

        /// <summary>
        /// True for a ProgID of the catalog filter: a DTM that the catalog does not list but that
        /// counts as installed.
        /// </summary>
        internal bool SpecialProgIdMatch(string progId, bool ignoreCase)
        {
            // With no filter list, or a null or empty ProgID, nothing matches. For example, a
            // filter holding "X.Dtm" matches "x.dtm" only when ignoreCase is true.
            if (dtmFilterProgId == null || string.IsNullOrEmpty(progId))
            {
                return false;
            }
            // Linear scan that stops at the first equal entry.
            foreach (string filterProgId in dtmFilterProgId)
            {
                if (string.Compare(filterProgId, progId, ignoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Project

        /// <summary>
        /// Creating is raised while the old project is still in place. The tables are emptied
        /// before the new project exists, so tags of the old tree no longer resolve. If the
        /// constructor or Initialize throws, the tables are already empty but the project field is
        /// unchanged.
        /// </summary>
        internal bool InternalCreateProject(string projectName)
        {
            OnProjectCreating(new ProjectCreatingEventArgs());
            systemTagDtmProxyTable.Clear();
            idTagDtmProxyTable.Clear();
            Project newProject = new Project(this, projectName);
            newProject.Initialize(this, false);
            // The field is set only after Initialize has finished. Created is then raised before
            // TopologyChanged, so listeners have the new project when they rebuild. The method
            // always returns true.
            project = newProject;
            OnProjectCreated(new ProjectCreatedEventArgs(project));
            OnTopologyChanged(new TopologyChangedEventArgs(project));
            return true;
        }

        internal object InternalCreateProject(object[] methodParameters)
        {
            return InternalCreateProject(methodParameters[0] as string);
        }

        /// <summary>
        /// Makes a loaded project (from the project store) the container's project: every node is
        /// given the container again, the DTMs are looked up in the catalog, registered by their
        /// tags and created with their saved data.
        /// </summary>
        internal bool InternalLoadProject(IProject fdtProject)
        {
            // The failure is logged before the exception is thrown, so it appears in the trace
            // even if the caller catches it.
            if (fdtProject == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Project", TraceEventType.Error);
                throw new ArgumentNullException("fdtProject");
            }
            // Loading is raised before any state changes, and the old tag entries are then dropped
            // so that only nodes of this project are registered.
            OnProjectLoading(new ProjectLoadingEventArgs(fdtProject));
            systemTagDtmProxyTable.Clear();
            idTagDtmProxyTable.Clear();
            // Unlike InternalCreateProject, the field is set before any node is initialized, so
            // the container already reports the loaded project while the nodes run. The cast that
            // follows throws InvalidCastException for an IProject that is not a ProjectNode.
            project = fdtProject;
            ((ProjectNode)fdtProject).InternalInitialize(this, true, false);
            fdtProject.Initialize(this, true);

            bool success = true;
            // Breadth-first order yields a parent before its children, which the usability rules
            // below rely on, because each child reads Parent.IsUsable after that value has been
            // set.
            IList<IProjectNode> nodes = TreeMethods.TraversingTree(fdtProject, SearchType.BreadthFirst, NodeOrder.BfsNode, resourceManager);
            foreach (IProjectNode node in nodes)
            {
                ProjectNode projectNode = node as ProjectNode;
                // The root was initialized above, and nodes that are not ProjectNode are skipped
                // entirely.
                if (projectNode == null || node == fdtProject)
                {
                    continue;
                }
                projectNode.InternalInitialize(this, true, false);
                // A channel only takes over its parent's usability. It is not registered in either
                // table and has nothing to load.
                if (projectNode is FdtChannelProxy)
                {
                    projectNode.IsUsable = projectNode.Parent.IsUsable;
                    continue;
                }
                DtmProxy dtmProxy = projectNode as DtmProxy;
                if (dtmProxy == null)
                {
                    continue;
                }
                // Usability is the saved value ANDed with installed and a usable parent. For
                // example, a DTM saved as usable and found in the catalog, whose parent is
                // unusable, becomes unusable, and so does every DTM below it.
                dtmProxy.IsInstalled = dtmCatalog.Contains(dtmProxy);
                dtmProxy.IsUsable = dtmProxy.IsInstalled && dtmProxy.Parent != null && dtmProxy.Parent.IsUsable && dtmProxy.IsUsable;
                // A later proxy with the same system tag replaces an earlier entry. Id tags are
                // registered only when present.
                systemTagDtmProxyTable[dtmProxy.SystemTag] = dtmProxy;
                if (dtmProxy.IdTag != null)
                {
                    idTagDtmProxyTable[dtmProxy.IdTag] = dtmProxy;
                }
                // Only usable proxies without an instance are created, using their saved data. A
                // failed load clears success but does not stop the loop; unusable DTMs stay
                // registered but are not created.
                if (dtmProxy.IsUsable && dtmProxy.EncapsulatedObject == null && !dtmProxy.Load(null, fdtProject))
                {
                    success = false;
                }
            }
            // The dirty flag is re-enabled in a separate pass, after every node has been
            // initialized and loaded, so no node has it re-enabled while the loop above is still
            // changing the tree.
            foreach (IProjectNode node in nodes)
            {
                ProjectNode projectNode = node as ProjectNode;
                if (projectNode != null)
                {
                    projectNode.disableIsDirty = false;
                }
            }
            // Loaded carries the overall success flag, and TopologyChanged follows so views
            // rebuild over the new tree.
            OnProjectLoaded(new ProjectLoadedEventArgs(fdtProject, success));
            OnTopologyChanged(new TopologyChangedEventArgs(fdtProject));
            return success;
        }

        /// <summary>
        /// Releases the DTMs of the project, the deepest first: each is disconnected and asked to
        /// prepare its release, unless silent, and then let go.
        /// </summary>
        private bool CloseAllDtmInstances(IProject fdtProject, bool silent)
        {
            // A null project counts as closed successfully.
            if (fdtProject == null)
            {
                return true;
            }
            foreach (IProjectNode node in TreeMethods.TraversingTree(fdtProject, SearchType.BreadthFirst, NodeOrder.DownFirst, resourceManager))
            {
                DtmProxy dtmProxy = node as DtmProxy;
                // The project node and proxies with no live instance are skipped, so proxies that
                // were never created are not touched.
                if (dtmProxy == null || node == fdtProject || dtmProxy.EncapsulatedObject == null)
                {
                    continue;
                }
                // In silent mode only DestroyInstance runs, with no disconnect and no release
                // preparation. Otherwise offline DTMs are not disconnected.
                if (!silent)
                {
                    if (dtmProxy.DtmState != DtmState.Offline)
                    {
                        dtmProxy.Disconnect();
                    }
                    FdtMethodWrapper.DtmPrepareToRelease(dtmProxy);
                }
                dtmProxy.DestroyInstance();
            }
            // The tables are emptied only when the closed project is the current one. Closing any
            // other project leaves the lookups intact. The method always returns true.
            if (fdtProject == project)
            {
                systemTagDtmProxyTable.Clear();
                idTagDtmProxyTable.Clear();
            }
            return true;
        }

        /// <summary>
        /// Looks every DTM of the project up in the catalog; the DTMs that the catalog lacks are
        /// the result.
        /// </summary>
        private void VerrifyProject(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // When the argument is not an IProject, the result is an empty list and no progress is
            // reported.
            IList<IDtmProxy> missingDtmProxies = new List<IDtmProxy>();
            IProject verifiedProject = e.Argument as IProject;
            if (verifiedProject != null)
            {
                IList<IProjectNode> nodes = TreeMethods.TraversingTree(verifiedProject, SearchType.BreadthFirst, NodeOrder.BfsNode, resourceManager);
                for (int i = 0; i < nodes.Count; i++)
                {
                    // On cancellation the method returns without setting e.Result and without
                    // resetting currentProgressedDtmProxy.
                    if (backgroundWorker != null && backgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    DtmProxy dtmProxy = nodes[i] as DtmProxy;
                    if (dtmProxy == null || nodes[i] == verifiedProject)
                    {
                        continue;
                    }
                    // The proxy being checked is published in the shared field while its catalog
                    // lookup runs.
                    currentProgressedDtmProxy = dtmProxy;
                    dtmProxy.IsInstalled = dtmCatalog.Contains(dtmProxy);
                    if (!dtmProxy.IsInstalled)
                    {
                        missingDtmProxies.Add(dtmProxy);
                    }
                    // The percent uses the node's index among all nodes, including the project and
                    // channels, but is reported only for DTMs, so it can jump. For example, with
                    // four nodes, a DTM at index 1 reports 50.
                    ReportProgress(backgroundWorker, (i + 1) * 100 / nodes.Count, dtmProxy.Name);
                }
            }
            currentProgressedDtmProxy = null;
            e.Result = missingDtmProxies;
        }

        /// <summary>
        /// After the catalog changed, every DTM of the project is marked installed or not.
        /// </summary>
        private void SynchronizeProjectWithUpdatedDtmCatalog()
        {
            // Without a project there is nothing to synchronize.
            if (project == null)
            {
                return;
            }
            foreach (IProjectNode node in TreeMethods.TraversingTree(project, SearchType.BreadthFirst, NodeOrder.BfsNode, resourceManager))
            {
                DtmProxy dtmProxy = node as DtmProxy;
                if (dtmProxy != null && node != project)
                {
                    // Only IsInstalled is refreshed here. IsUsable is left as it was, unlike
                    // during loading.
                    dtmProxy.IsInstalled = dtmCatalog.Contains(dtmProxy);
                }
            }
        }

        #endregion

        #region Catalog

        /// <summary>
        /// Rebuilds the catalog from the DTMs installed with the application (DTMs/dtms.xml):
        /// each DTM is created, asked for its information, and each of its device types becomes a
        /// catalog entry. A DTM of the catalog filter is left out.
        /// </summary>
        private void UpdateCatalog(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // A copy of the current entries is taken before anything changes, and CatalogUpdating
            // is raised with the old types.
            backupDtmCatalog = new List<IDtmProxy>(dtmCatalog.DtmTypes);
            OnCatalogUpdating(new CatalogUpdatingEventArgs(dtmCatalog.DtmTypes));

            // The relative path is resolved against the application's base directory, with
            // backslashes converted to the platform separator. A missing file falls back to a
            // default-constructed configuration instead of failing.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DtmsXmlRelativeFilePath.Replace('\\', Path.DirectorySeparatorChar));
            DtmsConfiguration dtmsConfiguration = File.Exists(path) ? DtmsConfiguration.InitFromFile(path) : new DtmsConfiguration();
            List<IDtmProxy> dtmTypes = new List<IDtmProxy>();
            for (int i = 0; i < dtmsConfiguration.DTMs.Count; i++)
            {
                // Cancellation returns before LoadCatalog, so the catalog keeps its old contents
                // and e.Result stays unset.
                if (backgroundWorker != null && backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                DtmConfiguration dtmConfiguration = dtmsConfiguration.DTMs[i];
                if (!SpecialProgIdMatch(dtmConfiguration.ProgId, true))
                {
                    dtmTypes.AddRange(GetCatalogEntries(dtmConfiguration));
                }
                // For example, with three DTMs the reported percents are 33, 66 and 100 by integer
                // division.
                ReportProgress(backgroundWorker, (i + 1) * 100 / dtmsConfiguration.DTMs.Count, dtmConfiguration.ProgId);
            }
            currentProgressedDtmProxy = null;
            // The catalog is replaced in one call, only after every DTM has been read.
            dtmCatalog.LoadCatalog(dtmTypes);
            e.Result = dtmTypes;
        }

        /// <summary>
        /// Adds the device types of one DTM (by its ProgID, as dtms.xml lists it) to the catalog.
        /// </summary>
        private void DoAddDtmToCatalog(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // The backup copy is taken before the catalog is changed, the same as for a full
            // update.
            string progId = e.Argument as string;
            backupDtmCatalog = new List<IDtmProxy>(dtmCatalog.DtmTypes);
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DtmsXmlRelativeFilePath.Replace('\\', Path.DirectorySeparatorChar));
            DtmConfiguration dtmConfiguration = null;
            if (File.Exists(path))
            {
                // The ProgID is matched ignoring case, and the first matching entry of dtms.xml is
                // used.
                dtmConfiguration = DtmsConfiguration.InitFromFile(path).DTMs.Find(d => string.Equals(d.ProgId, progId, StringComparison.OrdinalIgnoreCase));
            }
            if (dtmConfiguration == null)
            {
                // An unlisted ProgID still gets a configuration with the Dtm and Device
                // categories; its other settings stay at their defaults.
                dtmConfiguration = new DtmConfiguration { ProgId = progId, ImplementedCategories = DtmCategories.Dtm | DtmCategories.Device };
            }
            List<IDtmProxy> dtmTypes = new List<IDtmProxy>(dtmCatalog.DtmTypes);
            // Existing entries with this ProgID are removed first, so adding it again replaces
            // them instead of duplicating them. If the DTM cannot be created, the old entries are
            // gone and none are added.
            dtmTypes.RemoveAll(d => string.Equals(d.ProgId, progId, StringComparison.OrdinalIgnoreCase));
            dtmTypes.AddRange(GetCatalogEntries(dtmConfiguration));
            // A single step, reported as 100 percent.
            ReportProgress(backgroundWorker, 100, progId);
            currentProgressedDtmProxy = null;
            dtmCatalog.LoadCatalog(dtmTypes);
            e.Result = dtmTypes;
        }

        private IList<IDtmProxy> GetCatalogEntries(DtmConfiguration dtmConfiguration)
        {
            List<IDtmProxy> entries = new List<IDtmProxy>();
            // A temporary proxy is created for reading the DTM's information and is published as
            // the proxy in progress.
            DtmProxy dtmProxy = new DtmProxy(this, dtmConfiguration.ProgId, true);
            dtmProxy.ClassId = dtmConfiguration.ClassId;
            currentProgressedDtmProxy = dtmProxy;
            // On a failed creation a warning is logged and an empty list is returned. This return
            // comes before the try block, so DtmRelease is not called for it.
            if (!FdtMethodWrapper.DtmCreateComInstance(dtmProxy, false) || dtmProxy.EncapsulatedObject == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.UpdateCatalog.DtmNotCreated", dtmConfiguration.ProgId, TraceEventType.Warning);
                return entries;
            }
            try
            {
                XmlNamespaceManager namespaceManager;
                string dtmInformation;
                XmlNodeList deviceTypes = FdtMethodWrapper.GetXmlNodes(this, dtmProxy, out namespaceManager, out dtmInformation);
                ImplementedCategories implementedCategories = new ImplementedCategories(dtmConfiguration.ImplementedCategories);
                bool isDevice = (dtmConfiguration.ImplementedCategories & DtmCategories.Device) != 0;
                // The type is chosen from the categories: a communication DTM that is also a
                // device is a gateway, a communication DTM alone is a communication DTM, and
                // anything else is a device DTM. For example, the fallback Dtm|Device
                // configuration gives a gateway only if its categories count as communication.
                DtmType dtmType = implementedCategories.IsCommunicationDtm ? (isDevice ? DtmType.GatewayDtm : DtmType.CommunicationDtm) : DtmType.DeviceDtm;
                if (deviceTypes != null)
                {
                    foreach (XmlNode deviceType in deviceTypes)
                    {
                        // Each device-type node becomes its own entry, and all entries share the
                        // information parsed from the same string and the same DtmType.
                        DtmProxy entry = FdtMethodWrapper.GetDtmType(this, dtmProxy, deviceType, namespaceManager, implementedCategories, dtmConfiguration.Version, dtmConfiguration.ThreadingModel);
                        entry.DtmInfo = FdtMethodWrapper.GetDtmInfo(dtmInformation);
                        entry.DtmType = dtmType;
                        FdtMethodWrapper.SetSupportedInterfaces(entry, dtmProxy);
                        entries.Add(entry);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception is logged, and the entries added before it are still returned.
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Error.UpdateCatalog.Failed", exception.Message, TraceEventType.Error);
            }
            finally
            {
                // The temporary instance is released whether parsing succeeded or threw.
                FdtMethodWrapper.DtmRelease(dtmProxy);
            }
            return entries;
        }

        #endregion

        #region Online operations

        private void ConnectProject(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // Runs top-down, so parents come before their children. DTMs that are already online
            // count as success through short-circuiting, and only offline ones call Connect.
            e.Result = ForEachDtm(backgroundWorker, e, false, dtmProxy => dtmProxy.DtmState != DtmState.Offline || dtmProxy.Connect());
        }

        private void Connect(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            IProjectNode projectNode = e.Argument as IProjectNode;
            // A missing or non-node argument gives false, but progress is still reported as 100
            // with an empty name.
            bool result = projectNode != null && projectNode.Connect();
            ReportProgress(backgroundWorker, 100, projectNode == null ? string.Empty : projectNode.Name);
            e.Result = result;
        }

        private void DisConnectProject(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // Runs bottom-up. DTMs that are already offline, or that have no instance, count as
            // success without a call.
            e.Result = ForEachDtm(backgroundWorker, e, true, dtmProxy => dtmProxy.DtmState == DtmState.Offline || dtmProxy.EncapsulatedObject == null || dtmProxy.Disconnect());
        }

        /// <summary>
        /// Uploads the parameters of the DTMs of the node's subtree from their devices, one after
        /// the other, each to its end.
        /// </summary>
        private void UploadParameters(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // When Upload returns false the wait is skipped; otherwise the wait's result decides
            // that DTM's success. The cancel flag is cleared after ForEachDtm returns, including
            // after a cancellation, but not if an exception escapes.
            e.Result = ForEachDtm(backgroundWorker, e, false, dtmProxy => dtmProxy.Upload() && dtmProxy.WaitForOnlineParameterTransfer(DtmProxy.OnlineOperationTimeout));
            canCancelUploadParameters = false;
        }

        private void DownloadParameters(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            // The same as the upload, with Download; here the download cancel flag is cleared
            // afterwards.
            e.Result = ForEachDtm(backgroundWorker, e, false, dtmProxy => dtmProxy.Download() && dtmProxy.WaitForOnlineParameterTransfer(DtmProxy.OnlineOperationTimeout));
            canCancelDownloadParameters = false;
        }

        /// <summary>
        /// Runs the operation for the DTMs of the node's subtree (the node being a DTM, a channel
        /// or the project), from the top or, with bottomUp, from the deepest; false when one
        /// failed.
        /// </summary>
        private bool ForEachDtm(BackgroundWorker backgroundWorker, DoWorkEventArgs e, bool bottomUp, Func<DtmProxy, bool> operation)
        {
            // An argument that is not a node means the whole project. Without a project the result
            // is false and nothing is reported.
            IProjectNode root = e.Argument as IProjectNode ?? project;
            if (root == null)
            {
                return false;
            }
            // The list is built before anything runs, so the count used for the percent is fixed.
            // The project root and unusable DTMs are left out.
            List<DtmProxy> dtmProxies = new List<DtmProxy>();
            foreach (IProjectNode node in TreeMethods.TraversingTree(root, SearchType.BreadthFirst, bottomUp ? NodeOrder.DownFirst : NodeOrder.BfsNode, resourceManager))
            {
                DtmProxy dtmProxy = node as DtmProxy;
                if (dtmProxy != null && !(node is IProject) && dtmProxy.IsUsable)
                {
                    dtmProxies.Add(dtmProxy);
                }
            }
            bool result = true;
            // A failing DTM does not stop the loop. Cancellation is checked only between
            // operations and returns false with e.Cancel set.
            for (int i = 0; i < dtmProxies.Count; i++)
            {
                if (backgroundWorker != null && backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return false;
                }
                if (!operation(dtmProxies[i]))
                {
                    result = false;
                }
                // For example, with four DTMs the reported percents are 25, 50, 75 and 100.
                ReportProgress(backgroundWorker, (i + 1) * 100 / dtmProxies.Count, dtmProxies[i].Name);
            }
            return result;
        }

        /// <summary>
        /// BackgroundWorker.ReportProgress throws InvalidOperationException when
        /// WorkerReportsProgress is false, so that case is skipped. A null worker means the body
        /// was called directly.
        /// </summary>
        private static void ReportProgress(BackgroundWorker backgroundWorker, int percent, string state)
        {
            if (backgroundWorker != null && backgroundWorker.WorkerReportsProgress)
            {
                backgroundWorker.ReportProgress(percent, state);
            }
        }

        #endregion

        #region Events of the managers and workers

        private void AttachCatalogEvents()
        {
            // The status check prevents subscribing twice. With no catalog the status stays
            // NoEventsAttached, so a later attach can still succeed.
            if (catalogEventAttachStatus == EventAttachStatus.NoEventsAttached && dtmCatalog != null)
            {
                dtmCatalog.CatalogChanging += dtmCatalog_CatalogChanging;
                dtmCatalog.CatalogChanged += dtmCatalog_CatalogChanged;
                catalogEventAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachCatalogEvents()
        {
            // This detaches from the catalog currently held, which InternalInitialize relies on
            // before replacing it.
            if (catalogEventAttachStatus == EventAttachStatus.EventsAttached && dtmCatalog != null)
            {
                dtmCatalog.CatalogChanging -= dtmCatalog_CatalogChanging;
                dtmCatalog.CatalogChanged -= dtmCatalog_CatalogChanged;
                catalogEventAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        private void AttachUIControlManagerEvents()
        {
            // Guarded only by the status field, so handlers are added once per attach or detach
            // cycle.
            if (uiManagerEventAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                uiControlManager.ShowModalDialog += uiControlManager_OnShowModalDialog;
                uiControlManager.ActiveXControlOpened += uiControlManager_OnActiveXControlOpened;
                uiControlManager.ActiveXControlPreOpen += uiControlManager_OnActiveXControlPreOpen;
                uiControlManager.ActiveXControlClosing += uiControlManager_ActiveXControlClosing;
                uiControlManager.ActiveXControlClosed += UiControlManager_OnActiveXControlClosed;
                uiManagerEventAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachUIControlManagerEvents()
        {
            if (uiManagerEventAttachStatus == EventAttachStatus.EventsAttached)
            {
                uiControlManager.ShowModalDialog -= uiControlManager_OnShowModalDialog;
                uiControlManager.ActiveXControlOpened -= uiControlManager_OnActiveXControlOpened;
                uiControlManager.ActiveXControlPreOpen -= uiControlManager_OnActiveXControlPreOpen;
                uiControlManager.ActiveXControlClosing -= uiControlManager_ActiveXControlClosing;
                uiControlManager.ActiveXControlClosed -= UiControlManager_OnActiveXControlClosed;
                uiManagerEventAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        private void AttachDtmManagerEvents()
        {
            // Guarded only by the status field, the same as the UI manager wiring.
            if (dtmManagerEventAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                dtmManager.TopologyChanged += dtmManager_TopologyChanged;
                dtmManager.ProjectNodeNameChanged += dtmManager_ProjectNodeNameChanged;
                dtmManagerEventAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachDtmManagerEvents()
        {
            if (dtmManagerEventAttachStatus == EventAttachStatus.EventsAttached)
            {
                dtmManager.TopologyChanged -= dtmManager_TopologyChanged;
                dtmManager.ProjectNodeNameChanged -= dtmManager_ProjectNodeNameChanged;
                dtmManagerEventAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Attaches the worker's three handlers once, and records it in the status.
        /// </summary>
        private static void AttachWorkerEvents(BackgroundWorker worker, ref EventAttachStatus status, DoWorkEventHandler doWork, ProgressChangedEventHandler progressChanged, RunWorkerCompletedEventHandler completed)
        {
            // The status is passed by ref so that each worker keeps its own flag field. A null
            // worker leaves the status unchanged.
            if (worker != null && status == EventAttachStatus.NoEventsAttached)
            {
                worker.DoWork += doWork;
                worker.ProgressChanged += progressChanged;
                worker.RunWorkerCompleted += completed;
                status = EventAttachStatus.EventsAttached;
            }
        }

        private static void DetachWorkerEvents(BackgroundWorker worker, ref EventAttachStatus status, DoWorkEventHandler doWork, ProgressChangedEventHandler progressChanged, RunWorkerCompletedEventHandler completed)
        {
            // Removal works only when the same handler methods are passed as when attaching, which
            // the wrappers below ensure.
            if (worker != null && status == EventAttachStatus.EventsAttached)
            {
                worker.DoWork -= doWork;
                worker.ProgressChanged -= progressChanged;
                worker.RunWorkerCompleted -= completed;
                status = EventAttachStatus.NoEventsAttached;
            }
        }

        private void AttachVerifyProjectBackgroundWorkerEvents()
        {
            // Each wrapper pairs one worker with its own status field and its three handlers.
            AttachWorkerEvents(verifyProjectBackgroundWorker, ref verifyProjectBackgroundWorkerEventAttachStatus, verifyProjectBackgroundWorker_DoWork, verifyProjectBackgroundWorker_ProgressChanged, verifyProjectBackgroundWorker_RunWorkerCompleted);
        }

        private void DetachVerifyProjectBackgroundWorkerEvents()
        {
            DetachWorkerEvents(verifyProjectBackgroundWorker, ref verifyProjectBackgroundWorkerEventAttachStatus, verifyProjectBackgroundWorker_DoWork, verifyProjectBackgroundWorker_ProgressChanged, verifyProjectBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachConnectProjectBackgroundWorkerEvents()
        {
            AttachWorkerEvents(connectProjectBackgroundWorker, ref connectProjectBackgroundWorkerEventAttachStatus, connectProjectBackgroundWorker_DoWork, connectProjectBackgroundWorker_ProgressChanged, connectProjectBackgroundWorker_RunWorkerCompleted);
        }

        private void DetachConnectProjectBackgroundWorkerEvents()
        {
            DetachWorkerEvents(connectProjectBackgroundWorker, ref connectProjectBackgroundWorkerEventAttachStatus, connectProjectBackgroundWorker_DoWork, connectProjectBackgroundWorker_ProgressChanged, connectProjectBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachConnectBackgroundWorkerEvents()
        {
            AttachWorkerEvents(connectBackgroundWorker, ref connectBackgroundWorkerEventAttachStatus, connectBackgroundWorker_DoWork, connectBackgroundWorker_ProgressChanged, connectBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachDisConnectProjectBackgroundWorkerEvents()
        {
            AttachWorkerEvents(disconnectProjectBackgroundWorker, ref disconnectProjectBackgroundWorkerEventAttachStatus, disconnectProjectBackgroundWorker_DoWork, disconnectProjectBackgroundWorker_ProgressChanged, disconnectProjectBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachUpdateCatalogBackgroundWorkerEvents()
        {
            AttachWorkerEvents(updateCatalogBackgroundWorker, ref updateCatalogBackgroundWorkerEventAttachStatus, updateCatalogBackgroundWorker_DoWork, updateCatalogBackgroundWorker_ProgressChanged, updateCatalogBackgroundWorker_RunWorkerCompleted);
        }

        private void DetachUpdateCatalogBackgroundWorkerEvents()
        {
            DetachWorkerEvents(updateCatalogBackgroundWorker, ref updateCatalogBackgroundWorkerEventAttachStatus, updateCatalogBackgroundWorker_DoWork, updateCatalogBackgroundWorker_ProgressChanged, updateCatalogBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachAddDtmToCatalogBackgroundWorkerEvents()
        {
            AttachWorkerEvents(addDtmToCatalogBackgroundWorker, ref addDtmToCatalogBackgroundWorkerEventAttachStatus, addDtmToCatalogBackgroundWorker_DoWork, addDtmToCatalogBackgroundWorker_ProgressChanged, addDtmToCatalogBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachUploadParametersBackgroundWorkerEvents()
        {
            AttachWorkerEvents(uploadParametersBackgroundWorker, ref uploadParametersBackgroundWorkerEventAttachStatus, uploadParametersBackgroundWorker_DoWork, uploadParametersBackgroundWorker_ProgressChanged, uploadParametersBackgroundWorker_RunWorkerCompleted);
        }

        private void DetachUploadParametersBackgroundWorkerEvents()
        {
            DetachWorkerEvents(uploadParametersBackgroundWorker, ref uploadParametersBackgroundWorkerEventAttachStatus, uploadParametersBackgroundWorker_DoWork, uploadParametersBackgroundWorker_ProgressChanged, uploadParametersBackgroundWorker_RunWorkerCompleted);
        }

        private void AttachDownloadParametersBackgroundWorkerEvents()
        {
            AttachWorkerEvents(downloadParametersBackgroundWorker, ref downloadParametersBackgroundWorkerEventAttachStatus, downloadParametersBackgroundWorker_DoWork, downloadParametersBackgroundWorker_ProgressChanged, downloadParametersBackgroundWorker_RunWorkerCompleted);
        }

        #endregion
    }
}
