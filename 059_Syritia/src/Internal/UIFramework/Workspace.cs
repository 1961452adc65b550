/*
 * Wraps a WorkspaceConfiguration and exposes it through IWorkspace. Most properties read straight
 * through to that object, while the two image URIs and Enabled write into it and then raise a
 * matching change event. The configuration is held by reference, so writes made here are seen by
 * anything else holding the same instance. A static DefaultWorkspace is built once in the static
 * constructor, enabled, with an MDI area and marked as default. Each workspace also carries a
 * mutable list of WorkspaceItem layout nodes and a set of control bar names that is assigned from
 * inside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using Syritia.UIFramework;
using Syritia.Components;

namespace Syritia.Internal.UIFramework
{
    internal sealed class Workspace : Syritia.UIFramework.IWorkspace
    {

        internal Workspace(WorkspaceConfiguration workspaceConfiguration)
        {
            this.workspaceConfiguration = workspaceConfiguration;
        }

        internal List<WorkspaceItem> WorkspaceItems { get { return workspaceItems; } }

        /// <summary>
        /// The static constructor assigns this before the type is first used, so reading it never
        /// yields null.
        /// </summary>
        public static readonly Workspace DefaultWorkspace;

        static Workspace()
        {
            WorkspaceConfiguration workspaceConfiguration = new WorkspaceConfiguration();
            workspaceConfiguration.SystemName = "Default";
            workspaceConfiguration.DisplayName = "Default";
            // The tooltip is set to an empty string rather than left null.
            workspaceConfiguration.ToolTipText = String.Empty;
            workspaceConfiguration.HasMdiArea = true;
            workspaceConfiguration.Enabled = true;
            workspaceConfiguration.Default = true;

            DefaultWorkspace = new Workspace(workspaceConfiguration);
        }

        public event EventHandler EnabledChanged;
        public event EventHandler SmallImageUriChanged;
        public event EventHandler LargeImageUriChanged;

        public override string ToString()
        {
            return SystemName;
        }

        public string SystemName
        {
            get { return workspaceConfiguration.SystemName; }
        }

        public string DisplayName
        {
            get { return workspaceConfiguration.DisplayName; }
        }

        public string ToolTipText
        {
            get { return workspaceConfiguration.ToolTipText; }
        }

        public string SmallImageUri
        {
            get { return workspaceConfiguration.SmallImageUri; }
            // The event is raised on every assignment, even when the value is unchanged. It fires
            // only after the configuration already holds the new value, so handlers read the new
            // URI.
            set 
            { 
                workspaceConfiguration.SmallImageUri = value;
                if (SmallImageUriChanged != null)
                {
                    SmallImageUriChanged(this, EventArgs.Empty);
                }
            }
        }

        public string LargeImageUri
        {
            get { return workspaceConfiguration.LargeImageUri; }
            // Same write-then-notify order as SmallImageUri, raising LargeImageUriChanged.
            set 
            { 
                workspaceConfiguration.LargeImageUri = value;
                if (LargeImageUriChanged != null)
                {
                    LargeImageUriChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool HasMdiArea
        {
            get { return workspaceConfiguration.HasMdiArea; }
        }

        public bool Enabled
        {
            get { return workspaceConfiguration.Enabled; }
            // Writes Enabled into the shared configuration first, then raises EnabledChanged on
            // every assignment.
            set 
            { 
                workspaceConfiguration.Enabled = value;
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool Default
        {
            get { return workspaceConfiguration.Default; }
        }

        /// <summary>
        /// Null until code inside the assembly assigns it.
        /// </summary>
        public IEnumerable<string> ControlBarSystemNames { get; internal set; }

        private readonly WorkspaceConfiguration workspaceConfiguration;

        /// <summary>
        /// The reference is fixed, but WorkspaceItems hands out this same list, so callers change
        /// its contents in place.
        /// </summary>
        private readonly List<WorkspaceItem> workspaceItems = new List<WorkspaceItem>();
    }
}
