/*
 * Describes one workspace by its system name, display name, tooltip and icon name, and says
 * whether it has an MDI area and is the default. Events fire when Enabled or IconName change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Syritia.UIFramework
{
    public interface IWorkspace
    {
        string SystemName { get; }
        string DisplayName { get; }
        string ToolTipText { get; }
        string IconName { get; set; }
        bool HasMdiArea { get; }
        event EventHandler EnabledChanged;
        event EventHandler IconNameChanged;
        bool Enabled { get; set; }
        bool Default { get; }
    }
}
