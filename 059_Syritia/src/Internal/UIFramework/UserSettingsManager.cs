/*
 * Restores and saves the main window's position, size and state through the configuration service.
 * The data lives under the "WindowSettings" key as an array of WindowConfiguration entries, and
 * the entry used is the one whose SystemName is "MainWindow". LoadSettings has to run before the
 * window's Loaded event for the maximized path to work, because that path subscribes to Loaded.
 * SaveSettings reads the same array, updates or appends the main-window entry and writes the whole
 * array back, so entries for other windows are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.Components;

namespace Syritia.Internal.UIFramework
{
  internal class UserSettingsManager
  {
    internal UserSettingsManager(Window window, ISyritiaConfigurationService configurationService)
    {
      if (window == null) { throw new ArgumentNullException("window"); }
      if (configurationService == null) { throw new ArgumentNullException("configurationService"); }

      this.window = window;
      this.configurationService = configurationService;
    }

    public void LoadSettings()
    {
      // The cast throws if the stored value is not a WindowConfiguration array. A null result
      // means nothing has been saved yet.
      WindowConfiguration[] windowConfigurations = 
        (WindowConfiguration[])configurationService.ReadConfiguration("WindowSettings");

      WindowConfiguration windowConfiguration = null;
      if (windowConfigurations != null)
      {
        windowConfiguration = windowConfigurations.FirstOrDefault(i => i.SystemName == "MainWindow");
      }

      if (windowConfiguration != null)
      {
        if (windowConfiguration.WindowState == WindowState.Maximized)
        {
          // For a maximized window, the saved Left and Top are applied after Loaded and before the
          // state changes, so the window maximizes at the saved spot. The saved Width and Height
          // are not restored in this case.
          window.Loaded += (o, e) =>
                             {
                               WindowConfiguration.EnsureValidWindowPosition(windowConfiguration);
                             
                               window.Left = windowConfiguration.Left;
                               window.Top = windowConfiguration.Top;
                               window.WindowState = WindowState.Maximized;
                             };
        }
        else if (windowConfiguration.WindowState == WindowState.Normal)
        {
          // A normal state applies the full saved bounds at once. A saved Minimized state matches
          // neither branch, so the window keeps its own defaults.
          WindowConfiguration.EnsureValidWindowPosition(windowConfiguration);

          window.Top = windowConfiguration.Top;
          window.Left = windowConfiguration.Left;
          window.Width = windowConfiguration.Width;
          window.Height = windowConfiguration.Height;
          window.WindowState = WindowState.Normal;
        }
      }
      else
      {
        // With no saved entry, the window opens in normal state, centered on the screen.
        window.WindowState = WindowState.Normal;
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      }
    }

    public void SaveSettings()
    {
      WindowConfiguration[] windowConfigurations =
        (WindowConfiguration[])configurationService.ReadConfiguration("WindowSettings");

      WindowConfiguration windowConfiguration = null;

      if (windowConfigurations != null)
      {
        windowConfiguration = windowConfigurations.FirstOrDefault(i => i.SystemName == "MainWindow");
      }

      // A missing entry is appended to a new list that copies the existing entries, so other
      // windows' settings survive. A found entry is changed in place and written back inside the
      // original array.
      if (windowConfiguration == null)
      {
        windowConfiguration = new WindowConfiguration();
        windowConfiguration.SystemName = "MainWindow";
        
        List<WindowConfiguration> newConfigurationSettings = new List<WindowConfiguration>();
        if (windowConfigurations != null)
        {
          newConfigurationSettings.AddRange(windowConfigurations);
        }
        newConfigurationSettings.Add(windowConfiguration);

        windowConfigurations = newConfigurationSettings.ToArray();
      }

      windowConfiguration.Top = window.Top;
      windowConfiguration.Left = window.Left;
      windowConfiguration.Width = window.Width;
      windowConfiguration.Height = window.Height;
      // The current state is stored as it is, including Minimized, which LoadSettings does not
      // restore.
      windowConfiguration.WindowState = window.WindowState;

      configurationService.WriteConfiguration("WindowSettings", windowConfigurations);
    }

    private Window window;

    private ISyritiaConfigurationService configurationService;
  }
}
