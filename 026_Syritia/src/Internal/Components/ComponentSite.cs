using System;
using System.ComponentModel;

using Syritia.Components;

namespace Syritia.Internal.Components
{
	internal class ComponentSite : ISyritiaComponentFramework, IServiceProvider, ISite
	{
		// reference to parent framework
		private SyritiaComponentFramework framework;

		// private data for component site
		private string type;
		private string name = "";
		private bool loadOnDemand;
		private IComponent component;

		private bool inStartupCompleting;
		private bool startupCompletingCalled;
		private bool inStartupCompleted;
		private bool startupCompletedCalled;

		// constructor
		internal ComponentSite(SyritiaComponentFramework framework, string name, string type, bool loadOnDemand)
		{
			this.framework = framework;
			this.name = name;
			this.type = type;
			this.loadOnDemand = loadOnDemand;
		}

		#region internal and private properties and methods

		internal bool LoadOnDemand
		{
			get { return this.loadOnDemand; }
		}

		internal bool IsLoaded
		{
			get { return (component != null); }
		}

		public IComponent Component
		{
			get
			{
				EnsureStartupCompleting();
				if (this.framework.inOrAfterStartupCompleted)
				{
					EnsureStartupCompleted();
				}
				return this.component;
			}
			set
			{
				this.component = value;
			}
		}

		internal void Initialize()
		{
			if (this.component != null) return;
			using (Tracing.Indent(Tracing.SyritiaComponentFramework, "Creating: " + this.type))
			{
				Type t = null;
				try
				{
					t = Type.GetType(type);
					if (t == null)
					{
						throw new SyritiaComponentNotFoundException(this.type);
					}
				}
				catch (System.IO.FileNotFoundException)
				{
					throw new SyritiaComponentNotFoundException(this.type);
				}
				catch (System.Reflection.TargetInvocationException)
				{
					throw new SyritiaComponentNotFoundException(this.type);
				}
				catch (TypeLoadException) // happens if dependencies cannot be loaded
				{
					throw new SyritiaComponentNotFoundException(this.type);
				}
				object componentObject = Activator.CreateInstance(t);
				this.component = componentObject as IComponent;
				if (this.component == null)
				{
					throw new InvalidSyritiaComponentException("The Component " + type + " does not implement IComponent.");
				}
				Tracing.SyritiaComponentFramework.TraceInformation("Initializing: " + this.type);
				this.component.Site = this; // whenever the component is instantiated
			}
		}
		#endregion

		// ********** Implementation of ISyritiaComponentFramework **********

		public IComponent GetComponent(string name)
		{
			return this.framework.GetComponent(name);
		}

		public event EventHandler StartupCompleting;
		public event EventHandler StartupCompleted;
		public event CancelEventHandler Terminating;
		public event EventHandler Terminated
		{
			add
			{
				this.framework.Terminated += value;
			}
			remove
			{
				this.framework.Terminated -= value;
			}
		}

		public bool IsComponentAvailable(string name)
		{
			return this.framework.IsComponentAvailable(name);
		}

		public bool CanTerminate()
		{
			return framework.CanTerminate();
		}

		public void Terminate()
		{
			this.framework.Terminate();
		}

		public bool UserInteractive
		{
			get
			{
				return this.framework.UserInteractive;
			}
			set
			{
				this.framework.UserInteractive = value;
			}
		}

		public void ReportUnexpectedException(Exception exception, string message)
		{
			this.framework.ReportUnexpectedException(exception, message);
		}

		// ********** Implementation of interesting internal methods **********

		internal bool OnTerminating()
		{
			if (Terminating == null) return false;
			CancelEventArgs args = new CancelEventArgs();
			try
			{
				Terminating(this, args);
			}
			catch (Exception e)
			{
				Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Exception during OnTerminating of " + this.component.ToString() + ": " + e.ToString());
				throw;
			}
			return args.Cancel;
		}

		internal void EnsureStartupCompleting()
		{
			if (this.startupCompletingCalled) return;
			Initialize();
			if (this.inStartupCompleting)
			{
				throw new InvalidOperationException("Recursion: Accessing the component '" + component.ToString() + "' is not allowed within the StartupCompleting event. Try the StartupCompleted event.");
			}
			this.inStartupCompleting = true;
			try
			{
				using (Tracing.Indent(Tracing.SyritiaComponentFramework, "StartupCompleting on " + type))
				{
					if (StartupCompleting != null) StartupCompleting(this, EventArgs.Empty);
				}
			}
			catch (Exception e)
			{
				Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Exception during StartupCompleting of " + this.component.ToString() + ": " + e.ToString());
				throw;
			}
			finally
			{
				this.framework.syritiaComponentsInStartupCompletingOrder.Add(this);
				this.inStartupCompleting = false;
				this.startupCompletingCalled = true;
			}
		}

		internal void EnsureStartupCompleted()
		{
			if (this.startupCompletedCalled) return;
			if (this.inStartupCompleted)
			{
				// this is perfectly normal, so no exception is thrown
				Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, "Recursion in access to {0} during StartupCompleted event", this.name);
				return;
			}
			this.inStartupCompleted = true;
			try
			{
				if (StartupCompleted != null)
				{
					using (Tracing.Indent(Tracing.SyritiaComponentFramework, "StartupCompleted on " + type))
					{
						StartupCompleted(this, EventArgs.Empty);
					}
				}
			}
			catch (Exception e)
			{
				Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Exception during StartupCompleted of " + this.component.ToString() + ": " + e.ToString());
				throw;
			}
			finally
			{
				this.inStartupCompleted = false;
				this.startupCompletedCalled = true;
			}
		}


		// ********** Implementation of IServiceProvider **********

		public object GetService(Type serviceType)
		{
			if (serviceType == null) throw new ArgumentNullException("serviceType");
			if (serviceType == typeof(ISyritiaComponentFramework))
			{
				return this;
			}
			Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 0, "GetService({0}) of {1}", serviceType.FullName, this.name);
			object result = framework.GetService(serviceType);
#if TRACE
			if (result == null)
				Tracing.SyritiaComponentFramework.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 0, "GetService({0}) of {1} returns null", serviceType.FullName, this.name);
#endif
			return result;
		}


		// ********** Implementation of ISite **********

		public IContainer Container { get { return null; } }
		public bool DesignMode { get { return false; } }
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				throw new NotImplementedException("The name of a component cannot be changed.");
			}
		}

}
}
