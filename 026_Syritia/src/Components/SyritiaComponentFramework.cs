/*
 * Collects the extension folders that the rest of the framework probes. Each call clears the
 * shared list, then fills it from the registry only when the entry point's type begins with one of
 * two allowed top-level names. Init, MergeConfigFiles and the configuration protection methods
 * call it first. Its folders are then handed as a string array to ConfigurationService2 and
 * searched by the assembly resolver for "<simple name>.dll". Registry access errors are traced,
 * not thrown.
 */
using System;
using System.Collections;
using System.IO;
using Syritia.Internal.Components;
using System.Reflection;
using Syritia.Properties;
using Microsoft.Win32;
using System.Security;

namespace Syritia.Components
{
  /// <summary>
  /// This is the implementation of the fundamental SYRITIA Components service
  /// </summary>
  [SyritiaComponentService(typeof(ICommonResourceService2))]
  [SyritiaComponentService(typeof(ISyritiaConfigurationService))]
	[SyritiaComponentConfiguration("Syritia.SyritiaComponentFramework.CommonResources", typeof(CommonResourceConfiguration))]
  public sealed partial class SyritiaComponentFramework : ISyritiaCommandProvider, ISyritiaComponentFramework
  {
    /// <summary>
    /// Holds the registry "Path" values as untyped objects, so the ToArray(typeof(string)) calls
    /// elsewhere depend on every value being a string.
    /// </summary>
    ArrayList extensionFolders = new ArrayList();

		/// <summary>
		/// The list is rebuilt from scratch. Each subkey under HKLM\Software\Syritia\Extensions
		/// adds its "Path" value, and subkeys without one are skipped. A missing key leaves the
		/// list empty.
		/// </summary>
		private void DetermineExtensionFolders()
		{
      extensionFolders.Clear();

      try
      {
        // When the entry point does not qualify, the list stays empty after the Clear above.
        if (UseExtensions == true)
        {
          using (RegistryKey keyExtensions = Registry.LocalMachine.OpenSubKey(@"Software\Syritia\Extensions"))
          {
            if (keyExtensions == null)
              return;

            string[] extensions = keyExtensions.GetSubKeyNames();
            foreach (string extension in extensions)
            {
              using (RegistryKey keyExtension = keyExtensions.OpenSubKey(extension))
              {
                object path = keyExtension.GetValue("Path");
                if (path != null)
                {
                  extensionFolders.Add(path);
                  Tracing.SyritiaComponentFramework.TraceInformation("Extension '{0}' found in: {1}", extension, path);
                }
              }
            }
          }
        }
      }
      catch (SecurityException se)
      {
        // Folders added before the failure stay in the list.
        Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Cannot access Extension configuration in Registry: " + se.Message);
      }
      catch (UnauthorizedAccessException uae)
      {
        Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Cannot access Extension configuration in Registry: " + uae.Message);
      }
    }

    private static bool UseExtensions
    {
      get
      {
        bool useExtensions = false;

        Assembly mainAssembly = Assembly.GetEntryAssembly();
        // A null anywhere in this chain, such as a host with no managed entry assembly, leaves
        // extensions off.
        if (mainAssembly != null)
          if (mainAssembly.EntryPoint != null)
            if (mainAssembly.EntryPoint.ReflectedType != null)
            {
              // Example: an entry type "AFShell.Program" splits to "AFShell" and enables
              // extensions, while "Tools.Program" gives "Tools" and does not.
              string mainName = mainAssembly.EntryPoint.ReflectedType.FullName.Split('.')[0];
              if ((mainName == "AFShell") || (mainName == "MergeConfigFiles"))
                useExtensions = true;
            }

        return useExtensions;
      }
    }
	}
}
