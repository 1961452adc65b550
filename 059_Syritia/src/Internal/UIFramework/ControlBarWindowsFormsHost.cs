/*
 * Declares two empty internal subclasses of ExtendedWindowsFormsHost. They add no members, so each
 * inherits all of its behavior and only gives the hosts distinct types.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;

using IControlBar = Syritia.UIFramework.IControlBar;
using Syritia.Core;

namespace Syritia.Internal.UIFramework
{
  internal class ControlBarWindowsFormsHost : Syritia.WpfCommon.ExtendedWindowsFormsHost
  {
  }

    internal class EditorWindowsFormsHost : Syritia.WpfCommon.ExtendedWindowsFormsHost
    {
    }
}
