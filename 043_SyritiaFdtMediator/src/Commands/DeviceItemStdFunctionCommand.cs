using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Command for a single DTM standard-function
	/// </summary>
    public class DeviceItemStdFunctionCommand : AbstractBaseCommand
	{
		#region Fields

		private readonly IDtmStandardFunction _standardFunction;
		private readonly IDtmProxy _dtmProxy;
		
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceItemStdFunctionCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceItemStdFunctionCommand(FdtMediator fdtMediator) : base(fdtMediator)
		{
			_standardFunction = null;
			_dtmProxy = null;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceItemStdFunctionCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <param name="standardFunction">The standard function</param>
		/// <param name="currentContext">The DTM the function belongs to</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceItemStdFunctionCommand(FdtMediator fdtMediator, 
			IDtmStandardFunction standardFunction,
			IDtmProxy currentContext)
			: this(fdtMediator)
		{
			_standardFunction = standardFunction;
			_dtmProxy = currentContext;
		}

		#region Method

		/// <summary>
		/// Gets the state of the command
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// DtmFunctionStatus is read without a null check; Hidden wins over Enabled, and
			// Enabled wins over Checked.
			if (_standardFunction.DtmFunctionStatus.Hidden) 
				return CommandStates.Disabled;
			if (_standardFunction.DtmFunctionStatus.Enabled) 
				return CommandStates.Enabled; 
        
			if (_standardFunction.DtmFunctionStatus.Checked) 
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
			if (_dtmProxy != null && _standardFunction != null)
			{
				_dtmProxy.InvokeFunction(_standardFunction);
			}
		}
		#endregion
	}
}
