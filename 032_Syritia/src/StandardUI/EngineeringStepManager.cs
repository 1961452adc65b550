/*
 * Builds the list of engineering steps from configuration and keeps one of them active, in step
 * with the main form's workspaces. The constructor reads, sorts and localizes the step
 * configurations, then hooks workspace events. A workspace's Enabled flag is copied onto its
 * steps, and loading a workspace makes its first matching step active. Setting
 * ActiveEngineeringStep raises Closing, Closed and Loaded in that order. A Closing handler can
 * cancel the change, and the new step's default workspace is activated by system name.
 */
using System;
using System.Collections;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// EngineeringStepManager 管理器..
    /// </summary>
    internal class EngineeringStepManager : ISyritiaEngineeringStepManagement
    {
        #region

        /// <summary>
        /// LoadEngineeringStep加载触发事件
        /// </summary>
        public event EventHandler<SyritiaEngineeringStepEventArgs> EngineeringStepLoaded;

        /// <summary>
        /// ClosingEngineeringStep关闭触发事件
        /// </summary>
        public event EventHandler<SyritiaEngineeringStepCancelEventArgs> EngineeringStepClosing;

        /// <summary>
        /// ClosedEngineeringStep关闭触发事件
        /// </summary>
        public event EventHandler<SyritiaEngineeringStepEventArgs> EngineeringStepClosed;
        #endregion

        #region Fields
        private StandardUIForm mainForm;
        private ISyritiaEngineeringStep activeEngineeringStep;
        /// <summary>
        /// Steps in ascending MergeOrder, filled once by the constructor. Handlers search it front
        /// to back, so the earliest step wins where several steps share a workspace.
        /// </summary>
        private ArrayList engineeringSteps = new ArrayList();
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringStepManager"/> class.
        /// </summary>
        /// <param name="mainForm">The main form.</param>
        public EngineeringStepManager(StandardUIForm mainForm)
        {
            this.mainForm = mainForm;
            // A null or empty result leaves the list empty, but the WorkspaceLoaded hook at the
            // end of the constructor is still attached.
            SyritiaEngineeringStepConfiguration[] configurations = (SyritiaEngineeringStepConfiguration[])mainForm.Framework.ConfigurationService.ReadConfiguration("Syritia.UIFramework.SyritiaEngineeringStep");
            if ((null != configurations) && (configurations.Length > 0))
            {
                // Array.Sort is not stable, so steps with equal MergeOrder may end up in either
                // order.
                Array.Sort<SyritiaEngineeringStepConfiguration>(configurations, (SyritiaEngineeringStepConfiguration x, SyritiaEngineeringStepConfiguration y) => x.MergeOrder.CompareTo(y.MergeOrder));
                ICommonResourceService2 res = (ICommonResourceService2)mainForm.Framework.Site.GetService(typeof(ICommonResourceService2));
                foreach (SyritiaEngineeringStepConfiguration configuration in configurations)
                {
                    // Both texts come in as resource keys and are replaced by the string for the
                    // current UI culture.
                    configuration.DisplayName = res.GetString(configuration.DisplayName, System.Globalization.CultureInfo.CurrentUICulture);
                    string toolTipText = res.GetString(configuration.ToolTipText, System.Globalization.CultureInfo.CurrentUICulture);
                    // A lookup that comes back as SystemName plus ".ToolTip" is stored as "#". For
                    // example, SystemName "Design" with a result of "Design.ToolTip" gives "#".
                    if (toolTipText == configuration.SystemName + ".ToolTip")
                        configuration.ToolTipText = "#";
                    else
                        configuration.ToolTipText = toolTipText;
                    var step = new SyritiaEngineeringStep(configuration);
                    this.engineeringSteps.Add(step);
                    // Only workspaces present at construction are hooked. A workspace that is the
                    // default for several steps gets one handler per step, so its handler runs
                    // that many times.
                    foreach (Workspace workspace in this.mainForm.WorkspaceManager.Workspaces)
                    {
                        if (workspace.SystemName == step.DefaultWorkSystemName)
                        {
                            workspace.EnabledChanged += new EventHandler(workspace_EnabledChanged);
                        }
                    }
                }
            }
            mainForm.WorkspaceManager.WorkspaceLoaded += new EventHandler<WorkspaceEventArgs>(workspaceManager_WorkspaceLoaded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Copies the workspace's Enabled value onto every step whose default workspace has that
        /// system name, not just the first one.
        /// </summary>
        private void workspace_EnabledChanged(object sender, EventArgs e)
        {
            IWorkspace workspace = sender as IWorkspace;
            foreach (ISyritiaEngineeringStep step in engineeringSteps)
            {
                if (step.DefaultWorkSystemName == workspace.SystemName)
                {
                    step.Enabled = workspace.Enabled;
                }
            }
        }
        #region Event Handlers
        /// <summary>
        /// Makes the first step, in merge order, whose default workspace was just loaded the active
        /// one. When that step is already active, nothing is raised.
        /// </summary>
        private void workspaceManager_WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            foreach (ISyritiaEngineeringStep step in engineeringSteps)
            {
                if (step.DefaultWorkSystemName == e.Workspace.SystemName)
                {
                    if (step != this.activeEngineeringStep)
                        this.ActiveEngineeringStep = step;
                    break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Activates the first workspace with this system name; an unknown name changes nothing.
        /// </summary>
        private void LoadWorkspace(string workspaceSystemName)
        {
            foreach (Workspace workspace in this.mainForm.WorkspaceManager.Workspaces)
            {
                if (workspace.SystemName == workspaceSystemName)
                {
                    this.mainForm.WorkspaceManager.ActiveWorkspace = workspace;
                    break;
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// 当应用程序加载一个Engineering Step 后触发此事件...
        /// </summary>
        /// <param name="e">应用程序工程步骤事件参数</param>
        protected virtual void OnEngineeringStepLoaded(SyritiaEngineeringStepEventArgs e)
        {
            // The check skips raising when no handler is attached; the same pattern is used by the
            // other two raisers.
            if (this.EngineeringStepLoaded != null)
            {
                this.EngineeringStepLoaded(this, e);
            }
        }

        /// <summary>
        /// 当应用程序关闭一个Engineering Step 之前触发此事件...
        /// </summary>
        /// <param name="e">应用程序工程步骤事件参数</param>
        protected virtual void OnEngineeringStepClosing(SyritiaEngineeringStepCancelEventArgs e)
        {
            if (this.EngineeringStepClosing != null)
            {
                this.EngineeringStepClosing(this, e);
            }
        }

        /// <summary>
        /// 当应用程序关闭一个Engineering Step 后触发此事件...
        /// </summary>
        /// <param name="e">应用程序工程步骤事件参数</param>
        protected virtual void OnEngineeringStepClosed(SyritiaEngineeringStepEventArgs e)
        {
            if (this.EngineeringStepClosed != null)
            {
                this.EngineeringStepClosed(this, e);
            }
        }
        #endregion

        #region ISyritiaEngineeringStepManagement Members

        /// <summary>
        /// Gets the engineering steps.
        /// </summary>
        /// <value>The engineering steps.</value>
        public System.Collections.ICollection EngineeringSteps
        {
            // Hands out the live list rather than a copy, so callers see the same steps the
            // handlers search.
            get { return this.engineeringSteps; }
        }

        /// <summary>
        /// Gets or sets the active engineering step.
        /// </summary>
        /// <value>The active engineering step.</value>
        public ISyritiaEngineeringStep ActiveEngineeringStep
        {
            get { return this.activeEngineeringStep; }
            // If a Closing handler sets Cancel, the setter returns before Closed and the old step
            // stays active. Otherwise all three events fire, even when the same step or null is
            // assigned again.
            set
            {
                // The args carry the outgoing step, which is null before any step has been
                // activated.
                SyritiaEngineeringStepCancelEventArgs e = new SyritiaEngineeringStepCancelEventArgs(this.activeEngineeringStep);

                // 关闭当前工程步骤...
                this.OnEngineeringStepClosing(e);
                // 中止...
                if (e.Cancel) return;

                // 已关闭工程步骤...
                this.OnEngineeringStepClosed(new SyritiaEngineeringStepEventArgs(this.activeEngineeringStep));
                // Assigned before the workspace switch. If activating the workspace raises
                // WorkspaceLoaded, the handler then finds this step already active and does not
                // set it again.
                this.activeEngineeringStep = value;
                if (null != value)
                {
                    // A step with no default workspace name keeps whatever workspace is current.
                    if (null != value.DefaultWorkSystemName)
                    {
                        // 载入相应的工作区...
                        this.LoadWorkspace(value.DefaultWorkSystemName);
                    }
                }

                // 已加载工程步骤...
                this.OnEngineeringStepLoaded(new SyritiaEngineeringStepEventArgs(this.activeEngineeringStep));
            }
        }
        #endregion
    }
}
