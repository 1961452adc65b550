using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    /// <summary>
    /// Default implementation of an <see cref="Syritia.UIFramework.IEngineeringStepManagement"/>.
    /// </summary>
    internal class EngineeringStepManager : IEngineeringStepManagement
    {
        #region Private Fields
        List<IEngineeringStep> engineeringSteps = new List<IEngineeringStep>();
        IEngineeringStep activeEngineeringStep;
        IWorkspaceManagement workspaceManagement;
        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// A new <see cref="Syritia.UIFramework.IEngineeringStep"/> has been loaded.
        /// </summary>
        public event System.EventHandler<EngineeringStepEventArgs> EngineeringStepLoaded;

        /// <summary>
        /// The active <see cref="Syritia.UIFramework.IEngineeringStep"/> is closing.
        /// </summary>
        public event System.EventHandler<EngineeringStepCancelEventArgs> EngineeringStepClosing;

        /// <summary>
        /// The active <see cref="Syritia.UIFramework.IEngineeringStep"/> has been closed.
        /// </summary>
        public event System.EventHandler<EngineeringStepEventArgs> EngineeringStepClosed;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets all known engineering steps.
        /// </summary>
        public ICollection EngineeringSteps
        {
            get { return engineeringSteps; }
        }

        /// <summary>
        /// Gets or sets the active engineering step.
        /// </summary>
        public IEngineeringStep ActiveEngineeringStep
        {
            get { return this.activeEngineeringStep; }
            // Closing is raised first and can veto the switch; when a handler sets Cancel, the
            // active step, the workspace and all later events stay unchanged.
            set
            {
                EngineeringStepCancelEventArgs e = new EngineeringStepCancelEventArgs(this.activeEngineeringStep);
                this.OnEngineeringStepClosing(e);
                if (e.Cancel)
                {
                    return;
                }

                // Closed and Loaded are raised even when the old or new step is null, so handlers
                // must accept a step of null in the event data.
                this.OnEngineeringStepClosed(new EngineeringStepEventArgs(this.activeEngineeringStep));
                // The field is set before the workspace is loaded, so the WorkspaceLoaded handler
                // finds this step already active and does not assign it again.
                this.activeEngineeringStep = value;
                if (value != null && value.DefaultWorkSystemName != null)
                {
                    // A step without a default workspace name keeps the current workspace active.
                    LoadWorkspace(value.DefaultWorkSystemName);
                }
                this.OnEngineeringStepLoaded(new EngineeringStepEventArgs(this.activeEngineeringStep));
            }
        }
        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Loads the (default) workspace that belongs to a EngineeringStep.
        /// </summary>
        /// <param name="workspaceSystemName">The system name of the workspace to activate.</param>
        private void LoadWorkspace(string workspaceSystemName)
        {
            // Before Initialize has run there is no workspace management, and setting a step then
            // changes no workspace.
            if (workspaceManagement != null)
            {
                ICollection<IWorkspace> workspaces = workspaceManagement.Workspaces;
                // Only the first workspace whose SystemName matches is activated; an unknown name
                // leaves the active workspace as it is.
                foreach (IWorkspace workspace in workspaces)
                {
                    if (workspace.SystemName == workspaceSystemName)
                    {
                        workspaceManagement.ActiveWorkspace = workspace;
                        break;
                    }
                }
            }
        }
        #endregion Private Methods

        #region Internal Methods

        /// <summary>
        /// Initializes the <see cref="Syritia.Internal.UIFramework.EngineeringStepManager"/>.
        /// </summary>
        /// <param name="componentFramework">The application to which the
        /// <see cref="Syritia.Internal.UIFramework.EngineeringStepManager"/> belongs.</param>
        internal void Initialize(IComponentFramework componentFramework)
        {
            if (componentFramework == null)
                throw new ArgumentNullException("componentFramework");

            // We need access to the managements.
            this.workspaceManagement = componentFramework.GetService<IWorkspaceManagement>(true);
            ISyritiaConfigurationService configurationService = componentFramework.GetService<ISyritiaConfigurationService>(true);
            ICommonResourceService resource = componentFramework.GetService<Syritia.Components.ICommonResourceService>(true);

            // Read config (if it exists)...
            EngineeringStepConfiguration[] configuration = (EngineeringStepConfiguration[])configurationService.ReadConfiguration(
                "Syritia.UIFramework.EngineeringStep");
            // A null or empty configuration yields no steps, but the WorkspaceLoaded handler is
            // still attached below.
            if (configuration != null && configuration.Length > 0)
            {
                // Sort after MergeOrder.
                Array.Sort(configuration, (x, y) => x.MergeOrder.CompareTo(y.MergeOrder));

                foreach (EngineeringStepConfiguration item in configuration)
                {
                    item.DisplayName = resource.GetString(item.DisplayName, System.Globalization.CultureInfo.CurrentUICulture);
                    string toolTipText = String.Empty;
                    // With no tooltip key, the key is built from SystemName plus ".ToolTip"; a
                    // SystemName of "Calc" looks up "Calc.ToolTip".
                    if (String.IsNullOrEmpty(item.ToolTipText))
                    {
                        toolTipText = resource.GetString(item.SystemName + ".ToolTip", System.Globalization.CultureInfo.CurrentUICulture);
                    }
                    else
                    {
                        // A tooltip key of exactly "#" switches the tooltip off, so the string
                        // stays empty.
                        if (!item.ToolTipText.Equals("#", StringComparison.Ordinal))
                        {
                            toolTipText = resource.GetString(item.ToolTipText, System.Globalization.CultureInfo.CurrentUICulture);
                        }
                    }
                    // An empty lookup result is stored as null, so a tooltip is either null or
                    // non-empty.
                    item.ToolTipText = String.IsNullOrEmpty(toolTipText) ? null : toolTipText;

                    EngineeringStep engineeringStep = new EngineeringStep(item);
                    this.engineeringSteps.Add(engineeringStep);

                    // If the EngineeringStep indicates a default workspace we listen to its EnabledChanged event...
                    foreach (IWorkspace workspace in this.workspaceManagement.Workspaces)
                    {
                        // A workspace may be the default of more than one step; the handler then
                        // updates every step that names it.
                        if (workspace.SystemName == engineeringStep.DefaultWorkSystemName)
                            workspace.EnabledChanged += this.workspace_EnabledChanged;
                    }
                }
            }

            // This runs once per call, so calling Initialize twice attaches the handler twice and
            // adds every step again.
            this.workspaceManagement.WorkspaceLoaded += this.workspaceManager_WorkspaceLoaded;
        }

        private void workspace_EnabledChanged(object sender, EventArgs e)
        {
            // The sender must be an IWorkspace; any other sender makes the next access fail with a
            // null reference.
            IWorkspace workspace = sender as IWorkspace;
            foreach (IEngineeringStep step in this.engineeringSteps)
            {
                if (step.DefaultWorkSystemName == workspace.SystemName)
                {
                    step.Enabled = workspace.Enabled;
                }
            }
        }

        /// <summary>
        /// Activating a workspace from anywhere selects its step, which keeps the step and
        /// workspace in step both ways. The loop stops at the first step that names the workspace.
        /// </summary>
        private void workspaceManager_WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            foreach (IEngineeringStep step in this.engineeringSteps)
            {
                if (step.DefaultWorkSystemName == e.Workspace.SystemName)
                {
                    // This check stops a loop when the ActiveEngineeringStep setter has itself
                    // loaded this workspace.
                    if (step != this.activeEngineeringStep)
                        this.ActiveEngineeringStep = step;
                    break;
                }
            }
        }
        #endregion Internal Methods

        #region Protected Methods

        /// <summary>
        /// Called after a new <see cref="Syritia.UIFramework.IEngineeringStep"/> has been loaded.
        /// </summary>
        /// <param name="e">Some <see cref="Syritia.UIFramework.EngineeringStepEventArgs"/>
        /// with event data.</param>
        protected virtual void OnEngineeringStepLoaded(EngineeringStepEventArgs e)
        {
            if (this.EngineeringStepLoaded != null)
            {
                this.EngineeringStepLoaded(this, e);
            }
        }

        /// <summary>
        /// Called before the active <see cref="Syritia.UIFramework.IEngineeringStep"/> is closed.
        /// </summary>
        /// <param name="e">Some <see cref="Syritia.UIFramework.EngineeringStepCancelEventArgs"/>
        /// with event data.</param>
        protected virtual void OnEngineeringStepClosing(EngineeringStepCancelEventArgs e)
        {
            if (this.EngineeringStepClosing != null)
            {
                this.EngineeringStepClosing(this, e);
            }
        }

        /// <summary>
        /// Called after the active <see cref="Syritia.UIFramework.IEngineeringStep"/> has been closed.
        /// </summary>
        /// <param name="e">Some <see cref="Syritia.UIFramework.EngineeringStepEventArgs"/>
        /// with event data.</param>
        protected virtual void OnEngineeringStepClosed(EngineeringStepEventArgs e)
        {
            if (this.EngineeringStepClosed != null)
            {
                this.EngineeringStepClosed(this, e);
            }
        }

        #endregion Protected Methods
    }
}
