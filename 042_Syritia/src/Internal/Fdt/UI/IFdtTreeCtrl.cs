using Syritia.Fdt.Container;
using Syncfusion.Windows.Forms.Tools;
using System.Windows.Forms;
using System.Resources;

namespace Syritia.Internal.Fdt.UI
{
    /// <summary>
    /// Control tree interface
    /// </summary>
    public interface IFdtTreeCtrl
    {

        /// <summary>
        /// Supplies the FDT container that this tree control works against.
        /// </summary>
        void Initialize(ISyritiaFdtContainer syritiaFdtContainer);


        /// <summary>
        /// Sets the Dtm naming policy for display. 
        /// Also decides if the nodes should be renamed or not with these options if the rename does occur.
        /// </summary>
        /// <param name="dtmNameDisplayPattern">Naming policy for display in the tree.</param>
        /// <param name="displayBusAddress">render the DTM name with [bus address] appended at the end. </param>
        void SetDtmNameDisplayPattern(DtmNameDisplayPattern dtmNameDisplayPattern, bool displayBusAddress);
        
        /// <summary>
        /// Controls if the DTMs should be using unique names or not.
        /// </summary>
        void SetUniqueNamesOptions(bool useUniqueNames);

        /// <summary>
        /// Determines if the rename dtm operation should be enabled or not.
        /// </summary>
        /// <returns>True if dtm rename operation should be enabled.</returns>
        bool IsDtmRenamingEnabled();

        /// <summary>
        /// This method will update the tree view based on the suspendUpdate flag, causes UI refresh (Syncfusion refresh UI)
        /// </summary>
        /// <param name="suspendUpdate">
        /// if set true then it suspends the UI change,
        /// if false it means enable updating the tree tree UI through beans
        /// </param>
        /// <param name="selectedNode">If set then select, expand, make node visible on the tree pane else not.</param>
        void SuspendUpdateTree(bool suspendUpdate, IProjectNode selectedNode);


        #region PROPERTIES
        /// <summary>
        /// Resource manager exposed by the tree control for looking up its resources.
        /// </summary>
        System.Resources.ResourceManager TreeCtrlResManager { get; }

       
        /// <summary>
        /// Gets the current selected tree node
        /// </summary>
        TreeNodeAdv CurrentSelectedTreeNode { get; }

        #region host UI properties

        /// <summary>
        /// Gets the FDT tree 
        /// </summary>
        TreeViewAdv FdtTree { get; }

        /// <summary>
        /// Gets the parent form
        /// </summary>
        Form ParentForm { get; }


        /// <summary>
        /// Gets and set the show channel flag.
        /// </summary>
        bool ShowChannels { get; set; }
      
        /// <summary>
        /// Suppress the Show channel flag.
        /// </summary>
        bool SupressShowChannels { get; set; }
        #endregion

        #endregion
    }
}
