/*
 * Options page that lists the workspaces in a checked list and resets their saved layouts on
 * button clicks. Initialize fills the list from the IWorkspaceManagement service of the page's
 * site, so the page must be sited before Initialize runs. "Reset" resets each checked workspace,
 * and "Reset all" resets all of them. Both buttons act right away, and Apply does nothing.
 */
#region Using directives

using Syritia.UIFramework;
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syritia.Components;

#endregion

namespace Syritia.StandardUI {
    /// <summary>
    /// The Workspace options page.
    /// </summary>
    public class WorkspaceOptionsPageControl : System.Windows.Forms.UserControl, ISyritiaOptionsPage {

        private System.Windows.Forms.Button resetAllButton;
        private System.Windows.Forms.CheckedListBox workspacesListBox;
        private System.Windows.Forms.Label labelWorkspaces;
        private System.Windows.Forms.Button resetButton;

        /// <summary>
        /// Designer container; Dispose releases it when it was created.
        /// </summary>
        private System.ComponentModel.Container components = null;


        public WorkspaceOptionsPageControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspaceOptionsPageControl));
            this.resetAllButton = new System.Windows.Forms.Button();
            this.workspacesListBox = new System.Windows.Forms.CheckedListBox();
            this.labelWorkspaces = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // resetAllButton
            // 
            resources.ApplyResources(this.resetAllButton, "resetAllButton");
            this.resetAllButton.Name = "resetAllButton";
            this.resetAllButton.Click += new System.EventHandler(this.resetAllButton_Click);
            // 
            // workspacesListBox
            // 
            resources.ApplyResources(this.workspacesListBox, "workspacesListBox");
            this.workspacesListBox.CheckOnClick = true;
            this.workspacesListBox.FormattingEnabled = true;
            this.workspacesListBox.Name = "workspacesListBox";
            // 
            // labelWorkspaces
            // 
            resources.ApplyResources(this.labelWorkspaces, "labelWorkspaces");
            this.labelWorkspaces.Name = "labelWorkspaces";
            // 
            // resetButton
            // 
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // WorkspaceOptionsPageControl
            // 
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.labelWorkspaces);
            this.Controls.Add(this.workspacesListBox);
            this.Controls.Add(this.resetAllButton);
            this.Name = "WorkspaceOptionsPageControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region ISyritiaOptionsPage Members

        /// <summary>
        /// No input needs checking, so the page always validates.
        /// </summary>
        bool ISyritiaOptionsPage.Validate() {
            return true;
        }

        public void Apply() {
            // nothing to do
        }

        public void Initialize() {
            var workspaceManagement = (IWorkspaceManagement)Site.GetService(typeof(IWorkspaceManagement));
            foreach (IWorkspace workspace in workspaceManagement.Workspaces) {
                // Each workspace is wrapped so the list shows its display name.
                workspacesListBox.Items.Add(new WorkspaceItem(workspace));
            }
        }

        public void Help() {
        }

        /// <summary>
        /// No help is offered, so Help is left empty.
        /// </summary>
        public bool CanHelp() {
            return false;
        }

        public void ShowError() {
        }

        #endregion

        #region Event Handling

        private void resetAllButton_Click(object sender, EventArgs e) {
            var workspaceManagement = (IWorkspaceManagement)Site.GetService(typeof(IWorkspaceManagement));
            // Acts immediately and ignores which items are checked.
            workspaceManagement.ResetAllWorkspaces();
        }

        private void resetButton_Click(object sender, EventArgs e) {
            var workspaceManagement = (IWorkspaceManagement)Site.GetService(typeof(IWorkspaceManagement));

            // Only checked items are reset, with one call per workspace; with none checked,
            // nothing happens.
            foreach (WorkspaceItem item in workspacesListBox.CheckedItems)
                workspaceManagement.ResetWorkspace(item.Workspace);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// List entry that keeps the workspace for the reset calls and shows its DisplayName
        /// through ToString.
        /// </summary>
        private class WorkspaceItem {
            private IWorkspace workspace;

            public WorkspaceItem(IWorkspace workspace) {
                this.workspace = workspace;
            }

            public IWorkspace Workspace {
                get {
                    return workspace;
                }
            }

            public override string ToString() {
                return workspace.DisplayName;
            }
        }

        #endregion
    }
}
