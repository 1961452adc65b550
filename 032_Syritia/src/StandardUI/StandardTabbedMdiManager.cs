using Syncfusion.Windows.Forms.Tools;

namespace Syritia.StandardUI
{
    internal class StandardTabbedMdiManager : TabbedMDIManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardTabbedMdiManager"/> class.
        /// </summary>
        public StandardTabbedMdiManager()
            : base()
        {
        }    

        protected override bool MoveDocumentTo(string tabName, int groupIndex)
        {
            // With no tab groups, the move is refused before the base class is given an index into
            // an empty group list.
            if (this.TabGroupHosts.Length == 0)
                return false;
            return base.MoveDocumentTo(tabName, groupIndex);
        }
    }
}
