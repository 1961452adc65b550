using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Command for a single DTM function
	/// </summary>
    public class DeviceItemFunctionCommand : AbstractBaseCommand
	{
		#region Fields

		private readonly IDtmFunction _dtmFunction;
		private readonly IDtmProxy _dtmProxy;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceItemFunctionCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceItemFunctionCommand(FdtMediator fdtMediator) : base(fdtMediator)
		{
			_dtmFunction = null;
			_dtmProxy = null;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceItemFunctionCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <param name="function">The DTM function</param>
		/// <param name="currentContext">The DTM the function belongs to</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceItemFunctionCommand(FdtMediator fdtMediator, 
											IDtmFunction function,
											IDtmProxy currentContext)
			: this(fdtMediator)
		{
			_dtmFunction = function;
			_dtmProxy = currentContext;

		}

		#endregion

		#region Method

		/// <summary>
		/// Gets the state of the command
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// DtmFunctionStatus is read without a null check, so this command must be built only
			// for functions that have a status, as the menu builder does.
			if (_dtmFunction.DtmFunctionStatus.Hidden) 
				return CommandStates.Disabled;
			// Hidden wins over Enabled, and Enabled wins over Checked.
			if (_dtmFunction.DtmFunctionStatus.Enabled) 
				return CommandStates.Enabled; 
        
			if (_dtmFunction.DtmFunctionStatus.Checked) 
				return CommandStates.Checked;
			return CommandStates.Disabled;
		}
		
		/// <summary>
		/// Starts the execution via MediatorCommand
		/// </summary>
		protected override void OnExecute(object context,params object[] parameters)
		{
			// Instances made with the mediator-only constructor have no function or proxy and do
			// nothing when executed.
			if (_dtmProxy != null && _dtmFunction != null)
			{
				_dtmProxy.InvokeFunction(_dtmFunction);
			}
		}
		#endregion
	}
}
