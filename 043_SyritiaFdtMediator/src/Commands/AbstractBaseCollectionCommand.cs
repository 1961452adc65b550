using System;
using System.Resources;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.UI.Controls;
using Syritia.Fdt.UI.Controls.ScanUI;
using Syritia.UIFramework;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Base class of all collection commands
	/// </summary>
    public abstract class AbstractBaseCollectionCommand : CollectionCommand
    {
        #region Members

        protected FdtMediator fdtMediator;
		protected ResourceManager resourceManager;
		protected IUIFramework2 uiFramework;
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
		/// Initializes a new instance of the <see cref="AbstractBaseCollectionCommand"/> class.
		/// </summary>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		protected AbstractBaseCollectionCommand(FdtMediator fdtMediator) 
		{

			// A null mediator is reported as a missing container service, not as a null argument.
			if(fdtMediator==null)
			{
				throw new ServiceNotFoundException("ISyritiaFdtContainerIntegration");
			}

			this.fdtMediator = fdtMediator;
			// The resource manager and UI framework are required up front so later GetString and
			// selection calls need no null checks.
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

        private String GetString(String key)
		{
			return this.resourceManager.GetString(key);
		}

		/// <summary>
		/// Never throws on lookup trouble: a missing key returns the key itself, and a text whose
		/// placeholders do not fit the arguments comes back unformatted.
		/// </summary>
		protected string GetString(string key,params Object[] ps)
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
