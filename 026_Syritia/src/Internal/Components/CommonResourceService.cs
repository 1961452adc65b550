/*
 * Loads the resource managers listed in the common-resources configuration and answers string,
 * icon and image lookups from them. The constructor loads each configured assembly, checks that
 * the embedded resource exists, appends a ResourceManager to an ordered list and, if a system name
 * is given, also registers it under that name. All public overloads funnel into the private
 * Internal methods, which treat "id@SystemName" as a lookup in one named manager and any other id
 * as a scan of the list in configuration order. A miss either throws GeneralSyritiaException or is
 * traced and returns null; the string overloads without a flag then substitute the id or a
 * default.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Globalization;

using Syritia.Components;

using System.Security.Permissions;

namespace Syritia.Internal.Components
{
	internal class CommonResourceService : MarshalByRefObject, ICommonResourceService2
	{
		// a list for resource managers that are configured to be automatically loaded
		private ArrayList resourceManagers = new ArrayList(5);

		// a dictionary with resource managers that have been given a system name
		private Dictionary<string, ResourceManager> namedResourceManagerDictionary = new Dictionary<string, ResourceManager>();

		/// <summary>
		/// A failing configuration entry is traced and skipped, so the remaining entries are still
		/// loaded.
		/// </summary>
		public CommonResourceService(ISyritiaConfigurationService confService)
		{
			// The as-cast gives null when the section is missing or holds another type; the
			// service then has no managers and every lookup ends in the not-found path.
			CommonResourceConfiguration[] configuraitons = confService.ReadConfiguration("Syritia.SyritiaComponentFramework.CommonResources") as CommonResourceConfiguration[];
			if (configuraitons == null) return;
			foreach (CommonResourceConfiguration configuration in configuraitons)
			{
				try
				{
					Assembly ass = Assembly.Load(configuration.AssemblyName);
					// Checks for the embedded resource up front, e.g. ResourceName "App.Strings"
					// must exist as "App.Strings.resources", so a wrong name is reported here
					// instead of at the first lookup.
					if (ass.GetManifestResourceInfo(configuration.ResourceName + ".resources") == null)
					{
						Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Cannot find common resource '{0}' in assembly '{1}' as specified in the XML configuration file.", configuration.ResourceName, configuration.AssemblyName);
						continue;
					}
					ResourceManager manager = new ResourceManager(configuration.ResourceName, ass);
					// List order is configuration order, and the scans return the first hit, so an
					// earlier entry wins when two managers share a key.
					resourceManagers.Add(manager);
					// Register the resource manager if it configured to be named (see SystemName)
					if (!string.IsNullOrEmpty(configuration.SystemName))
					{
						// For a duplicate system name the first manager keeps the name; the later
						// one stays in the list and is still used for ids without '@'.
						if (!namedResourceManagerDictionary.ContainsKey(configuration.SystemName))
						{
							namedResourceManagerDictionary.Add(configuration.SystemName, manager);
						}
						else
						{
							Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "System name '{0}' of a resource is not unique.", configuration.SystemName);
						}
					}
				}
				catch (System.IO.FileNotFoundException)
				{
					Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Cannot find resource assembly {0}", configuration.AssemblyName);
				}
				catch (ArgumentException)
				{
					// Assembly.Load throws ArgumentNullException, an ArgumentException, for a null
					// name, which is why the message without a name exists.
					if (configuration.AssemblyName != null)
					{
						Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Cannot find resource assembly {0}", configuration.AssemblyName);
					}
					else
					{
						Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Cannot find resource assembly as specified in the XML configuration file.");
					}
				}
			}
		}

		/// <summary>
		/// A miss returns the id itself, so a missing text shows its key rather than null.
		/// </summary>
		public string GetString(string resourceId)
		{
			string result = GetString(resourceId, false);
			return result ?? resourceId;
		}

		public string GetString(string resourceId, string defaultValue)
		{
			string result = GetString(resourceId, false);
			return result ?? defaultValue;
		}

		/// <summary>
		/// Only this overload and its culture variant pass the caller's flag through; the others
		/// always pass false and replace null.
		/// </summary>
		public string GetString(string resourceId, bool throwIfNotFound)
		{
			return InternalGetString(resourceId, throwIfNotFound, null);
		}

		public string GetString(string resourceId, CultureInfo culture)
		{
			string result = GetString(resourceId, false, culture);
			return result ?? resourceId;
		}

		public string GetString(string resourceId, string defaultValue, CultureInfo culture)
		{
			string result = GetString(resourceId, false, culture);
			return result ?? defaultValue;
		}

		public string GetString(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetString(resourceId, throwIfNotFound, culture);
		}

		public Icon GetIcon(string resourceId)
		{
			return GetIcon(resourceId, false);
		}

		public Icon GetIcon(string resourceId, bool throwIfNotFound)
		{
			return InternalGetIcon(resourceId, throwIfNotFound, null);
		}

		public Icon GetIcon(string resourceId, int width, int height)
		{
			return GetIcon(resourceId, width, height, false);
		}

		public Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound)
		{
			return InternalGetIcon(resourceId, width, height, throwIfNotFound, null);
		}

		public Icon GetIcon(string resourceId, CultureInfo culture)
		{
			return GetIcon(resourceId, false, culture);
		}

		public Icon GetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetIcon(resourceId, throwIfNotFound, culture);
		}

		public Icon GetIcon(string resourceId, int width, int height, CultureInfo culture)
		{
			return GetIcon(resourceId, width, height, false, culture);
		}

		public Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetIcon(resourceId, width, height, throwIfNotFound, culture);
		}

		public Image GetImage(string resourceId)
		{
			return GetImage(resourceId, false);
		}

		public Image GetImage(string resourceId, bool throwIfNotFound)
		{
			return InternalGetImage(resourceId, throwIfNotFound, null);
		}

		public Image GetImage(string resourceId, CultureInfo culture)
		{
			return GetImage(resourceId, false, culture);
		}

		public Image GetImage(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetImage(resourceId, throwIfNotFound, culture);
		}
		/// <summary>
		/// Returns the text for an id, a literal, or null when nothing is found and throwIfNotFound
		/// is false; a null culture makes ResourceManager use its current UI culture.
		/// </summary>
		private string InternalGetString(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			object res = null;
			string text = null;
			// The string is not considered a key, but is returned verbatim (except for the leading # character)
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				// "#Save" returns "Save"; the rest is never looked up.
				text = resourceId.Substring(1);
				return text;
			}
			// The string is not considered a key, but is returned verbatim
			if (resourceId == "-")
			{
				text = resourceId;
				return text;
			}
			// Splits at the first '@': "Title@Main" gives id "Title" and system name "Main", and
			// "a@b@c" gives id "a" and system name "b@c".
			int atIndex = resourceId.IndexOf('@');
			// An unknown system name leaves res null and goes straight to not-found; the startup
			// list is not searched as a fallback.
			if (atIndex >= 0)
			{
				// The resource is known by system name
				string resId = resourceId.Substring(0, atIndex);
				string resSystemName = resourceId.Substring(atIndex + 1);
				// Is there a resource manager registered by the system name?
				if (namedResourceManagerDictionary.ContainsKey(resSystemName))
				{
					// Use the culture specific resource manager
					if (culture == null)
					{
						res = namedResourceManagerDictionary[resSystemName].GetObject(resId);
					}
					else
					{
						res = namedResourceManagerDictionary[resSystemName].GetObject(resId, culture);
					}
				}
				text = res as string;
				if (text != null)
				{
					return text;
				}
			}
			else
			{
				// The resource is in the startup list
				foreach (ResourceManager manager in this.resourceManagers)
				{
					if (culture == null)
					{
						res = manager.GetObject(resourceId);
					}
					else
					{
						res = manager.GetObject(resourceId, culture);
					}
					// A non-string object under this key counts as a miss here, and the scan goes
					// on to the next manager.
					text = res as string;
					if (text != null)
					{
						return text;
					}
				}
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("String resource not found: '" + resourceId + "'");
			}
			// String misses are traced only at Verbose level, since the overloads without a flag
			// expect misses and fall back.
			Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 0, "String resource not found: '{0}'", resourceId);
			return null;
		}
		/// <summary>
		/// Same lookup rules as InternalGetString, except that a "#" literal yields null and read
		/// errors are caught.
		/// </summary>
		private Icon InternalGetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			Icon result = null;
			int atIndex = resourceId.IndexOf('@');
			if (atIndex >= 0)
			{
				// The resource is known by system name
				string resId = resourceId.Substring(0, atIndex);
				string resSystemName = resourceId.Substring(atIndex + 1);
				// Is there a resource manager registered by the system name?
				if (namedResourceManagerDictionary.ContainsKey(resSystemName))
				{
					try
					{
						// Use the culture specific resource manager
						if (culture == null)
						{
							result = namedResourceManagerDictionary[resSystemName].GetObject(resId) as Icon;
						}
						else
						{
							result = namedResourceManagerDictionary[resSystemName].GetObject(resId, culture) as Icon;
						}
					}
					catch (Exception ex)
					{
						// A failure while reading or casting is traced as a warning and treated as
						// not found.
						Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "Icon resource cannot be read: '{0}' - Reason: '{1}'", resourceId, ex);
					}
				}
				if (result != null)
				{
					return result;
				}
			}
			else
			{
				// The resource is in the startup list
				foreach (ResourceManager manager in this.resourceManagers)
				{
					try
					{
						if (culture == null)
						{
							result = manager.GetObject(resourceId) as Icon;
						}
						else
						{
							result = manager.GetObject(resourceId, culture) as Icon;
						}
					}
					catch (Exception ex)
					{
						// After a read error in one manager the loop goes on to the next one, so a
						// damaged resource does not hide a good one with the same key later in the
						// list.
						Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "Icon resource cannot be read: '{0}' - Reason: '{1}'", resourceId, ex);
					}
					if (result != null)
					{
						return result;
					}
				}
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("Icon resource not found: '" + resourceId + "'");
			}
			Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 0, "Icon resource not found: '{0}'", resourceId);
			return null;
		}
		/// <summary>
		/// Gets the icon through the flagless GetIcon, so a miss there never throws and the throw
		/// decision below follows this call's own flag.
		/// </summary>
		private Icon InternalGetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture)
		{
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			// A miss in GetIcon is traced there and then traced again below.
			Icon icon;
			if (culture == null)
			{
				icon = GetIcon(resourceId);
			}
			else
			{
				icon = GetIcon(resourceId, culture);
			}
			if (icon != null)
			{
				// There is a saved compatible icon for this resource
				if (icon.Width == width && icon.Height == height)
				{
					return icon;
				}
				// Builds a new Icon from the source at the requested size, taking the closest
				// image the icon holds.
				Icon result = new Icon(icon, width, height);

				// some resource icons are 64x64
				// even when windows has configured 32x32, which cause samples
				// to throw exceptions when these resources are accessed.
				if (result.Width == width && result.Height == height )
				{
		 			return result;
				}

				// A copy that still has the wrong size is disposed and counts as not found, so
				// callers get an exact size or nothing.
				result.Dispose();
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("Icon resource not found: '" + resourceId + "'");
			}
			Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 0, "Icon resource not found: '{0}'", resourceId);
			return null;
		}
		/// <summary>
		/// Unlike the icon lookup there is no try/catch here, so an exception from GetObject
		/// reaches the caller.
		/// </summary>
		private Image InternalGetImage(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			// Any object that is not an Image, such as an Icon under the same key, counts as a
			// miss and the scan goes on.
			Image result = null;
			int atIndex = resourceId.IndexOf('@');
			if (atIndex >= 0)
			{
				// The resource is known by system name
				string resId = resourceId.Substring(0, atIndex);
				string resSystemName = resourceId.Substring(atIndex + 1);
				// Is there a resource manager registered by the system name?
				if (namedResourceManagerDictionary.ContainsKey(resSystemName))
				{
					// Use the culture specific resource manager
					if (culture == null)
					{
						result = namedResourceManagerDictionary[resSystemName].GetObject(resId) as Image;
					}
					else
					{
						result = namedResourceManagerDictionary[resSystemName].GetObject(resId, culture) as Image;
					}
				}
				if (result != null)
				{
					return result;
				}
			}
			else
			{
				// The resource is in the startup list
				foreach (ResourceManager manager in resourceManagers)
				{
					if (culture == null)
					{
						result = manager.GetObject(resourceId) as Image;
					}
					else
					{
						result = manager.GetObject(resourceId, culture) as Image;
					}
					if (result != null)
					{
						return result;
					}
				}
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("Image resource not found: '" + resourceId + "'");
			}
			// Image misses are traced at Warning level, higher than the Verbose level used for
			// strings and icons.
			Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "Image resource not found: '{0}'", resourceId);
			return null;
		}

		/// <summary>
		/// Returning a null lease gives this remoting object an unlimited lifetime, so proxies to
		/// it do not expire while idle.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.Infrastructure)]
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
