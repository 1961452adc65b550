/*
 * The abstract base of every project tree node keeps two kinds of state: the serialized tree data
 * (parent, children, bus categories, names, tags, flags) and the non-serialized links to the
 * container, its resource and method execution managers and the live object, which
 * InternalInitialize sets again, for the whole subtree when asked. The public Can* checks pass to
 * internal virtual helpers that mostly return false here, so a subclass turns an operation on by
 * overriding its helper. CanAdd differs: it matches the child's required bus categories against
 * this node's own. Remove goes through the method execution manager when that asks for it, and
 * otherwise calls InternalRemove directly. The tree queries walk the subtree breadth-first through
 * TreeMethods.
 */
namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Resources;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.Manager;

    /// <summary>
    /// Base of every node of the project tree (project, DTM, channel, process channel): its names,
    /// its place in the tree, its bus categories and the checks that the operations ask first.
    /// The tree is saved with the project; the container, its managers and the live DTM objects
    /// are not, and are given back by InternalInitialize after loading.
    /// </summary>
    [Serializable]
    public abstract class ProjectNode : IProjectNode
    {
        #region Fields

        /// <summary>
        /// One trace source for all nodes; being static, it is never part of a serialized node.
        /// </summary>
        internal static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.ObjectModel", SourceLevels.Error);

        /// <summary>
        /// The four NonSerialized fields are null after deserialization until InternalInitialize or
        /// a constructor sets them; GetString copes with a null resourceManager by returning the
        /// key.
        /// </summary>
        [NonSerialized]
        internal ResourceManager resourceManager;
        [NonSerialized]
        internal MethodExecutionManager methodExecutionManager;
        [NonSerialized]
        internal ISyritiaFdtContainer syritiaFdtContainer;
        [NonSerialized]
        internal object encapsulatedObject;

        /// <summary>
        /// The parent link and child list are serialized with the node, so a saved subtree keeps
        /// its shape; the field initializers give every new node empty lists.
        /// </summary>
        internal IProjectNode parent;
        internal List<IProjectNode> children = new List<IProjectNode>();
        internal List<IBusCategory> busCategories = new List<IBusCategory>();
        internal List<string> supportedLanguages = new List<string>();

        internal string name;
        internal string originalName;
        internal string notes;
        internal string version;
        internal string vendor;
        internal string date;
        internal string progId;
        internal string classId;
        internal string dataSetId;
        internal string systemTag;
        internal object idTag;
        internal Icon icon;
        internal string iconName;
        internal string overIconName;
        internal string tooltip;
        /// <summary>
        /// A node starts usable; CanAddAny answers with this flag alone.
        /// </summary>
        internal bool isUsable = true;
        internal bool isNodeExpanded = true;
        internal bool isDirty;
        /// <summary>
        /// Not serialized, so a loaded node accepts dirty marks until InternalInitialize is called
        /// with disableIsDirty set.
        /// </summary>
        [NonSerialized]
        internal bool disableIsDirty;

        #endregion

        #region Construction

        /// <summary>
        /// Each node gets a fresh GUID as its system tag; the owner and name constructors chain
        /// here, while the copy constructor sets the tag itself.
        /// </summary>
        protected ProjectNode()
        {
            this.systemTag = Guid.NewGuid().ToString();
        }

        protected ProjectNode(ISyritiaFdtContainer owner)
            : this()
        {
            // No children exist yet, so the subtree flag is false; a new node is not in loading
            // mode.
            InternalInitialize(owner, false, false);
        }

        protected ProjectNode(ISyritiaFdtContainer owner, string name)
            : this(owner)
        {
            // Setting the fields directly, rather than through Name, keeps the new node from being
            // marked dirty.
            this.name = name;
            this.originalName = name;
        }

        /// <summary>
        /// Copy constructor: the copy gets a new system tag; the children are copied too when
        /// duplicateChildren is set.
        /// </summary>
        protected ProjectNode(ProjectNode projectNode, object idTag, bool duplicateChildren)
            : this(projectNode, idTag, Guid.NewGuid().ToString(), duplicateChildren)
        {
        }

        /// <summary>
        /// This constructor does not chain to the default one, so the system tag is chosen here; a
        /// null or empty tag gets a new GUID. The live object and parent are not copied, so the
        /// copy starts without either and isDirty starts false.
        /// </summary>
        protected ProjectNode(ProjectNode projectNode, object idTag, string systemTag, bool duplicateChildren)
        {
            if (projectNode == null)
            {
                throw new ArgumentNullException("projectNode");
            }
            // The container and managers are shared with the source, not copied, so the copy works
            // at once without InternalInitialize.
            this.resourceManager = projectNode.resourceManager;
            this.methodExecutionManager = projectNode.methodExecutionManager;
            this.syritiaFdtContainer = projectNode.syritiaFdtContainer;
            this.name = projectNode.name;
            this.originalName = projectNode.originalName;
            this.notes = projectNode.notes;
            this.version = projectNode.version;
            this.vendor = projectNode.vendor;
            this.date = projectNode.date;
            this.progId = projectNode.progId;
            this.classId = projectNode.classId;
            this.dataSetId = projectNode.dataSetId;
            this.icon = projectNode.icon;
            this.iconName = projectNode.iconName;
            this.overIconName = projectNode.overIconName;
            this.tooltip = projectNode.tooltip;
            this.isUsable = projectNode.isUsable;
            this.isNodeExpanded = projectNode.isNodeExpanded;
            this.idTag = idTag;
            this.systemTag = string.IsNullOrEmpty(systemTag) ? Guid.NewGuid().ToString() : systemTag;
            // New lists and cloned categories keep a change to the copy's languages or categories
            // from reaching the source node.
            this.supportedLanguages = new List<string>(projectNode.supportedLanguages);
            foreach (IBusCategory busCategory in projectNode.busCategories)
            {
                this.busCategories.Add((IBusCategory)busCategory.Clone());
            }
            if (duplicateChildren)
            {
                foreach (IProjectNode child in projectNode.children)
                {
                    // Clone(true) copies each child's own children too, so the whole subtree is
                    // duplicated; the new Parent makes the copied children point at this copy and
                    // not at the source.
                    IProjectNode copy = (IProjectNode)child.Clone(true);
                    copy.Parent = this;
                    this.children.Add(copy);
                }
            }
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public ISyritiaFdtContainer SyritiaFdtContainer
        {
            get { return this.syritiaFdtContainer; }
            set { this.syritiaFdtContainer = value; }
        }

        [Browsable(false)]
        public ResourceManager ResourceManager
        {
            get { return this.resourceManager; }
        }

        public virtual string Name
        {
            get { return this.name; }
            set
            {
                // Only a real change of name marks the node dirty; assigning the same name again
                // does not.
                if (this.name != value)
                {
                    this.name = value;
                    IsDirty = true;
                }
                // The first name given fills OriginalName when it is still null; later renames
                // leave it alone.
                if (this.originalName == null)
                {
                    this.originalName = value;
                }
            }
        }

        public string OriginalName
        {
            get { return this.originalName; }
            internal set { this.originalName = value; }
        }

        public string Notes
        {
            get { return this.notes; }
            set
            {
                // Unlike Name, any assignment marks the node dirty, even the same text.
                this.notes = value;
                IsDirty = true;
            }
        }

        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        public string Vendor
        {
            get { return this.vendor; }
            set { this.vendor = value; }
        }

        public string Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        [Browsable(false)]
        public ReadOnlyCollection<string> SupportedLanguages
        {
            // Callers get read-only views; the tree itself is changed through the internal lists,
            // as when channel proxies are added to a DTM's children.
            get { return this.supportedLanguages.AsReadOnly(); }
        }

        [Browsable(false)]
        public ReadOnlyCollection<IBusCategory> BusCategories
        {
            get { return this.busCategories.AsReadOnly(); }
        }

        public string ProgId
        {
            get { return this.progId; }
            internal set { this.progId = value; }
        }

        public string ClassId
        {
            get { return this.classId; }
            internal set { this.classId = value; }
        }

        [Browsable(false)]
        public string DataSetId
        {
            get { return this.dataSetId; }
            internal set { this.dataSetId = value; }
        }

        [Browsable(false)]
        public IProjectNode Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        [Browsable(false)]
        public ReadOnlyCollection<IProjectNode> Children
        {
            get { return this.children.AsReadOnly(); }
        }

        [Browsable(false)]
        public bool IsRoot
        {
            // A node without a parent is treated as the root; a copy is a root until its caller
            // sets Parent.
            get { return this.parent == null; }
        }

        [Browsable(false)]
        public object EncapsulatedObject
        {
            get { return this.encapsulatedObject; }
        }

        [Browsable(false)]
        public string SystemTag
        {
            get { return this.systemTag; }
        }

        [Browsable(false)]
        public object IdTag
        {
            get { return this.idTag; }
            internal set { this.idTag = value; }
        }

        [Browsable(false)]
        public Icon Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }

        [Browsable(false)]
        public string IconName
        {
            get { return this.iconName; }
            set { this.iconName = value; }
        }

        [Browsable(false)]
        public string OverIconName
        {
            get { return this.overIconName; }
            set { this.overIconName = value; }
        }

        [Browsable(false)]
        public string Tooltip
        {
            get { return this.tooltip; }
            set { this.tooltip = value; }
        }

        [Browsable(false)]
        public bool IsUsable
        {
            get { return this.isUsable; }
            set { this.isUsable = value; }
        }

        [Browsable(false)]
        public virtual bool IsVisible
        {
            get { return true; }
        }

        [Browsable(false)]
        public bool IsNodeExpanded
        {
            get { return this.isNodeExpanded; }
            set { this.isNodeExpanded = value; }
        }

        /// <summary>
        /// Set when the node changed since the project was saved; ignored while the node is being
        /// loaded (disableIsDirty).
        /// </summary>
        [Browsable(false)]
        public bool IsDirty
        {
            get { return this.isDirty; }
            set
            {
                // Clearing the flag always works; setting it is dropped while disableIsDirty
                // holds. With disableIsDirty true, setting true leaves isDirty unchanged, while
                // setting false still clears it.
                if (!value || !this.disableIsDirty)
                {
                    this.isDirty = value;
                }
            }
        }

        [Browsable(false)]
        public abstract IStateMachine StateMachine { get; }

        #endregion

        #region Initialization

        public virtual void Initialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty)
        {
            InternalInitialize(syritiaFdtContainer, disableIsDirty, false);
        }

        /// <summary>
        /// Gives the node its container, the container's resources and method execution manager.
        /// With initializeChildren set, the whole subtree below is given them too.
        /// </summary>
        internal virtual void InternalInitialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty, bool initializeChildren)
        {
            this.syritiaFdtContainer = syritiaFdtContainer;
            this.disableIsDirty = disableIsDirty;
            // The managers are taken only from the concrete container class; any other
            // ISyritiaFdtContainer leaves the previous managers in place, which are null on a
            // freshly loaded node.
            SyritiaFdtContainer container = syritiaFdtContainer as SyritiaFdtContainer;
            if (container != null)
            {
                this.resourceManager = container.ResourceManager;
                this.methodExecutionManager = container.MethodExecutionManager;
            }
            // A null child list is replaced so that the loop below and the tree queries never meet
            // null.
            if (this.children == null)
            {
                this.children = new List<IProjectNode>();
            }
            if (initializeChildren)
            {
                // Each descendant gets the same container and loading flag and passes them on in
                // turn.
                foreach (IProjectNode child in this.children)
                {
                    ProjectNode node = child as ProjectNode;
                    if (node != null)
                    {
                        node.InternalInitialize(syritiaFdtContainer, disableIsDirty, true);
                    }
                }
            }
        }

        #endregion

        #region Checks before operations

        public virtual bool CanAddAny(ref string reason)
        {
            return this.IsUsable;
        }

        /// <summary>
        /// A null reason becomes empty before the helper runs; the child's categories are copied
        /// into a list that the helper may change.
        /// </summary>
        public virtual bool CanAdd(IProjectNode child, ref string reason)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }
            if (reason == null)
            {
                reason = string.Empty;
            }
            IList<IBusCategory> childBusCategories = new List<IBusCategory>(child.BusCategories);
            return CanAddHelperMethod(childBusCategories, ref reason);
        }

        public bool CanRemove(IProjectNode node, ref string reason)
        {
            return CanRemoveHelperMethod(node, ref reason);
        }

        public virtual bool CanMove(IProjectNode child, IProjectNode newParent, ref string reason)
        {
            // Called on the child's current parent: the child must be a direct child here and the
            // new parent must accept it; with short-circuiting, the reason comes from the first
            // check that fails.
            return newParent != null && CanRemove(child, ref reason) && newParent.CanAdd(child, ref reason);
        }

        public bool CanRename(ref string reason)
        {
            return CanRenameHelperMethod(ref reason);
        }

        public bool CanCut(ref string reason)
        {
            // Needs copying to be allowed and the parent to allow removal, so a root node can
            // never be cut.
            return CanCopyHelperMethod(ref reason) && this.parent != null && this.parent.CanRemove(this, ref reason);
        }

        public bool CanCopy(ref string reason)
        {
            return CanCopyHelperMethod(ref reason);
        }

        public bool CanPaste(ref string reason)
        {
            // The clipboard node is only known through the concrete container class; without one,
            // or with an empty clipboard, pasting is refused without a reason.
            SyritiaFdtContainer container = this.syritiaFdtContainer as SyritiaFdtContainer;
            IProjectNode clipboardNode = container == null ? null : container.InternalClipboardNode;
            return clipboardNode != null && CanAdd(clipboardNode, ref reason);
        }

        public bool CanConnect(ref string reason)
        {
            return CanConnectHelperMethod(ref reason);
        }

        public bool CanDisconnect(ref string reason)
        {
            return CanDisconnectHelperMethod(ref reason);
        }

        public bool CanUpload(ref string reason)
        {
            return CanUploadHelperMethod(ref reason);
        }

        public bool CanDownload(ref string reason)
        {
            return CanDownloadHelperMethod(ref reason);
        }

        public bool CanAbort(ref string reason)
        {
            return CanAbortHelperMethod(ref reason);
        }

        public bool CanDiagnosis(ref string reason)
        {
            return CanDiagnosisHelperMethod(ref reason);
        }

        public bool CanScanTopology(ref string reason)
        {
            return CanScanTopologyHelperMethod(ref reason);
        }

        public bool CanScanTopology2(ref string reason)
        {
            return CanScanTopologyHelperMethod2(ref reason);
        }

        /// <summary>
        /// A child fits when one of its bus categories requires a bus that this node offers.
        /// </summary>
        internal virtual bool CanAddHelperMethod(IList<IBusCategory> childBusCategories, ref string reason)
        {
            // Only required categories count, and the first match decides. A child requiring
            // category A and merely supporting B fits a node offering A. A child with no required
            // categories, or none at all, never fits.
            foreach (IBusCategory childCategory in childBusCategories)
            {
                if (!childCategory.Required)
                {
                    continue;
                }
                foreach (IBusCategory category in this.busCategories)
                {
                    if (category.BusCategoryValue == childCategory.BusCategoryValue)
                    {
                        return true;
                    }
                }
            }
            // The reason is overwritten only on failure, with the resource text or else the key
            // itself.
            reason = GetString("ChildNodeBusCategoryNotSupported");
            return false;
        }

        internal virtual bool CanRemoveHelperMethod(IProjectNode childNode, ref string reason)
        {
            // Only direct children can be removed; a deeper descendant fails here just like a null
            // node.
            if (childNode == null || !this.children.Contains(childNode))
            {
                reason = GetString("ChildNodeNotFound");
                return false;
            }
            return true;
        }

        internal virtual bool CanRenameHelperMethod(ref string reason)
        {
            // These defaults deny the operation without setting a reason; subclasses that allow it
            // override the matching helper.
            return false;
        }

        internal virtual bool CanCopyHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanConnectHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanDisconnectHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanUploadHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanDownloadHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanAbortHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanScanTopologyHelperMethod(ref string reason)
        {
            return false;
        }

        internal virtual bool CanScanTopologyHelperMethod2(ref string reason)
        {
            return false;
        }

        internal virtual bool CanDiagnosisHelperMethod(ref string reason)
        {
            return false;
        }

        #endregion

        #region Operations

        public virtual bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved)
        {
            // When a call must run elsewhere, InternalRemove is queued with cutOperation false,
            // and a null result from the queue counts as failure.
            if (this.methodExecutionManager != null && this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] { child, removeChildren, disposeRemoved, false };
                return (bool)(this.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalRemove), methodParameters) ?? false);
            }
            return InternalRemove(child, removeChildren, disposeRemoved, false);
        }

        internal virtual bool InternalRemove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            // Only a DtmProxy that is a direct child is removed; anything else returns false and
            // leaves the dirty flag alone.
            DtmProxy childDevice = child as DtmProxy;
            if (childDevice == null || !this.children.Contains(child))
            {
                return false;
            }
            bool result = FdtMethodWrapper.RemoveChilds(childDevice, removeChildren, disposeRemoved, cutOperation);
            // The node is marked dirty even when RemoveChilds reports failure.
            IsDirty = true;
            return result;
        }

        internal virtual object InternalRemove(object[] methodParameters)
        {
            // The array order is child, removeChildren, disposeRemoved, cutOperation, matching
            // what Remove packs.
            return InternalRemove(methodParameters[0] as IProjectNode, (bool)methodParameters[1], (bool)methodParameters[2], (bool)methodParameters[3]);
        }

        internal virtual object InternalAdd(object[] methodParameters)
        {
            // The base class gives no add operation through the queue; subclasses that add
            // children override this.
            throw new NotSupportedException();
        }

        internal virtual object InternalClone(object[] methodParameters)
        {
            // The array holds idTag first and duplicateChild second.
            return Clone(methodParameters[0], (bool)methodParameters[1]);
        }

        public virtual bool Connect()
        {
            // Connection and transfer operations do nothing on a base node and report failure.
            return false;
        }

        public virtual bool Disconnect()
        {
            return false;
        }

        public virtual int Disconnect(out IDtmProxy cancelledProxy, bool disconnectAll)
        {
            // Always reports no disconnected nodes and no cancelled proxy.
            cancelledProxy = null;
            return 0;
        }

        public virtual bool Upload()
        {
            return false;
        }

        public virtual bool Download()
        {
            return false;
        }

        public virtual bool Abort()
        {
            return false;
        }

        #endregion

        #region Tree queries

        public bool Contains(IProjectNode node)
        {
            // The match uses reference identity; unlike GetChild, no node is skipped, so this node
            // counts if the traversal yields it.
            foreach (IProjectNode item in TreeMethods.TraversingTree(this, SearchType.BreadthFirst, NodeOrder.Normal, this.resourceManager))
            {
                if (item == node)
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(string systemTag)
        {
            // Goes through GetChild, which skips this node, so a node does not contain its own
            // system tag.
            return GetChild(systemTag) != null;
        }

        public bool Contains(NodeType nodeType)
        {
            // Uses the same tree count as CountOfType with inherit, but without taking this node
            // off.
            return TreeMethods.GetNodeCountInTree(this, nodeType, this.resourceManager) > 0;
        }

        /// <summary>
        /// Counts the nodes of the type: the direct children, or with inherit the whole subtree.
        /// </summary>
        public int CountOfType(NodeType nodeType, bool inherit)
        {
            if (inherit)
            {
                int count = TreeMethods.GetNodeCountInTree(this, nodeType, this.resourceManager);
                // The tree count includes this node, so a match of its own type is subtracted: a
                // DTM with two DTM descendants counts 3 and returns 2.
                return GetNodeType() == nodeType ? count - 1 : count;
            }
            int result = 0;
            // Without inherit, only direct children of the type are counted.
            foreach (IProjectNode child in this.children)
            {
                if (child.GetNodeType() == nodeType)
                {
                    result++;
                }
            }
            return result;
        }

        public abstract NodeType GetNodeType();

        /// <summary>
        /// The node of the subtree below with this system tag, or null.
        /// </summary>
        public IProjectNode GetChild(string systemTag)
        {
            // Breadth-first means a node nearer the top wins; if tags repeat, the first one
            // reached is returned.
            foreach (IProjectNode item in TreeMethods.TraversingTree(this, SearchType.BreadthFirst, NodeOrder.Normal, this.resourceManager))
            {
                if (item != this && item.SystemTag == systemTag)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The node of the subtree below with this name, or null.
        /// </summary>
        public IProjectNode GetChild(ref string name)
        {
            foreach (IProjectNode item in TreeMethods.TraversingTree(this, SearchType.BreadthFirst, NodeOrder.Normal, this.resourceManager))
            {
                // The comparison is ordinal and case-sensitive; the name passed by reference is
                // not changed.
                if (item != this && item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        public bool HasChildren()
        {
            return this.children.Count > 0;
        }

        #endregion

        #region Release and copy

        public virtual void DisposeEncapsulatedObject()
        {
            // The base just drops the reference; subclasses holding live DTM objects can override
            // this to release them.
            this.encapsulatedObject = null;
        }

        public void Dispose()
        {
            // Only the managed path exists; there is no finalizer to suppress.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeEncapsulatedObject();
            }
        }

        public virtual object Clone()
        {
            // A plain Clone copies the whole subtree and keeps this node's id tag.
            return Clone(this.idTag, true);
        }

        public virtual object Clone(bool duplicateChild)
        {
            return Clone(this.idTag, duplicateChild);
        }

        public abstract object Clone(object idTag, bool duplicateChild);

        public virtual object Clone(object idTag, string systemTag, bool duplicateChild)
        {
            // The base ignores the requested system tag, so the copy gets a new one; subclasses
            // can override to keep it.
            return Clone(idTag, duplicateChild);
        }

        #endregion

        /// <summary>
        /// A text of the container's resources, or the key where there is none.
        /// </summary>
        internal string GetString(string key)
        {
            string text = null;
            try
            {
                // A missing resource manager, a missing resource or an empty text all give back
                // the key, so a reason is never empty: with no resources, "ChildNodeNotFound" is
                // returned as it stands.
                text = this.resourceManager == null ? null : this.resourceManager.GetString(key);
            }
            catch (MissingManifestResourceException)
            {
            }
            return string.IsNullOrEmpty(text) ? key : text;
        }

        public override string ToString()
        {
            // Falls back to the type name when the node has no name.
            return this.name ?? base.ToString();
        }
    }
}
