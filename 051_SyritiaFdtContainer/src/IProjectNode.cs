/*
 * Contract for each node of the project tree. It covers identity and display data, the parent and
 * its children, a state machine, and the operations a tree offers: add, remove, move, rename, cut,
 * copy, paste, connect, upload, download, abort, diagnosis and scan. Each operation has a Can*
 * check that returns a bool and an explanation through a ref string. Initialize takes the
 * container the node belongs to, which is also reachable through the settable SyritiaFdtContainer
 * property.
 */
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Defines the interface for a project node
    /// </summary>
    public interface IProjectNode : IDisposable, ICloneable
    {
        ISyritiaFdtContainer SyritiaFdtContainer { get; set; }

        string Name { get; set; }
        string OriginalName { get; }
        string Notes { get; set; }
        string Version { get; set; }
        string Vendor { get; set; }
        string Date { get; set; }
        /// <summary>
        /// 2.2 - SupportedLanguages
        /// </summary>
        ReadOnlyCollection<string> SupportedLanguages { get; }
        /// <summary>
        /// 2.6 - BusCategories
        /// </summary>
        ReadOnlyCollection<IBusCategory> BusCategories { get; }
        /// <summary>
        /// 2.7 - IdProgId
        /// 2.16 - CLSID
        /// </summary>
        string ProgId { get; }
        /// <summary>
        /// 2.5 - CLSID
        /// </summary>
        string ClassId { get; }
        /// <summary>
        /// 2.17 - DataSetId
        /// </summary>
        string DataSetId { get; }

        IProjectNode Parent { get; set; }
        ReadOnlyCollection<IProjectNode> Children { get; }
        bool IsRoot { get; }

        /// <summary>
        /// 2.12 - EncapsulatedObject
        /// </summary>
        object EncapsulatedObject { get; }
        string SystemTag { get; }
        /// <summary>
        /// 2.13 - IdTag
        /// </summary>
        object IdTag { get; }
        Icon Icon { get; set; }
        string IconName { get; set; }
        string OverIconName { get; set; }
        string Tooltip { get; set; }
        /// <summary>
        /// 2.15 - IsUsable
        /// </summary>
        bool IsUsable { get; set; }
        bool IsVisible { get; }
        bool IsNodeExpanded { get; set; }
        IStateMachine StateMachine { get; }

        void Initialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty);

        /// <summary>
        /// Each Can* check hands back its explanation through the ref reason parameter. A ref
        /// argument must be definitely assigned before the call, so pass an initialized string.
        /// </summary>
        bool CanAddAny(ref string reason);
        bool CanAdd(IProjectNode child, ref string reason);
        bool CanRemove(IProjectNode node, ref string reason);
        bool CanMove(IProjectNode child, IProjectNode newParent, ref string reason);
        bool CanRename(ref string reason);
        bool CanCut(ref string reason);
        bool CanCopy(ref string reason);
        bool CanPaste(ref string reason);
        bool CanConnect(ref string reason);
        bool CanDisconnect(ref string reason);
        bool CanUpload(ref string reason);
        bool CanDownload(ref string reason);
        bool CanAbort(ref string reason);
        bool CanDiagnosis(ref string reason);
        bool CanScanTopology(ref string reason);
        bool CanScanTopology2(ref string reason);

        /// <summary>
        /// Two flags decide whether the removed child's own children go too and whether the removed
        /// node is disposed. The bool reports success.
        /// </summary>
        bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved);
        bool Connect();
        bool Disconnect();
        /// <summary>
        /// Unlike the bool overload, this one returns an int. It must assign cancelledProxy on
        /// every normal return, because an out parameter has to be set before the method returns.
        /// </summary>
        int Disconnect(out IDtmProxy cancelledProxy, bool disconnectAll);
        bool Upload();
        bool Download();
        bool Abort();
        bool Contains(IProjectNode node);
        bool Contains(string systemTag);
        bool Contains(NodeType nodeType);
        int CountOfType(NodeType nodeType, bool inherit);

        NodeType GetNodeType();
        IProjectNode GetChild(string systemTag);
        /// <summary>
        /// The name is passed by ref, so the lookup may write a value back into the caller's
        /// variable.
        /// </summary>
        IProjectNode GetChild(ref string name);
        bool HasChildren();
        void DisposeEncapsulatedObject();

        /// <summary>
        /// The three overloads differ in whether an id tag and a system tag are supplied for the
        /// copy. All of them return object, so callers must cast the result.
        /// </summary>
        object Clone(bool duplicateChild);
        object Clone(object idTag, bool duplicateChild);
        object Clone(object idTag, string systemTag, bool duplicateChild);
    }
}
