using System;
using System.Resources;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.Container;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Base class of all simple (none collectionals) commands
	/// </summary>
    public abstract class AbstractBaseCommand : Command
    {
	    #region Member
	    protected FdtMediator fdtMediator;
		protected ResourceManager resourceManager;
		protected Syritia.UIFramework.IUIFramework2 uiFramework;
		protected string applicationTitle;
		#endregion

		#region Properties

		internal FdtMediator FdtMediator
		{
			get { return fdtMediator; }
		}

			
		internal ResourceManager ResourceManager
		{
			get { return resourceManager; }
		}			

		internal string ApplicationTitle
		{
			get { return applicationTitle; }
		}

		/// <summary>
		/// The command's name in the configuration (<see cref="Command.OriginalName"/>), under the
		/// name that the commands set in their constructors.
		/// </summary>
		protected string originalName
		{
			get { return this.OriginalName; }
			set { this.OriginalName = value; }
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="AbstractBaseCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		protected AbstractBaseCommand(FdtMediator fdtMediator)
		{
			// Same checks as AbstractBaseCollectionCommand: a null mediator is reported as a
			// missing container service, and the resource manager and UI framework must exist.
			if(fdtMediator==null)
			{
				throw new ServiceNotFoundException("ISyritiaFdtContainerIntegration");
			}
			this.fdtMediator = fdtMediator;
			if(this.fdtMediator.ResourceManager == null)
			{
				throw new ArgumentNullException("ResourceManager");
			}

			resourceManager = this.fdtMediator.ResourceManager;

			uiFramework = fdtMediator.UIFramework;

			// Precondition
			if(uiFramework == null)
			{
				throw new ArgumentNullException("uiFramework");
			}
		}

        #endregion

        #region ResourceManagerMethods

        /// <summary>
		/// Get a String from the resource
		/// </summary>
		private string GetString(string key)
		{
			return this.resourceManager.GetString(key);
		}

		/// <summary>
		/// Get a string from the resource and format it.
		/// </summary>
		protected string GetString(string key,params object[] ps)
		{
			String msg = GetString(key);
			if(msg == null)
			{
				return key;
			}

			try {
				return String.Format(msg,ps);
			}catch(FormatException) {
				return msg;
			}
		}
		#endregion
	}
}
