using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.Fdt.Mediator;




namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FileRecentFilesCommand.
	/// </summary>
	public class FileRecentFilesCommand : AbstractBaseCollectionCommand
	{
		private ArrayList subCommandInfos;
		private IList<string>  recentFiles;


        #region Properties

        
		/// <summary>
		/// Rebuilt on every read so the submenu reflects the current recent-file list.
		/// </summary>
		public override IList SubCommandInfos
		{
		  get
		  {
			this.CreateSubCommandInfos();
			return this.subCommandInfos;
		  }
		}

        #endregion Properties



        private void CreateSubCommandInfos()
        {
            int number = 1;

            if (this.subCommandInfos == null)
            {
                this.subCommandInfos = new ArrayList();
            }
            else
            {
                this.subCommandInfos.Clear();
            }

            // recentFiles stays null if the mediator had no list at construction; the submenu then
            // stays empty.
            if (this.recentFiles == null)
            {
                return;
            }
            foreach (string path in this.recentFiles)
            {
                System.Text.StringBuilder systemName = new System.Text.StringBuilder("File.RecentFiles.");
                systemName.Append(path);
                System.Text.StringBuilder displayName = new System.Text.StringBuilder();

                // Numbers 1 to 9 get a mnemonic on their digit; 10 underlines the 0; from 11 on
                // there is no mnemonic.
                if (number < 10)
                {
                    displayName.Append("  &");
                    displayName.Append(number.ToString());
                }
                else if (number == 10)
                {
                    displayName.Append("1&0");
                }
                else
                {
                    displayName.Append(number.ToString());
                }
                displayName.Append(" ");
                displayName.Append(path);

                // creating the command
                Command command = new FileOpenCommand(this.fdtMediator, path);


                // creating the commandinfo
                CommandInfo commandInfo = new CommandInfo();
                commandInfo.DisplayName = displayName.ToString();
                commandInfo.ToolTipText = resourceManager.GetString("File.RecentFiles.ToolTip");
                commandInfo.SystemName = systemName.ToString();
                commandInfo.Command = command;

                // feeding the subCommandInfos 
                this.subCommandInfos.Add(commandInfo);
                number++;
            }
        }



		/// <summary>
		/// Initializes a new instance of the <see cref="FileRecentFilesCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileRecentFilesCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.RecentFiles";
			// The list reference is kept, so later changes to the mediator's list show on the next
			// rebuild.
			if (this.fdtMediator != null && this.fdtMediator.RecentFileList != null && this.fdtMediator.RecentFileList.RecentFiles != null)
			{
				this.recentFiles = this.fdtMediator.RecentFileList.RecentFiles;
			}
		} 




		#region ICommand Member
		  
		/// <summary>
		/// Gets the state of the command.
		/// </summary>
		/// <param name="context">Context to determine the state of the command.</param>
		/// <param name="parameters">Additional parameters.</param>
		public override CommandStates GetCommandState(Object context, params Object[] parameters)
		{
			CommandStates state;

			// Both branches enable the command, so an empty list still leaves it enabled.
			if(this.fdtMediator.RecentFileList == null || this.fdtMediator.RecentFileList.RecentFiles.Count < 1)
			{
				state = CommandStates.Enabled;  
			}
				 
			else
			{
				state = CommandStates.Enabled;  
			}
       
		  return state;  
		}

		#endregion

		#region Abstract class AbstractBaseCommand Member

		/// <summary>
		/// Does the execution of the command.
		/// </summary>
		/// <param name="context">Context as IFdtContainer to determine the state of the command, e.g. the FdtContainer (Project) or a FdmtProxy.</param>
		/// <param name="parameters">Additional parameters for the execution of the command. Must be compatible with IDtmProxy.</param>
		protected override void OnExecute(Object context, params Object[] parameters)
		{
			// The parent entry only hosts the submenu; executing it does nothing.
			if (this.fdtMediator == null)
				throw new IllegalStateException();
		}

		#endregion
	}
}
