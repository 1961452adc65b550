using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using Syritia.Internal.Components;
using System.Configuration;
using System.Threading;
using System.Globalization;
using System.Reflection;
using Syritia.Properties;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Security;

namespace Syritia.Components
{
	public sealed partial class SyritiaComponentFramework : ISyritiaCommandProvider, ISyritiaComponentFramework
	{
		#region MergeConfigFiles and protection

		/// <summary>
		/// Merges .config file (create .config.merged)
		/// </summary>
		public void MergeConfigFiles()
		{
			// Extension folders must be known before ConfigurationService2 is built, because it
			// receives them. Unlike InitConfigurationService, this replaces any existing service.
			this.DetermineExtensionFolders();
			if (Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX)
			{
				if (this.requestedAppConfig == null)
					configurationService = new ConfigurationService2(extensionFolders.ToArray(typeof(string)));
				else
					configurationService = new ConfigurationService2(this.requestedAppConfig, this.requestedUserConfig, extensionFolders.ToArray(typeof(string)));
			}
			else
			{
				// This path merges nothing into a file: it reads the main config and its
				// <name>.*.config add-ons together, so the read below shows whether they load.
				if (this.requestedAppConfig == null)
					configurationService = new ConfigurationService();
				else
					configurationService = new ConfigurationService(this.requestedAppConfig, this.requestedUserConfig);
				configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Components");
			}
		}
		/// <summary>
		/// Protects .config file with encryption
		/// </summary>
		public void ProtectConfiguration()
		{
			this.DetermineExtensionFolders();
			// Passing null selects the default files with extension folders. A service already
			// created earlier decides which files get encrypted.
			this.InitConfigurationService(null, null);

			if (Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX)
			{
				// The static call works on ConfigurationService2's own files. The type test only
				// confirms that the Windows service was actually created.
				if (this.configurationService is Syritia.Internal.Components.ConfigurationService2)
					Syritia.Internal.Components.ConfigurationService2.ProtectConfiguration();
				else
					Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Encryption failed! Invalid cast within method SyritiaComponentFramework.EncryptConfiguration!");
			}
		}
		/// <summary>
		/// Unprotects .config file with encryption
		/// </summary>
		public void UnprotectConfiguration()
		{
			this.DetermineExtensionFolders();
			this.InitConfigurationService(null, null);

			if (Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX)
			{
				if (this.configurationService is Syritia.Internal.Components.ConfigurationService2)
					Syritia.Internal.Components.ConfigurationService2.UnprotectConfiguration();
				else
					Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Decryption failed! Invalid cast within method SyritiaComponentFramework.DecryptConfiguration!");
			}
		}
		#endregion

		#region Members
		private string requestedAppConfig;
		private string requestedUserConfig;

		/// <summary>
		/// Once this is set, GetComponent also completes the startup of components loaded on
		/// demand.
		/// </summary>
		internal bool inOrAfterStartupCompleted = false;

		/// <summary>
		/// Keyed by component name. SortedList enumerates by key, so the initialization passes run
		/// in name order, not in configuration order.
		/// </summary>
		private SortedList syritiaComponents = null;
		internal ArrayList syritiaComponentsInStartupCompletingOrder = new ArrayList(40);

		// Mapping from type name to component name
		private Hashtable services = new Hashtable(100);
		private ServiceContainer serviceContainer = new ServiceContainer();

		private ISite site = null;

		private ISyritiaConfigurationService configurationService = null;

		private bool initialized = false;

		private CultureInfo uiCulture = null;

		/// <summary>
		/// Missing services are traced once and then recorded here. The two names seeded in the
		/// constructor are never traced.
		/// </summary>
		private Dictionary<string, object> knownNonAvailableServices = new Dictionary<string, object>();

		/// <summary>
		/// Assembly names that failed once return null at once on later requests, without
		/// rescanning the folders.
		/// </summary>
		private Hashtable unresolvedAssemblies = new Hashtable();
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor of the SyritiaComponentContainer.
		/// </summary>
		public SyritiaComponentFramework()
		{
			Tracing.SyritiaComponentFramework.TraceInformation("################################# Startup at " + DateTime.Now.ToString());
			this.knownNonAvailableServices.Add("Syritia.UIFramework.IEditorControl", null);
			this.knownNonAvailableServices.Add("Syritia.Online.IOnlineContext", null);
		}

		/// <summary>
		/// Constructor for the SyritiaComponentContainer
		/// </summary>
		/// <param name="appConfigName">Path and name of the Syritia-AppConfig-File</param>
		/// <param name="userConfigName">Path and name of the Syritia-UserConfig-File</param>
		public SyritiaComponentFramework(string appConfigName, string userConfigName)
			: this()
		{
			// The application file must exist. The user file only needs a name, and its existence
			// is not checked.
			if ((appConfigName == null) || (!File.Exists(appConfigName)))
				throw new ArgumentException("Invalid application .config file name.");

			if (userConfigName == null)
				throw new ArgumentException("Invalid user .config file name.");

			// Stored as full paths so a later change of working directory does not change which
			// files are used.
			this.requestedAppConfig = Path.GetFullPath(appConfigName);
			this.requestedUserConfig = Path.GetFullPath(userConfigName);
			Tracing.SyritiaComponentFramework.TraceInformation("User Config: '{0}'; App Config: '{1}'", this.requestedUserConfig, this.requestedAppConfig);
		}
		#endregion

		#region Uninitializing
		/// <summary>
		/// Destructor to ensure Dispose is called.
		/// </summary>
		~SyritiaComponentFramework()
		{
			Dispose(false);
		}

		/// <summary>
		/// Event raised if the container is disposed of when calling the <see cref="Dispose()"/> method.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases all resources used by this SyritiaComponentFramework.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all the resources used by this SyritiaComponenetFramework.
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			// The finalizer path does nothing. Only an explicit Dispose detaches from the site
			// container, flushes tracing and raises Disposed.
			if (!disposing) return;

			lock (this)
			{
				if (site != null && site.Container != null)
					site.Container.Remove(this);

				Tracing.SyritiaComponentFramework.TraceInformation("disposing SyritiaComponentFramework");
				Tracing.SyritiaComponentFramework.Flush();

				if (Disposed != null)
					Disposed(this, EventArgs.Empty);
			}
		}
		#endregion

		#region ISyritiaComponentContainer Members
		/// <summary>
		/// Gets/Sets the CultureInfo which is used for UI language settings. 
		/// If not set the system culture as set from the operating system is used (<see cref="System.Threading.Thread.CurrentUICulture"/>).
		/// </summary>
		/// <remarks>
		/// The Culture must be set before Calling <see cref="Init"/>
		/// </remarks>
		/// <seealso cref="System.Globalization.CultureInfo"/>
		public System.Globalization.CultureInfo UICulture
		{
			get { return this.uiCulture; }
			set { this.uiCulture = value; }
		}

		/// <summary>
		/// Initializes the component container
		/// </summary>
		public void Init()
		{
			DetermineExtensionFolders();
			// The resolver must be hooked before any component type is loaded, so that
			// dependencies placed in extension folders can be found.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			// Init configuration Service
			InitIntrinsicServices(this.requestedAppConfig, this.requestedUserConfig);
			// The UI culture is fixed before any component is created. The precedence is the
			// UICulture property, then the StartupUILanguage section, and otherwise the thread's
			// culture is left unchanged.
			using (Tracing.Indent(Tracing.SyritiaComponentFramework, "Initializing components"))
			{
				// use specified culture instead of ui culture from Windows Config
				if (this.uiCulture != null)
					System.Threading.Thread.CurrentThread.CurrentUICulture = this.uiCulture;
				else
				{
					StartupUILanguageConfiguration startupCulture = (StartupUILanguageConfiguration)this.configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage");
					if (startupCulture != null)
						System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(startupCulture.LanguageName);
				}

				ComponentReferenceConfiguration[] componentReferenceConfigurations = (ComponentReferenceConfiguration[])configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Components");

				// A missing section is reported and Init returns. Initialized stays false, so
				// every later GetComponent throws.
				if (componentReferenceConfigurations == null)
				{
					ReportUnexpectedException(new InvalidOperationException("Could not find 'Syritia.SyritiaComponentFramework.Components' section in the XML configuration"), Resources.ErrorInAppConfig);
					return;
				}

				syritiaComponents = new SortedList(componentReferenceConfigurations.Length);

				foreach (ComponentReferenceConfiguration config in componentReferenceConfigurations)
				{
					if (config.Type == null)
					{
						ReportUnexpectedException(new GeneralSyritiaException(String.Format(
							CultureInfo.InvariantCulture,
							"Invalid component definition in the XML configuration. \n The component {0} must have a type.",
							config.Name)), Resources.ErrorInAppConfig);
						continue;
					}
					try
					{
						Tracing.SyritiaStartupProgress.TraceInformation("Found component " + config.Name);
						// SortedList.Add throws ArgumentException for an existing key. The first
						// definition of a name is kept and later ones are reported and skipped.
						syritiaComponents.Add(config.Name, new Syritia.Internal.Components.ComponentSite(this, config.Name, config.Type, config.LoadOnDemand));
					}
					catch (ArgumentException)
					{
						ReportUnexpectedException(new GeneralSyritiaException(String.Format(
							CultureInfo.InvariantCulture,
							"Double component definition in the XML configuration file (Name='{0}'; Type='{1}')",
							config.Name, config.Type)), Resources.ErrorInAppConfig);
						continue;
					}
					// Each component name maps to itself. A service short name already used as a
					// key keeps its first owner.
					this.services.Add(config.Name, config.Name);

					if (config.Services != null)
						foreach (string serviceTypeName in config.Services)
						{
							// Service entries must be assembly-qualified. For "Ns.IFoo, Ns.Asm"
							// the key becomes "Ns.IFoo", which matches Type.FullName at lookup. An
							// entry without a comma is reported and skipped.
							int firstComma = serviceTypeName.IndexOf(',');
							if (firstComma == -1)
							{
								ReportUnexpectedException(new GeneralSyritiaException(String.Format(
									CultureInfo.InvariantCulture,
									"Error in the XML configuration: The service '{0}' is not fully qualified. Add the assembly name separated with a coma.",
									serviceTypeName)), Resources.ErrorInAppConfig);
								continue;
							}

							string sn = serviceTypeName.Substring(0, firstComma);

							// The type is loaded for validation only in strict mode. Otherwise a
							// misspelt service is noticed only when it is requested. With
							// throwOnError set, GetType throws instead of returning null.
							if (Tracing.Strict)
							{
								try
								{
									if (Type.GetType(serviceTypeName, true) == null)
									{
										ReportUnexpectedException(new GeneralSyritiaException(String.Format(
											CultureInfo.InvariantCulture,
											"Error in the XML configuration: The service '{0}' cannot be found.",
											serviceTypeName)), Resources.ErrorInAppConfig);
									}
								}
								catch (FileNotFoundException f)
								{
									ReportUnexpectedException(new GeneralSyritiaException(String.Format(
										CultureInfo.InvariantCulture,
										"Error while loading the Service '{0}' as it is defined in the xml configuration:\n{1}",
										serviceTypeName,
										f.Message), f), Resources.ErrorInAppConfig);
								}
								catch (TargetInvocationException te)
								{
									ReportUnexpectedException(new GeneralSyritiaException(String.Format(
										CultureInfo.InvariantCulture,
										"Error while loading the Service '{0}' as it is defined in the xml configuration:\n{1}",
										serviceTypeName,
										te.Message), te), Resources.ErrorInAppConfig);
								}
								catch (TypeLoadException tl)
								{
									ReportUnexpectedException(new GeneralSyritiaException(String.Format(
										CultureInfo.InvariantCulture,
										"Error while loading the Service '{0}' as it is defined in the xml configuration:\n{1}",
										serviceTypeName,
										tl.Message), tl), Resources.ErrorInAppConfig);
								}
							}
							// if the service is already registered (by another component) then the first version will be available
							// (even possibly a different version of the service than requested..)
							if (!this.services.ContainsKey(sn))
							{
								Tracing.SyritiaStartupProgress.TraceInformation("Found service: " + sn + " in component " + config.Name);
								this.services.Add(sn, config.Name);
							}
						}
				}

				// The framework must list itself under this name. Its site receives this instance
				// instead of a newly created component.
				if (!syritiaComponents.Contains("Syritia.ComponentFramework.SyritiaComponentFramework"))
				{
					ReportUnexpectedException(new InvalidOperationException("Could not find the mandatory base component 'Syritia.SyritiaComponentFramework.Components, Syritia.ComponentsImpl' in the section 'Syritia.ComponentFramework.SyritiaComponentFramework' of the XML configuration."), Resources.ErrorInAppConfig);
					return;
				}

				((ComponentSite)syritiaComponents["Syritia.ComponentFramework.SyritiaComponentFramework"]).Component = this;

				Tracing.SyritiaStartupProgress.TraceInformation(string.Format("Initializing {0} components", syritiaComponents.Values.Count));

				// Initialize new Components
				foreach (ComponentSite componentSite in syritiaComponents.Values)
				{
					if (!componentSite.LoadOnDemand)
					{
						try
						{
							componentSite.Initialize();
						}
						catch (Exception ex)
						{
							ReportUnexpectedException(ex, string.Format(CultureInfo.CurrentCulture, Resources.ErrorInComponentXY, componentSite.Name));
						}
					}
				}

				// This is set only after every eager component has been initialized. From here on,
				// components may look each other up.
				this.initialized = true;

				foreach (ComponentSite componentSite in syritiaComponents.Values)
				{
					if (!componentSite.LoadOnDemand)
					{
						try
						{
							Tracing.SyritiaStartupProgress.TraceInformation("Completing startup for component " + componentSite.Name);
							componentSite.EnsureStartupCompleting();
						}
						catch (Exception ex)
						{
							ReportUnexpectedException(ex, string.Format(CultureInfo.CurrentCulture, Resources.ErrorInComponentXY, componentSite.Name));
						}
					}
				}

				if (StartupCompleting != null)
					StartupCompleting(this, EventArgs.Empty);

				// This is set before the third pass, so components looked up during that pass are
				// also driven through EnsureStartupCompleted.
				this.inOrAfterStartupCompleted = true;

				// The third pass runs in the order components went through StartupCompleting, not
				// in name order. It iterates a copy so that the original list may change while the
				// pass runs.
				foreach (ComponentSite componentSite in (ArrayList)syritiaComponentsInStartupCompletingOrder.Clone())
				{
					if (!componentSite.LoadOnDemand)
					{
						try
						{
							Tracing.SyritiaStartupProgress.TraceInformation("Completed startup for component " + componentSite.Name);

							componentSite.EnsureStartupCompleted();
						}
						catch (Exception ex)
						{
							ReportUnexpectedException(ex, string.Format(CultureInfo.CurrentCulture, Resources.ErrorInComponentXY, componentSite.Name));
						}
					}
				}

				if (StartupCompleted != null)
					StartupCompleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Calls to this method are compiled only into DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		private void ValidateComponents()
		{
			foreach (ComponentSite site in syritiaComponents.Values)
			{
				if (site.LoadOnDemand)
				{
					if (site.IsLoaded)
						Tracing.SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "Component '{0}' is marked as 'LoadOnDemand' but is already loaded!", site.Name);
					else
						Tracing.SyritiaComponentFramework.TraceInformation("Component '{0}' will be loaded on demand.", site.Name);
				}
				else
					Tracing.SyritiaComponentFramework.TraceEvent(TraceEventType.Verbose, 0, "Component '{0}' is loaded immedately.", site.Name);
			}
		}

		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			if (this.unresolvedAssemblies.ContainsKey(args.Name))
				return null;

			string[] name = args.Name.Split(new Char[] { ',' });

			foreach (string extensionFolder in extensionFolders)
			{
				try
				{
					string assemblyPath = Path.Combine(extensionFolder, name[0] + ".dll");
					if (File.Exists(assemblyPath))
					{
						return Assembly.Load(AssemblyName.GetAssemblyName(assemblyPath));
					}
				}
				catch (DirectoryNotFoundException dnfe)
				{
					Tracing.SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Extension Directory not found: " + dnfe.Message);
				}
				catch (IOException ioe)
				{
					Tracing.SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Cannot load Extension Assembly: " + ioe.Message);
				}
			}

			// Failures are cached by full requested name. A file added to an extension folder
			// afterwards is not found again in this process.
			this.unresolvedAssemblies.Add(args.Name, null);
			return null;
		}

		/// <summary>
		/// Checks if a Component is available (= configured in the configuration).
		/// </summary>
		/// <param name="name">The name of the component</param>
		/// <returns>True if the Component exists</returns>
		public bool IsComponentAvailable(string name)
		{
			return syritiaComponents.Contains(name);
		}

		/// <summary>
		/// Returns the component with the specified name or throws an <see cref="SyritiaComponentNotInstalledException"/> if the component
		/// cannot be loaded.
		/// <seealso cref="ServiceLocation"/> for more information about Service/Component Location.
		/// </summary>
		/// <param name="name">The component name. Names are case sensitive!</param>
		/// <returns>The component (usually an <see cref="System.Windows.Forms.UserControl"/>) that was loaded.</returns>
		public IComponent GetComponent(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (!this.initialized)
				throw new InvalidOperationException(Syritia.Properties.Resources.AccessToOtherComponentsIsNotAllowedDuringInitialization);

			ComponentSite componentSite = (ComponentSite)syritiaComponents[name];
			if (componentSite == null)
				throw new SyritiaComponentNotInstalledException(string.Format(
					CultureInfo.InvariantCulture,
					"The component '{0}' is not configured in the XML configuration",
					name));

			// if the component is loaded, it is never started twice.
			componentSite.EnsureStartupCompleting();

			// if the startup was already completed, then also call the componentSite so that the Component really gets loaded
			if (inOrAfterStartupCompleted)
				componentSite.EnsureStartupCompleted();

			return componentSite.Component;
		}

		/// <summary>
		/// Is raised before the startup is complete. Components can perform startup operations on this event. Please make
		/// sure your operations are as fast as possible.
		/// </summary>
		public event EventHandler StartupCompleting;

		/// <summary>
		/// Is raised after the startup is completed.
		/// </summary>
		public event EventHandler StartupCompleted;
		#endregion

		#region Terminate (ISyritiaComponentContainer.Terminating, ISyritiaComponentContainer.Terminated, CanTerminate, Terminate)
		/// <summary>
		/// Event raised before the components container is terminated. Components can abort this term. 
		/// <seealso cref="Terminate()"/>
		/// 
		/// <para>
		/// You may not initiate a Restart by calling <see cref="Terminate()"/> or
		/// <see cref="ISyritiaCommandManager.InvokeCommand(ISyritiaCommand)"/> with <see cref="Syritia.Internal.Components.FileExitCommand"/> while handling this event as this
		/// may lead to a deadlock.
		/// </para>
		/// </summary>
		public event CancelEventHandler Terminating;

		/// <summary>
		/// Is raised after the Components and their containers are terminated with <see cref="Terminate()"/>. 
		/// <para>
		/// It is dispatched after all components
		/// were saved and disposed.
		/// </para>
		/// <para>
		/// You may not initiate a new Restart by calling <see cref="Terminate()"/> or
		/// <see cref="ISyritiaCommandManager.InvokeCommand(ISyritiaCommand)"/> with <see cref="Syritia.Internal.Components.FileExitCommand"/> while handling this event as this
		/// may lead to a deadlock.
		/// </para>
		/// </summary>
		public event EventHandler Terminated;

		private bool userInteractive = true;
		/// <summary>
		/// Determines if a Ui can be offered. 
		/// </summary>
		public bool UserInteractive
		{
			get
			{
				return this.userInteractive;
			}
			set
			{
				this.userInteractive = value;
			}
		}

		/// <summary>
		/// Asks the components and the <see cref="Terminating"/> handlers whether the termination may proceed.
		/// </summary>
		/// <returns>False if the terminate is canceled.</returns>
		public bool CanTerminate()
		{
			// Components are asked in reverse startup-completing order. The first one that objects
			// ends the check, and the Terminating handlers are then never raised.
			for (int i = this.syritiaComponentsInStartupCompletingOrder.Count - 1; i >= 0; i--)
			{
				ComponentSite componentSite = (ComponentSite)syritiaComponentsInStartupCompletingOrder[i];
				if (componentSite.OnTerminating())
					return false;
			}
			return !OnTerminating();
		}

		/// <summary>
		/// Default Handler to query if the Program can terminate
		/// </summary>
		/// <returns></returns>
		private bool OnTerminating()
		{
			// With no handlers there is no objection.
			if (Terminating == null)
				return false;

			CancelEventArgs cea = new CancelEventArgs();
			try
			{
				Terminating(this, cea);
			}
			catch (Exception)
			{
				throw;
			}

			return cea.Cancel;
		}

		/// <summary>
		/// Terminates the SyritiaComponentFramework and all components in the reverse order they were loaded.
		/// </summary>
		public void Terminate()
		{
			// Components are disposed in reverse startup-completing order. Sites whose Component
			// is null are skipped.
			for (int i = this.syritiaComponentsInStartupCompletingOrder.Count - 1; i >= 0; i--)
			{
				ComponentSite componentSite = (ComponentSite)syritiaComponentsInStartupCompletingOrder[i];
				IDisposable instance = componentSite.Component;
				if (instance != null)
					instance.Dispose();
			}

			// save edit user config
			((ISyritiaConfigurationManagementService)configurationService).SaveUserConfiguration();

			// After this, IsComponentAvailable is false for every name and GetComponent throws the
			// not-installed exception.
			syritiaComponents.Clear();

			if (Terminated != null)
				Terminated(this, EventArgs.Empty);
		}
		#endregion

		#region ISyritiaCommandProvider Members
		IEnumerable ISyritiaCommandProvider.Commands
		{
			get
			{
				// A new command object is created on every read.
				return new Command[] { new Syritia.Internal.Components.FileExitCommand(this) };
			}
		}
		#endregion

		#region IntrinsicServices
		/// <summary>
		/// The configuration service must exist first because the limits, path and resource
		/// services are built from it. ApplicationPaths.Initialize is non-public and reached by
		/// reflection. If it is renamed, GetMethod returns null and Invoke throws
		/// NullReferenceException.
		/// </summary>
		private void InitIntrinsicServices(string appConfigName, string userConfigName)
		{
			InitConfigurationService(appConfigName, userConfigName);

			// ServiceContainer.AddService throws ArgumentException for a type that is already
			// added, so these registrations succeed only once per instance.
			this.serviceContainer.AddService(typeof(ISyritiaComponentFramework), this);
			this.serviceContainer.AddService(typeof(ISyritiaConfigurationService), this.configurationService);
			this.serviceContainer.AddService(typeof(ILimitsService), new LimitsService(configurationService));

			ApplicationPathService aps = ApplicationPathService.Create(this.configurationService);
			this.serviceContainer.AddService(typeof(ISyritiaApplicationPathService), aps);

			MethodInfo initialize = typeof(ApplicationPaths).GetMethod("Initialize", BindingFlags.Static | BindingFlags.NonPublic);
			initialize.Invoke(null, new object[] { aps });
		}

		private void InitConfigurationService(string appConfigName, string userConfigName)
		{
			try
			{
				// A service is created only when none exists, so one built earlier by
				// MergeConfigFiles or ProtectConfiguration is kept. With explicit file names,
				// ConfigurationService2 gets no extension folders.
				if (this.configurationService == null)
				{
					if (Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX)
					{
						// normal working routine in our runtime:
						if (appConfigName == null)
							configurationService = new ConfigurationService2(extensionFolders.ToArray(typeof(string)));
						else
							configurationService = new ConfigurationService2(appConfigName, userConfigName, null);
					}
					else
					{
						if (appConfigName == null)
							configurationService = new ConfigurationService();
						else
							configurationService = new ConfigurationService(appConfigName, userConfigName);
					}
				}
			}
			catch (ConfigurationErrorsException e)
			{
				// If a handler swallows this report, configurationService stays null.
				ReportUnexpectedException(e, "Cannot initialize the configuration service.");
			}
		}
		#endregion

		#region Service Management
		/// <summary>
		/// Returns the service object registered by the component with the specified service type 
		/// <seealso cref="Syritia.Components.Design.SyritiaComponentServiceAttribute"/>
		/// <para>
		/// Two different kinds of services can be returned: Either directly the implementing component or an object obtained from
		/// the component through the <see cref="IServiceProvider"/> interface <see cref="ServiceLocation"/>.
		/// </para>
		/// <para>
		/// Services are first queried from the ServiceContainer owned by the <see cref="Syritia.Components.SyritiaComponentFramework"/>. If the
		/// service is not known by the container then all other components are asked if they implement the service. Please avoid heavy use
		/// of this functionality due to performance consideration.
		/// </para>
		/// </summary>
		/// <param name="serviceType">The type of service requested.</param>
		/// <returns>An instance of the requested service.</returns>
		public object GetService(Type serviceType)
		{
			// Intrinsic and already cached services are answered before any component is asked.
			object service = this.serviceContainer.GetService(serviceType);
			if (service == null)
				service = GetServiceFromComponent(serviceType);
			return service;
		}

		private object GetServiceFromComponent(Type serviceType)
		{
			// The lookup uses FullName without the assembly, matching the keys built in Init.
			// Equal type names from different assemblies share one entry.
			string componentName = (string)this.services[serviceType.FullName];
			if (componentName == null)
			{
				if (!this.knownNonAvailableServices.ContainsKey(serviceType.FullName))
				{
					Tracing.SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "The service {0} is not available.", serviceType.FullName);
					this.knownNonAvailableServices.Add(serviceType.FullName, null);
				}
				return null;
			}

			// This throws before initialization has finished. It also loads an on-demand
			// component.
			object sourceComponent = GetComponent(componentName);

			// the service can only be provided by the SyritiaComponentFramework. ConfigurationManagementService is installed by both
			// the ConfigurationService and the SyritiaComponentFramwork.
			object service = null;
			// This check is repeated after GetComponent because loading the component can itself
			// install the service.
			service = this.serviceContainer.GetService(serviceType);
			if (service != null)
				return service;

			// resources are implemented by the component itself
			if (sourceComponent == this && serviceType == typeof(ICommonResourceService2))
				service = new CommonResourceService(configurationService);

			if (service == null)
			{
				IServiceProvider serviceProvider = sourceComponent as IServiceProvider;

				if (serviceProvider != null)
					service = serviceProvider.GetService(serviceType);
				if (service == null && serviceType.IsAssignableFrom(sourceComponent.GetType()))
					service = sourceComponent;
				if (service == null)
				{
					if (serviceProvider == null)
						throw new ServiceNotFoundException("The component neither implements the service directly nor implements IServiceProvider.", serviceType.AssemblyQualifiedName, componentName);
					else
						throw new ServiceNotFoundException(serviceType.AssemblyQualifiedName, componentName);
				}
			}

			// cache service
			try
			{
				// The result is cached so the next request is answered by the container.
				// AddService throws ArgumentException when the type is already present.
				serviceContainer.AddService(serviceType, service);
			}
			catch (ArgumentException)
			{
				throw new ServiceNotFoundException("Service already installed!", serviceType.AssemblyQualifiedName, componentName);
			}

			return service;
		}
		#endregion

		#region Exception Reporting
		/// <summary>
		/// Report for an exception from the SYRITIA Framework, e.g. the Container Site. It will <b>not</b> catch exceptions from 
		/// the SYRITIA components.
		/// </summary>
		public sealed class UnexpectedExceptionEventArgs : EventArgs
		{
			private string message;
			private Exception exception;

			/// <summary>
			/// Returns the exception that was not expected.
			/// </summary>
			public Exception Exception
			{
				get { return exception; }
			}

			/// <summary>
			/// Returns the message which gives some more context information about the exception.
			/// </summary>
			public string Message
			{
				get { return message; }
			}

			internal UnexpectedExceptionEventArgs(Exception exception, string message)
			{
				this.message = message;
				this.exception = exception;
			}
		}
		/// <summary>
		/// Delegate for <see cref="UnexpectedException"/>
		/// </summary>
		public delegate void UnexpectedExceptionEventHandler(object sender, UnexpectedExceptionEventArgs e);

		/// <summary>
		/// Event raised if an unexpected exception occured. Should log the exception and (if UserInteractive is true)
		/// also inform the user.
		/// </summary>
		/// <seealso cref="UserInteractive"/>
		/// <seealso cref="ReportUnexpectedException(System.Exception,string)"/>
		public event UnexpectedExceptionEventHandler UnexpectedException;

		/// <summary>
		/// Reports an unexpected exception to the component containter and thereby calls the exception handler. This method
		/// can only be used for exceptions that occur in the SYRITIA Components Framework and all exceptions that occur in SYRITIA components
		/// must be handled in the components.
		/// </summary>
		/// <param name="exception">The exception that occured</param>
		/// <param name="message">A message that contains additional context information that can help to explain what happened.</param>
		public void ReportUnexpectedException(Exception exception, string message)
		{
			// Without a subscriber the exception is thrown here. During Init the first
			// configuration or component error then aborts the remaining startup.
			if (UnexpectedException != null)
				UnexpectedException(this, new UnexpectedExceptionEventArgs(exception, message));
			else
				throw exception;
		}
		#endregion

		ISite IComponent.Site
		{
			get
			{
				return site;
			}
			set
			{
				site = value;
			}
		}
	}
}
