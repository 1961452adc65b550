/*
 * Builds the function submenu for the selected device proxy. GetCommandState checks the selection,
 * the deactivated menu entries, and the proxy's usability and parent. It also loads the proxy's
 * functions on demand and stores the proxy in _currentProxy. Each read of SubCommandInfos rebuilds
 * the item list from that stored proxy, so GetCommandState has to run first. Nested function
 * groups are walked recursively by the two menu builders, which flatten them into one list of
 * CommandInfo items, each holding its own per-item command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.UIFramework;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Collection command that builds the function menu of the selected DTM
	/// </summary>
	public class DeviceFunctionsCommand : AbstractBaseCollectionCommand
	{
		#region Fields
		/// <summary>
		/// The same list instance is reused and cleared on each rebuild; its declared type is the
		/// non-generic IList.
		/// </summary>
		private IList _subCommandInfos = new List<CommandInfo>();
		private IDtmProxy _currentProxy;
		#endregion
		#region Properties
		public override IList SubCommandInfos
		{
			get 
			{
				// Rebuilt on every read, so hidden and separator flags reflect the functions'
				// status at that moment.
				CreateSubCommandInfos();
				return _subCommandInfos;
			}
		}
		
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceFunctionsCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">Access to fdtMediator</param>
		public DeviceFunctionsCommand(FdtMediator fdtMediator) : base(fdtMediator)
		{
			// Evil hardcoded value.
			OriginalName = "Device.Functions"; 
		}

		#endregion

		#region Method

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var ret = CommandStates.Disabled;

            // Any selection that does not resolve to a project node leaves the command disabled.
            if (!(Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) is IProjectNode projNode)) return ret;

            IList<string> deactivatedEntries = FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projNode));

            // The configuration can switch this menu off per DTM, matched on OriginalName
            // "Device.Functions".
            if (deactivatedEntries != null && deactivatedEntries.Contains(OriginalName))
            {
                return CommandStates.Disabled;
            }

            // Stored for CreateSubCommandInfos; the earlier returns above keep whatever proxy was
            // stored before.
            _currentProxy = projNode as IDtmProxy;
            if (_currentProxy == null)
                return ret;

            if (_currentProxy.IsUsable == false || projNode.Parent == null)
                return ret;

            // Functions are loaded lazily; the command is enabled only when loading yields a
            // function set.
            if (_currentProxy.Functions == null) _currentProxy.InitializeFunction();

            if (_currentProxy.Functions != null)
                ret = CommandStates.Enabled;

        return ret;
        }

		/// <summary>
		/// call the realy execution code
		/// </summary>
		protected override void OnExecute(object context,params object[] parameters)
		{
			// Check the mediator instance
			if(this.FdtMediator == null)
			{
				// Nothing else runs here; the actions sit on the submenu items' own commands.
				throw new IllegalStateException();
			}
		}
		
		#endregion
		private void CreateSubCommandInfos()
		{
			// Without a proxy from GetCommandState, the previous list is returned unchanged.
			if (_currentProxy == null) return;

			if (_subCommandInfos == null)
				_subCommandInfos = new List<CommandInfo>();
			else
				_subCommandInfos.Clear();
			// Same usability and parent check as GetCommandState; when it fails, the list stays
			// empty after clearing.
			if (_currentProxy.IsUsable == false || _currentProxy.Parent == null)
				return;
		    
			if (_currentProxy.Functions == null) _currentProxy.InitializeFunction();

			if (_currentProxy.Functions != null)
				CreateDynamicFunctionsMenu(_currentProxy.Functions, _subCommandInfos);

		}
		private void CreateDynamicFunctionsMenu(IDtmFunctions dtmFunctions, IList menuItemCollection)
       	{
			// Nested groups are not kept as submenus, so every entry lands in the same flat list
			// in encounter order.
			foreach ( IAbstractBaseElement functionEntry in dtmFunctions.FunctionEntries)
			{
				if (functionEntry is IDtmFunctions)
				{
					var functions = functionEntry as IDtmFunctions;
					CreateDynamicFunctionsMenu(functions, menuItemCollection);
				}
				else if (functionEntry is IDtmStandardFunctions)
				{
					var standardFunctions = functionEntry as IDtmStandardFunctions;
					CreateDynamicStandardFunctionsMenu(standardFunctions, menuItemCollection);
				}
				else
				{
					// menuCreate starts false, so a function without DtmFunctionStatus never gets
					// an item, while documents always do.
					bool menuCreate = false;
					CommandInfo info = new CommandInfo();
					if (functionEntry is IDtmFunction)
					{
						IDtmFunction dtmFunction = functionEntry as IDtmFunction;

						if (dtmFunction == null)
							throw new ArgumentNullException("func");

						info.DisplayName = dtmFunction.Label;
						Command command = new DeviceItemFunctionCommand(FdtMediator, dtmFunction, _currentProxy);
					    info.Command = command;
						info.SystemName = dtmFunction.Name;
                        
					    if (dtmFunction.DtmFunctionStatus != null)
					    {
						    menuCreate = !dtmFunction.DtmFunctionStatus.Hidden;
							if (dtmFunction.DtmFunctionStatus.Separator)
							{
								// A separator entry keeps its command and name but shows "-" as
								// its text.
								info.DisplayName = "-"; 
							}
						}
					}
					else if (functionEntry is IDtmStandardFunction)
					{
						IDtmStandardFunction standardFunction = functionEntry as IDtmStandardFunction;
						if (standardFunction == null)
							throw new ArgumentNullException("standardFunction");
						bool functionAlreadyExists = false;
					    // If the mediator already holds a DeviceStdFunctionCommand with the same
					    // application id, this standard function gets no item; for example, an
					    // existing command for id X suppresses a standard function with id X.
					    foreach (Command c in FdtMediator.Commands)
					    {
					        if (c is DeviceStdFunctionCommand tmpCommand && tmpCommand.ApplicationID == standardFunction.ApplicationId.ApplicationIdValue)
					        {
					            functionAlreadyExists = true;
					            break;
					        }
					    }

					    if (!functionAlreadyExists)
						{
							info.DisplayName = standardFunction.Name;
							Command command = new DeviceItemStdFunctionCommand(FdtMediator, standardFunction, _currentProxy);
						    info.Command = command;
							info.SystemName = standardFunction.Name;
                        
						    if (standardFunction.DtmFunctionStatus != null)
						    {
							    menuCreate = !standardFunction.DtmFunctionStatus.Hidden;
								if (standardFunction.DtmFunctionStatus.Separator)
								{
									info.DisplayName = "-"; 
								}
							}
						}
					}
					else if (functionEntry is IDocument)
					{
						IDocument document = functionEntry as IDocument;
						if (document == null)
							throw new ArgumentNullException("document");

						info.DisplayName = document.Label;
						Command command = new DeviceItemDocumentCommand(FdtMediator, document);
					    info.Command = command;
						// The document path serves as the item's system name.
						info.SystemName = document.Path;
						menuCreate = true;
					}
					if (menuCreate)
				    {
						menuItemCollection.Add(info);
				    }
				}
			}
		}
	
		/// <summary>
		/// Inside a standard-functions group, only IDtmFunction entries and nested IDtmFunctions
		/// groups yield items. Nested groups go back through CreateDynamicFunctionsMenu, so they
		/// may again contain standard functions and documents.
		/// </summary>
		private void CreateDynamicStandardFunctionsMenu(IDtmStandardFunctions stdFuncs, IList subCommandInfos)
		{
			foreach (IAbstractBaseElement stdFunc in stdFuncs.FunctionEntries)
			{
				bool menuCreate = false;
				if (stdFunc is IDtmFunctions)
				{
					IDtmFunctions functions = stdFunc as IDtmFunctions;
					CreateDynamicFunctionsMenu(functions, subCommandInfos);
				}
				else
				{
					CommandInfo info = new CommandInfo();
					if (stdFunc is IDtmFunction)
					{
						IDtmFunction dtmFunction = stdFunc as IDtmFunction;
						if (dtmFunction == null)
							throw new ArgumentNullException("dtmFunction");

						info.DisplayName = dtmFunction.Label;
						Command command = new DeviceItemFunctionCommand(FdtMediator, dtmFunction, _currentProxy);
					    info.Command = command;
						info.SystemName = dtmFunction.Name;
                        
					    if (dtmFunction.DtmFunctionStatus != null)
					    {
						    menuCreate = !dtmFunction.DtmFunctionStatus.Hidden; 
							if (dtmFunction.DtmFunctionStatus.Separator)
							{
								info.DisplayName = "-"; 
							}
						}
					}
				    if (menuCreate)
				    {
						subCommandInfos.Add(info);
				    }						
				}
			}
		}

	}
}
