using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Controls;
using Syritia.Fdt.UI.Controls;
using Jigfdt.Fdt100;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Shows the information of the selected DTM
	/// </summary>
    class DeviceInfoCommand : AbstractBaseCommand
    {
	    #region Fields

		private IDtmProxy _currentProxy;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceInfoCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceInfoCommand(FdtMediator fdtMediator) : base(fdtMediator)
		{
			// Evil hardcoded value.
			OriginalName = "Device.Info";

			_currentProxy = null;
		}

        #endregion

        #region methods

        /// <summary>
		/// Gets the state of the command
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
            var ret = CommandStates.Disabled;

            if (!(Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) is IProjectNode projNode)) return ret;

            IList<string> currentDeactivating = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projNode));

            if (currentDeactivating != null && currentDeactivating.Contains(OriginalName))
            {
                return CommandStates.Disabled;
            }

            // Disabled for Dtm and BridgeDtm node types even when the proxy supports information.
            if (projNode.GetNodeType() == NodeType.Dtm || projNode.GetNodeType() == NodeType.BridgeDtm)
                return ret;

            // Remembered for OnExecute, which has no selection of its own.
            _currentProxy = projNode as IDtmProxy;
            if (_currentProxy == null)
                return ret;

            ret = CommandStates.Enabled;

            return ret;
		}

		/// <summary>
		/// call the realy execution code
		/// </summary>
		protected override void OnExecute(object context,params object[] parameters)
		{
			if (_currentProxy != null)
			{
				// Only DTMs that implement IDtmInformation can show information; others do
				// nothing.
				if (!(_currentProxy.EncapsulatedObject is IDtmInformation info))
					return;
				string infoData;
				try
				{
					infoData = info.GetInformation();
				}
				catch(Exception)
				{
					// A failing driver call is swallowed and, like a null result, shows nothing.
					infoData = null;
				}


				if (infoData != null)
				{
					// Create an unique id in InvokeId folder.
					string invokeId = FdtMediator.InvokeIdObjectManager.CreateInvokeIdForNewEntry(_currentProxy);

					DisplayDtmInformation control = new DisplayDtmInformation(infoData, _currentProxy);

					// Set up the parameter for the event.
					string title = this.FdtMediator.CommonResourceService.GetString("Device.Info");
                    CommonUserControlEventArgs eventArgs = new CommonUserControlEventArgs(control, 
					                                                                      _currentProxy, 
					                                                                      invokeId, 
					                                                                      "Info", 
					                                                                      title, 
					                                                                      false);

					// Trigger the event with all of the required information.
					this.FdtMediator.CommonUserControlOpenedInMainFormThread(this, eventArgs);			
				}
			}						
		}
		#endregion
	}
}
