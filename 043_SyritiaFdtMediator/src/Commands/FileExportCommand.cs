using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using System.Xml;


namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FileExportCommand.
	/// </summary>
	public class FileExportCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="FileExportCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileExportCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.Export";
		}

		#endregion Constructor



		#region ICommand Member

		/// <summary>
		/// Gets the state of the command.
		/// </summary>
		/// <param name="context">Context as IFdtContainer to determine the state of the command, e.g. the FdtContainer (Project) or a FdmtProxy.</param>
		/// <returns>The state of the command. Enabled, Checked and Visible may be the relevant flags.
		///		Supported: CommandStates.Enabled, CommandState.Checked, CommandState.Visible
		///		(@see Syritia.Components.CommandStates)
		/// </returns>
		public override CommandStates GetCommandState(Object context, params Object[] parameters)
		{
			// Export needs an open project, since its name seeds the file dialog.
			if (this.fdtMediator.SyritiaFdtContainer.Project != null)
				return CommandStates.Enabled;
			else
				return CommandStates.Disabled;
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
			if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
				return;

			try
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;

				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.CheckPathExists = true;
				saveFileDialog.AddExtension = true;
				// The default extension is fdt while the filter offers xml; AddExtension applies
				// when the user types no extension.
				saveFileDialog.DefaultExt = "fdt";
				//schlägt per Default dier Projekt-Datei vor
				saveFileDialog.FileName = this.fdtMediator.SyritiaFdtContainer.Project.Name;
				saveFileDialog.Filter = "FDT Export file (*.xml)|*.xml|All Files (*.*)|*.*";
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.OverwritePrompt = true;
				saveFileDialog.RestoreDirectory = true;
				saveFileDialog.Title = this.resourceManager.GetString("ExportFileDlgTitle");
				saveFileDialog.ValidateNames = true;

				// The dialog starts in the default project directory, which must already exist.
				if (!System.IO.Directory.Exists(fdtMediator.DefaultProjectDirectory))
				{
					throw new Exception("Directory not created; SetDefaultProjectDirectory not called in Mediator!");
				}

				saveFileDialog.InitialDirectory = fdtMediator.DefaultProjectDirectory;
				if (saveFileDialog.ShowDialog(this.fdtMediator.MainWinHandle) == DialogResult.OK)
				{
					// An empty export string writes no file, though the dialog has already
					// confirmed the name.
					string fdtDeviceTypeImportXml = this.fdtMediator.SyritiaFdtContainer.ExportProject();

					if (!string.IsNullOrEmpty(fdtDeviceTypeImportXml))
					{
						XmlWriterSettings settings = new XmlWriterSettings();
						// The exported text is written raw, so no declaration is added in front of
						// it.
						settings.OmitXmlDeclaration = true;

						// The writer is not in a using block; an exception from WriteRaw leaves
						// the file open.
						XmlWriter writer = XmlWriter.Create(saveFileDialog.FileName, settings);
						writer.WriteRaw(fdtDeviceTypeImportXml);
						writer.Close();
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message, ex.InnerException);
			}
			finally
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
			}
		}

		#endregion
	}
}
