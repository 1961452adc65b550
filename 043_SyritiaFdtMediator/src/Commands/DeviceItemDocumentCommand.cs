using System;
using Syritia.Fdt.Container.XmlWrapper;
using System.Diagnostics;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
	/// Opens a device document
	/// </summary>
    public class DeviceItemDocumentCommand : AbstractBaseCommand
	{
		#region Fields

		private readonly IDocument _document;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceItemDocumentCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceItemDocumentCommand(FdtMediator fdtMediator) : base(fdtMediator)
		{
			_document = null;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceItemDocumentCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		/// <param name="document">The document like PDF or XML</param>
		/// <exception cref="ServiceNotFoundException">The service was not found.</exception>
		public DeviceItemDocumentCommand(FdtMediator fdtMediator, IDocument document) : this(fdtMediator)
		{
			_document = document;
		}

		#endregion

		#region Method

		/// <summary>
		/// Gets the state of the command
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (_document == null)
			{
				return CommandStates.Disabled;
			}
			else
			{
				return CommandStates.Enabled;
			}
		}

		/// <summary>
		/// Starts the execution via MediatorCommand
		/// </summary>
		protected override void OnExecute(object context,params object[] parameters)
		{
			if(_document == null)
			{
				throw new ArgumentNullException("document");
			}

			// Handle the windows document as well as the specific documents 
			string executable;
			string executableArguments = null;
   
			// Only the first OpenWith entry is used; with none, the document is opened by the
			// shell through its file association.
			if(_document.OpenWith != null)
			{
				// Assume all ways one executable controller exist. 
				executable = _document.OpenWith[0];
			}
			else
			{
				// Standard executable will open.
				executable = null;
			}

			executableArguments = _document.Path;

			// An empty or null path opens nothing.
			if ( executableArguments != null && executableArguments.Length > 0)
			{
				//Open a device documentation (PDF, XML)
				Process process = new Process();	

				if(executable != null && executable.Length > 0)
				{
					process.StartInfo = new ProcessStartInfo ( executable, "\"" + executableArguments.Trim('"') + "\"");
				}
				else
				{
					process.StartInfo = new ProcessStartInfo (executableArguments);
				}
				
				try 
				{
					// First try to start the process.
					if (!process.Start () && executable!=null && executable.Length>0)
					{
						// The process with the given executable has not been started. Perhaps it is already started.
						// So we will kill it, but only if process has not exited until now.
                        if (!process.HasExited)
						{
							process.Kill();
						}
					}
				}
				catch (System.ComponentModel.Win32Exception e)
				{
					MessageBox.Show( this.FdtMediator.MainWinHandle, e.Message ,resourceManager.GetString("INFO"),MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				catch (InvalidOperationException)
				{
					// No process is associated, so there is nothing to end.
				}
			}
		}
        #endregion
	}
}
