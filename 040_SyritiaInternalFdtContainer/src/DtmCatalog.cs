using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Configuration;
using System.Text.RegularExpressions;
using Syritia.Fdt.Container;
using Syritia.Components.Helpers;

namespace Syritia.Internal.Fdt.Container
{
	/// <summary>
	/// Class DtmCatalog represents a reference to the catalog of the device type managers that are accessible.
	/// </summary>
	public class DtmCatalog : IDtmCatalog, IDisposable
	{
		[NonSerialized]
		private static readonly TraceSource traceSource = new TraceSource(@"Syritia.Fdt.Container.Catalog", SourceLevels.Error);

		private readonly SyritiaFdtContainer syritiaFdtContainer;
		private readonly IDictionary<string, IDtmProxy> dtmHashKeyToDtmProxyTable;

		private readonly IList<IDtmProxy> dtmTypes;
		private readonly ResourceManager resourceManager;
		// This event would be raised when a catlalog is about to change, i.e. the catalog is reloaded.
		private event EventHandler<CatalogChangingEventArgs> catalogChanging;
		// This event is raised when a catalog change has been made, i.e. the catalog has been reloaded.
		private event EventHandler<CatalogChangedEventArgs> catalogChanged;

		/// <summary>
		/// This event is raised when a catlalog is about to change, i.e. the catalog is reloaded.
		/// </summary>
		public event EventHandler<CatalogChangingEventArgs> CatalogChanging
		{
			add
			{
				catalogChanging += value;
			}
			remove
			{
				catalogChanging -= value;
			}
		}

		/// <summary>
		/// This event is raised when a catalog change has been made, i.e. the catalog has been reloaded.
		/// </summary>
		public event EventHandler<CatalogChangedEventArgs> CatalogChanged
		{
			add
			{
				catalogChanged += value;
			}
			remove
			{
				catalogChanged -= value;
			}
		}

		/// <summary>
		/// Returns the device types present in the catalog.
		/// </summary>
		public IList<IDtmProxy> DtmTypes
		{
			get
			{
				return dtmTypes;
			}
		}
		
		public IDictionary<string, IDtmProxy> DtmHashKeyToDtmProxyTable
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, resourceManager, "Property.DtmHashKeyToDtmProxyTable.Get", TraceEventType.Verbose);
				
				return dtmHashKeyToDtmProxyTable;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public DtmCatalog(SyritiaFdtContainer syritiaFdtContainer)
		{ 
			TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, resourceManager, "DtmCatalog.DtmCatalog", TraceEventType.Verbose);
		
			this.dtmTypes = new List<IDtmProxy>();
			this.dtmHashKeyToDtmProxyTable = new Dictionary<string, IDtmProxy>(5);
			
			this.syritiaFdtContainer = syritiaFdtContainer;
			if (this.syritiaFdtContainer == null)
			{
				TraceWrapper.WriteMessageToLog(DtmCatalog.traceSource, null, "ArgumentNullException.SyritiaFdtContainer", TraceEventType.Critical);
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			
			this.resourceManager = this.syritiaFdtContainer.ResourceManager;
			if (resourceManager == null)
			{
				TraceWrapper.WriteMessageToLog(DtmCatalog.traceSource, null, "ArgumentNullException.ResourceManager", TraceEventType.Critical);
				throw new ArgumentNullException("resourceManager");
			}
			
			Initialize();
		}
		
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Dispose object
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.Dispose", TraceEventType.Verbose);

			if (disposing)
            {
				if (this.dtmTypes != null && this.dtmTypes.Count > 0)
				{
					foreach (var dtmProxy in this.dtmTypes)
					{
						// Assumes every entry is a DtmProxy; any other IDtmProxy implementation
						// makes this cast throw. One dirty entry is enough to raise CatalogChanged
						// once.
						if (((DtmProxy)dtmProxy).IsDirty)
						{
							OnCatalogChanged(new CatalogChangedEventArgs(this));
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Load the catalog with the supplied device type list.
		/// </summary>
		/// <param name="dtmTypes">list of device types to be added to the catalog.</param>
		/// <returns>true if catalog load operation has been successful;false otherwise.</returns>
		public bool LoadCatalog(IList<IDtmProxy> dtmTypes)
		{
			bool? result;
			
			// When called off the execution thread the load is queued through
			// MethodExecutionManager; a non-bool or null result is reported as false.
			if (this.syritiaFdtContainer.MethodExecutionManager.InvokeRequired)
			{
				object[] methodParameters = { dtmTypes };
				result = this.syritiaFdtContainer.MethodExecutionManager.AddMethodQuery(this.InternalLoadCatalog, methodParameters) as bool?;
				if (result == null)
				{
					result = false;
				}
			}
			else
			{
				result = this.InternalLoadCatalog(dtmTypes);
			}
			
			// Safe to read Value because both branches leave result non-null.
			return result.Value;
		}
		
		public bool Contains(IDtmProxy dtmProxy)
		{
			bool? result;
			
			if (this.syritiaFdtContainer.MethodExecutionManager.InvokeRequired)
			{
				object[] methodParameters = { dtmProxy };
				result = this.syritiaFdtContainer.MethodExecutionManager.AddMethodQuery(this.InternalContains, methodParameters) as bool?;
				if (result == null)
				{
					result = false;
				}
			}
			else
			{
				result = this.InternalContains(dtmProxy);
			}
			
			return result.Value;
		}	

		public IDtmProxy FindDevice(string vendor, string productCode, string revisionNo)
		{
			// Revision is compared exactly against SubDeviceType; returns null when no match
			// exists, including when vendor or product find nothing.
			return FindDevices(vendor, productCode).FirstOrDefault(x => x.SubDeviceType == revisionNo);
		}

		public IEnumerable<IDtmProxy> FindDevices(string vendor, string productCode)
		{
			// Only the hash-key table is searched, so drivers dropped from it as duplicate hash
			// keys during loading are never returned, even though they are still in DtmTypes.
			foreach (var dtmProxy in DtmHashKeyToDtmProxyTable.Values)
			{
				if ((GetManufacturerId(dtmProxy.XmlDtmInfo) == vendor)
					&& (dtmProxy.DeviceTypeId == productCode))
				{
					yield return dtmProxy;
				}
			}
		}

		private string GetManufacturerId(string dtmInfo)
		{
			// Lazy match takes the first manufacturerId attribute; a "0x" hexadecimal value yields
			// its decimal number, otherwise the second match keeps only the first run of digits,
			// and a missing attribute yields an empty string.
			var matchResult = Regex.Match(dtmInfo, "manufacturerId=\"(.*?)\"");
			if (matchResult.Groups[1].Value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				return Convert.ToUInt32(matchResult.Groups[1].Value, 16).ToString(CultureInfo.InvariantCulture);

			return Regex.Match(matchResult.Value, @"\d+").Value;
		}

		/// <summary>
		/// This event would be raised when a catlalog is about to change, i.e. the catalog is reloaded.
		/// </summary>
		/// <param name="e">This parameter contains the information about the event being generated.</param>
		protected virtual void OnCatalogChanging(CatalogChangingEventArgs e)
		{ 
			TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.OnCatalogChanging", TraceEventType.Verbose);
		
			if (this.catalogChanging != null)
			{
				this.catalogChanging(this, e);
			}
		}

		/// <summary>
		/// This event is raised when a catalog change has been made, i.e. the catalog has been reloaded.
		/// </summary>
		/// <param name="e">This parameter contains the information about the event being generated.</param>
		protected virtual void OnCatalogChanged(CatalogChangedEventArgs e)
		{ 
			TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.OnCatalogChanged", TraceEventType.Verbose);
		
			if (this.catalogChanged != null)
			{
				TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.OnCatalogChanged.Notify", TraceEventType.Verbose);
				this.catalogChanged(this, e);
			}
		}
		
		/// <summary>
		/// Initialize method - must be invoked when object derived from this class are created in order to
		/// proper initialize them.
		/// </summary>
		private void Initialize()
		{
			TraceWrapper.WriteMessageToLogDebug(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.Initialize", TraceEventType.Verbose);
		}

		internal bool InternalLoadCatalog(IList<IDtmProxy> dtmTypes)
		{ 
			TraceWrapper.WriteMessageToLog(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.LoadCatalog", TraceEventType.Information);
			
			bool result = false;
			
			// Changing and Changed are both raised even when dtmTypes is null, so listeners always
			// see a matched pair while the result stays false.
			OnCatalogChanging(new CatalogChangingEventArgs());
			
			if (dtmTypes != null)
			{
				// Both the list and the hash-key table are cleared, so only the supplied drivers
				// remain in the catalog.
				this.dtmTypes.Clear();
				this.dtmHashKeyToDtmProxyTable.Clear();

				// The cast means the supplied list must hold only DtmProxy instances, otherwise
				// the loop throws partway through after the list was already cleared.
				foreach (DtmProxy dtm in dtmTypes)
				{
					// Initialization must come before the IsCatalogObject check and before HashKey
					// is read, because both depend on the proxy being initialized.
					dtm.InternalInitialize(this.syritiaFdtContainer, true, false);

					if (dtm.IsCatalogObject)
					{
						this.dtmTypes.Add(dtm);
						// The first proxy with a given hash key wins the table; later ones are
						// still added to DtmTypes.
						if (this.dtmHashKeyToDtmProxyTable.ContainsKey(dtm.HashKey))
						{
							TraceWrapper.WriteMessageToLog(DtmCatalog.traceSource, this.resourceManager, "Error.DtmProxyHashKeyAlreadyAdded", TraceEventType.Error);
						}
						else
						{
							this.dtmHashKeyToDtmProxyTable.Add(dtm.HashKey, dtm);
						}
					}
				}
				TraceWrapper.WriteMessageToLog(DtmCatalog.traceSource, this.resourceManager, "DtmCatalog.LoadCatalog.Loaded", TraceEventType.Information);
				
				result = true;
			}
			
			OnCatalogChanged(new CatalogChangedEventArgs(this));
			
			return result;
		}

		internal object InternalLoadCatalog(object[] methodParameters)
		{
			IList<IDtmProxy> deviceTypes = methodParameters[0] as IList<IDtmProxy>;

			return this.InternalLoadCatalog(deviceTypes);
		}

		internal bool InternalContains(IDtmProxy dtmProxy)
		{ 
			if (dtmProxy == null)
			{
				TraceWrapper.WriteMessageToLog(DtmCatalog.traceSource, null, "ArgumentNullException.DtmProxy", TraceEventType.Error);
				throw new ArgumentNullException("dtmProxy");
			}
			
			bool matchOnProgIDOnly = false;
			bool result = false;
			// A missing or non-boolean IsUsableChecksOnlyProgId setting means the full hash-key
			// comparison is used.
			if (!bool.TryParse(ConfigurationManager.AppSettings["IsUsableChecksOnlyProgId"], out matchOnProgIDOnly))
			{
				matchOnProgIDOnly = false;
			}

			if (matchOnProgIDOnly)
			{
				if (this.syritiaFdtContainer.SpecialProgIdMatch(dtmProxy.ProgId, false))
				{
					result = true;
				}
				else
				{
					foreach (var dtm in dtmHashKeyToDtmProxyTable.Values)
					{
						// Ordinal-sensitive comparison: ProgIds differing only in case do not
						// match.
						if (dtm.ProgId.CompareTo(dtmProxy.ProgId) == 0)
						{
							result = true;
							break;
						}
					}
				}
			}
			else
			{
				result = dtmHashKeyToDtmProxyTable.ContainsKey(dtmProxy.HashKey);
			}

			// The null check is always true here, because null was rejected at the top.
			if (!result && dtmProxy != null)
			{
				//There is a significant amount of ProjectNodes whereby the ClassId was replaced with the ProgId at
				//configuration time. This is unfortunate, since ProgId's could have other formats than ClassId.
				//Therefore a matching may fail because we compare the ClassId's.
				//Workaround: iterate over the dtmHashKeyToDtmProxyTable.Values in case result == false and 
				//compare Type GUID's instead of ClassId's.
				foreach (var dtmProxyHashTableEntry in dtmHashKeyToDtmProxyTable)
				{
					// The lookup of the argument's type does not depend on the entry and repeats
					// on every pass.
					var parameterType = ActivationContextHelper.GetTypeFromProgID(dtmProxy.ProgId);
					var dictionaryType = ActivationContextHelper.GetTypeFromProgID(dtmProxyHashTableEntry.Value.ProgId);
					// With no ClassId on the argument, a match needs both the same type GUID and
					// the same ProgId; the ClassId comparison below is skipped.
					if (parameterType != null && dictionaryType != null && dtmProxy.ClassId == null)
					{
						var parameterTypeGuid = parameterType.GUID;
						if ((dictionaryType.GUID.ToString() == parameterTypeGuid.ToString()) 
							&& (dtmProxyHashTableEntry.Value.ProgId == dtmProxy.ProgId))
						{
							// we are done
							return true;
						}
						continue;
					}
					// Reached when a type cannot be resolved or the argument has a ClassId; both
					// ClassId and ProgId must then be equal.
					if (dtmProxyHashTableEntry.Value.ClassId == dtmProxy.ClassId 
						&& dtmProxyHashTableEntry.Value.ProgId == dtmProxy.ProgId)
					{
						// no need to go any further
						return true;
					}
				}
			}

			return result;
		}

		internal object InternalContains(object[] methodParameters)
		{ 
			IDtmProxy dtmProxy = methodParameters[0] as IDtmProxy;

			return this.InternalContains(dtmProxy);
		}
	}
}
