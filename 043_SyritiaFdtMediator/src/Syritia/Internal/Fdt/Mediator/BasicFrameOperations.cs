/*
 * Handles the new, open, save, save-as and close commands for the main form's single current
 * project. Each public method checks its arguments through InitializeCommand and then hands off to
 * a private Execute helper. That helper drives the container, the storage handler, the file
 * dialogs and the message boxes. New, path-based open and dialog-based open close the current
 * project before loading another. Opening a file takes a named mutex for its path and writes a
 * ".LOCK" file next to it holding time, machine and user; the static mutex and firstProjectOpen
 * flag carry that ownership to the next close. SolutionLocationTable maps project name to file
 * path, so a later plain save can skip the dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;

namespace Syritia.Internal.Fdt.Mediator
{
	/// <summary>
	/// Holds only static members and shared static lock state, so every command in the process
	/// works against one current project.
	/// </summary>
	public abstract class BasicFrameOperations
	{
		/// <summary>
		/// Named mutex for the project file opened through the path-based open; each such open
		/// assigns a new instance here, and ExecuteCloseProject releases and closes it.
		/// </summary>
		private static Mutex myProjectFileMutex;

		/// <summary>
		/// Set from the mutex constructor's createdNew flag, so it is true only when this call
		/// created the named mutex and then owns it; ExecuteCloseProject calls ReleaseMutex only
		/// while this is true.
		/// </summary>
		private static bool firstProjectOpen;

		/// <summary>
		/// Closes the current project first, which may prompt to save and can be cancelled; only if
		/// the close succeeds is an empty project created, and that step returns false when the
		/// user lacks the "Project.Edit" right.
		/// </summary>
		public static bool CreatNewProject(FdtMediator fdtMediator, IStorageHandler storageHandler, IMessageLogs2 messageLogs2, string messageLogCategoryName)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			bool result = ExecuteCloseProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, messageLogs2, messageLogCategoryName, fdtMediator.SolutionLocationTable, resourceManager);
			if (result)
			{
				result = ExecuteNewProject(fdtMediator.SyritiaFdtContainer, fdtMediator, resourceManager);
			}
			return result;
		}

		/// <summary>
		/// After the close, tries to load the given path; if storage yields no IProject it falls
		/// back to an empty project, and this path takes no mutex or lock file.
		/// </summary>
		public static bool CreatNewProject(FdtMediator fdtMediator, string projectPath, IStorageHandler storageHandler, IMessageLogs2 messageLogs2, string messageLogCategoryName)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			bool result = ExecuteCloseProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, messageLogs2, messageLogCategoryName, fdtMediator.SolutionLocationTable, resourceManager);
			if (result)
			{
				result = ExecuteNewProject(fdtMediator.SyritiaFdtContainer, projectPath, fdtMediator, storageHandler, resourceManager);
			}
			return result;
		}

		/// <summary>
		/// Unlike the path overload, the close happens inside ExecuteOpenProject and only after the
		/// dialog returns OK, so cancelling the dialog leaves the current project open and returns
		/// false.
		/// </summary>
		public static bool OpenProject(FdtMediator fdtMediator, IStorageHandler storageHandler, IMessageLogs2 messageLogs2, string messageLogCategoryName)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteOpenProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, fdtMediator.SolutionLocationTable, resourceManager, messageLogs2, messageLogCategoryName);
		}

		/// <summary>
		/// Loads straight from the stream without closing the current project and without a lock
		/// file, location-table entry or recent-file update.
		/// </summary>
		public static bool OpenProject(FdtMediator fdtMediator, IStorageHandler storageHandler, Stream stream)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteOpenProject(fdtMediator.SyritiaFdtContainer, stream, storageHandler, resourceManager);
		}

		/// <summary>
		/// An empty path is rejected just like null, with ArgumentNullException, before any close
		/// is attempted.
		/// </summary>
		public static bool OpenProject(FdtMediator fdtMediator, string projectPath, IStorageHandler storageHandler, IMessageLogs2 messageLogs2, string messageLogCategoryName)
		{
			if (projectPath == null || projectPath.Length < 1)
			{
				throw new ArgumentNullException("projectPath");
			}
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			bool result = ExecuteCloseProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, messageLogs2, messageLogCategoryName, fdtMediator.SolutionLocationTable, resourceManager);
			if (result)
			{
				result = ExecuteOpenProject(fdtMediator.SyritiaFdtContainer, projectPath, fdtMediator, storageHandler, fdtMediator.SolutionLocationTable, resourceManager);
			}
			return result;
		}

		/// <summary>
		/// Loads a project without closing the current one, without a lock file and without a
		/// location-table entry; returns the loaded project, or null on load failure or
		/// cancellation.
		/// </summary>
		public static IProject OpenProjectSilent(FdtMediator fdtMediator, string fdtProjectPath, IStorageHandler storageHandler, CancellationToken cancellationToken = default(CancellationToken))
		{
			if (string.IsNullOrEmpty(fdtProjectPath))
			{
				throw new ArgumentNullException("fdtProjectPath");
			}
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return null;
			}
			return ExecuteOpenProjectSilent(fdtMediator.SyritiaFdtContainer, fdtProjectPath, fdtMediator, storageHandler, resourceManager, cancellationToken);
		}

		/// <summary>
		/// Saves to the path stored for the project name when the table has one, and otherwise
		/// falls through to the save dialog.
		/// </summary>
		public static bool SaveProject(FdtMediator fdtMediator, IStorageHandler storageHandler)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteSaveProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, fdtMediator.SolutionLocationTable, isSaveAsOperation: false, resourceManager);
		}

		/// <summary>
		/// Writes to the stream and clears ProjectChanged, but leaves the location table, title and
		/// lock files untouched.
		/// </summary>
		public static bool SaveProject(FdtMediator fdtMediator, IStorageHandler storageHandler, Stream stream)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteSaveProject(fdtMediator.SyritiaFdtContainer, stream, storageHandler, resourceManager);
		}

		/// <summary>
		/// Saves directly to the given file, which also renames the project to that file name
		/// without its extension.
		/// </summary>
		public static bool SaveProject(string projectFileName, FdtMediator fdtMediator, IStorageHandler storageHandler)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteSaveProject(fdtMediator.SyritiaFdtContainer, projectFileName, fdtMediator, storageHandler, fdtMediator.SolutionLocationTable, resourceManager);
		}

		/// <summary>
		/// isSaveAsOperation: true forces the save dialog even when a stored path exists for the
		/// project name.
		/// </summary>
		public static bool SaveProjectAs(FdtMediator fdtMediator, IStorageHandler storageHandler)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteSaveProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, fdtMediator.SolutionLocationTable, isSaveAsOperation: true, resourceManager);
		}

		public static bool CloseProject(FdtMediator fdtMediator, IStorageHandler storageHandler, IMessageLogs2 messageLogs2, string messageLogCategoryName)
		{
			if (!InitializeCommand(fdtMediator, storageHandler, out var resourceManager))
			{
				return false;
			}
			return ExecuteCloseProject(fdtMediator.SyritiaFdtContainer, fdtMediator, storageHandler, messageLogs2, messageLogCategoryName, fdtMediator.SolutionLocationTable, resourceManager);
		}

		/// <summary>
		/// Returns false on null arguments instead of throwing, and bypasses the save prompt,
		/// mutex, lock file and location table.
		/// </summary>
		public static bool CloseProjectSilent(FdtMediator fdtMediator, IProject fdtProject)
		{
			if (fdtMediator == null || fdtProject == null)
			{
				return false;
			}
			return fdtMediator.SyritiaFdtContainer.CloseProjectSilent(fdtProject);
		}

		/// <summary>
		/// Either throws ArgumentNullException or returns true; callers still test the result. The
		/// third check reports "resourceManager" when the mediator's ResourceManager property is
		/// null.
		/// </summary>
		private static bool InitializeCommand(FdtMediator fdtMediator, IStorageHandler storageHandler, out ResourceManager resourceManager)
		{
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			resourceManager = fdtMediator.ResourceManager;
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			return true;
		}

		private static bool ExecuteNewProject(ISyritiaFdtContainer syritiaFdtContainer, FdtMediator fdtMediator, ResourceManager resourceManager)
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			// Only this overload checks the edit right; the path-based overload creates or loads
			// without it.
			if (!fdtMediator.AuthorizationService.HasRight("Project.Edit"))
			{
				return false;
			}
			// The localized "NewProject" text serves both as the main form caption and as the new
			// project's name.
			string @string = resourceManager.GetString("NewProject");
			fdtMediator.SetMainFormProjectInfo(@string);
			return syritiaFdtContainer.CreateProject(@string);
		}

		private static bool ExecuteNewProject(ISyritiaFdtContainer syritiaFdtContainer, string projectPath, FdtMediator fdtMediator, IStorageHandler storageHandler, ResourceManager resourceManager)
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			string @string = resourceManager.GetString("NewProject");
			// The type pattern sends a null result, or any object that is not an IProject, to the
			// empty-project fallback below.
			if (storageHandler.LoadProject(projectPath) is IProject project)
			{
				fdtMediator.SetMainFormProjectInfo(@string);
				syritiaFdtContainer.LoadProject(project);
				return true;
			}
			fdtMediator.SetMainFormProjectInfo(@string);
			return syritiaFdtContainer.CreateProject(@string);
		}

		private static bool ExecuteOpenProject(ISyritiaFdtContainer syritiaFdtContainer, FdtMediator fdtMediator, IStorageHandler storageHandler, IDictionary<string, string> solutionLocationTable, ResourceManager resourceManager, IMessageLogs2 messageLogs2, string messageLogCategoryName)
		{
			bool result = false;
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			// The dialog is set to the configured project extension and filter and opens in
			// DefaultProjectDirectory.
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckPathExists = true;
			openFileDialog.AddExtension = true;
			openFileDialog.DefaultExt = fdtMediator.FdtStoreConfiguration.ProjectFileExtension;
			openFileDialog.Filter = fdtMediator.ProjectFileFilter;
			openFileDialog.FilterIndex = 0;
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Title = resourceManager.GetString("OpenFileDlgTitle");
			openFileDialog.ValidateNames = true;
			// The mediator's default directory must already exist; otherwise a plain Exception is
			// thrown before any dialog is shown.
			if (!Directory.Exists(fdtMediator.DefaultProjectDirectory))
			{
				throw new Exception("Directory not created; SetDefaultProjectDirectory not called in Mediator!");
			}
			openFileDialog.InitialDirectory = fdtMediator.DefaultProjectDirectory;
			// On OK the arguments are checked again, the current project is closed, and the chosen
			// file is opened; on any other result, result stays false.
			if (openFileDialog.ShowDialog(fdtMediator.MainWinHandle) == DialogResult.OK)
			{
				if (!(result = InitializeCommand(fdtMediator, storageHandler, out resourceManager)))
				{
					return result;
				}
				result = ExecuteCloseProject(syritiaFdtContainer, fdtMediator, storageHandler, messageLogs2, messageLogCategoryName, fdtMediator.SolutionLocationTable, resourceManager);
				if (result)
				{
					result = ExecuteOpenProject(syritiaFdtContainer, openFileDialog.FileName, fdtMediator, storageHandler, solutionLocationTable, resourceManager);
				}
			}
			return result;
		}

		private static bool ExecuteOpenProject(ISyritiaFdtContainer syritiaFdtContainer, string projectPath, FdtMediator fdtMediator, IStorageHandler storageHandler, IDictionary<string, string> solutionLocationTable, ResourceManager resourceManager)
		{
			bool result = false;
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (projectPath == null)
			{
				throw new ArgumentNullException("projectPath");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			// Backslashes are replaced because the system reserves them in named mutex names for
			// namespace prefixes; for example "C:\p\a.prj" becomes "C:$p$a.prj".
			string name = projectPath.Replace("\\", "$");
			// createdNew is false when a mutex of that name already exists on this machine, and
			// the project is then reported as already open and not loaded.
			myProjectFileMutex = new Mutex(initiallyOwned: false, name, out firstProjectOpen);
			if (!firstProjectOpen)
			{
				MessageBox.Show(fdtMediator.MainWinHandle, resourceManager.GetString("OpenProjectAlreadyOpenSameMachine"), resourceManager.GetString("OpenProjectFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return result;
			}
			// Takes ownership of the mutex, which ExecuteCloseProject later releases while
			// firstProjectOpen is true.
			myProjectFileMutex.WaitOne();
			// The lock file sits next to the project file, for example "a.prj" gets "a.prj.LOCK",
			// so other machines sharing the folder can see the project is in use.
			string lockFilePath = projectPath + ".LOCK";
			if (File.Exists(lockFilePath))
			{
				string lockingUserName;
				using (StreamReader streamReader = File.OpenText(lockFilePath))
				{
					// Skips the timestamp and machine lines written by WriteDataInLockFile and
					// takes the third line as the locking user; if it is missing or empty, a
					// generic "another user" text is used.
					streamReader.ReadLine();
					streamReader.ReadLine();
					lockingUserName = streamReader.ReadLine();
					streamReader.Close();
				}
				if (string.IsNullOrEmpty(lockingUserName))
				{
					lockingUserName = resourceManager.GetString("OpenProjectAnotherUser");
				}
				string message = string.Format(resourceManager.GetString("OpenProjectAlreadyOpen"), lockingUserName);
				// Yes overrides the lock: the mutex is released and closed and the flag cleared,
				// and the lock file is rewritten with this session's data before loading
				// continues. The later close then skips ReleaseMutex.
				if (MessageBox.Show(fdtMediator.MainWinHandle, message, resourceManager.GetString("OpenProjectFailedTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
				{
					myProjectFileMutex.ReleaseMutex();
					firstProjectOpen = false;
					myProjectFileMutex.Close();
					File.Delete(lockFilePath);
					using (StreamWriter textStream = File.CreateText(lockFilePath))
					{
						WriteDataInLockFile(textStream);
						textStream.Close();
					}
				}
				else
				{
					// No backs out completely, giving up the mutex so the same path can be tried
					// again, and returns false without loading.
					myProjectFileMutex.ReleaseMutex();
					firstProjectOpen = false;
					myProjectFileMutex.Close();
					return result;
				}
			}
			else
			{
				// No lock file yet, so this session writes its own before loading.
				using (StreamWriter textStream = File.CreateText(lockFilePath))
				{
					WriteDataInLockFile(textStream);
					textStream.Close();
				}
			}
			// Title, default directory, container contents, location table and recent-file list
			// are updated only when storage returns an IProject and the container accepts it.
			if (storageHandler.LoadProject(projectPath) is IProject project)
			{
				fdtMediator.SetMainFormProjectInfo(projectPath);
				fdtMediator.DefaultProjectDirectory = Path.GetDirectoryName(projectPath);
				result = syritiaFdtContainer.LoadProject(project);
				if (result)
				{
					// Removing first makes the Add below work as an upsert; Add alone would throw
					// on a name already in the table.
					if (solutionLocationTable.ContainsKey(syritiaFdtContainer.Project.Name))
					{
						solutionLocationTable.Remove(syritiaFdtContainer.Project.Name);
					}
					solutionLocationTable.Add(syritiaFdtContainer.Project.Name, projectPath);
					fdtMediator.RecentFileList.AddFileEntry(projectPath);
				}
			}
			else
			{
				// A load failure also drops the path from the recent-file list so it is not
				// offered again.
				MessageBox.Show(fdtMediator.MainWinHandle, resourceManager.GetString("OpenProjectFailedText"), resourceManager.GetString("OpenProjectFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				fdtMediator.RecentFileList.RemoveFileEntry(projectPath);
				result = false;
			}
			return result;
		}

		private static IProject ExecuteOpenProjectSilent(ISyritiaFdtContainer syritiaFdtContainer, string fdtProjectPath, FdtMediator fdtMediator, IStorageHandler storageHandler, ResourceManager resourceManager, CancellationToken cancellationToken = default(CancellationToken))
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (fdtProjectPath == null)
			{
				throw new ArgumentNullException("fdtProjectPath");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			// The load runs to completion before cancellation is checked; a cancel arriving during
			// the load discards the result and returns null without touching the container.
			IProject result = storageHandler.LoadProject(fdtProjectPath) as IProject;
			if (cancellationToken.IsCancellationRequested)
			{
				return null;
			}
			if (result == null)
			{
				MessageBox.Show(fdtMediator.MainWinHandle, resourceManager.GetString("OpenPartialProjectFailedText"), resourceManager.GetString("OpenPartialProjectFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				fdtMediator.RecentFileList.RemoveFileEntry(fdtProjectPath);
				return null;
			}
			fdtMediator.DefaultProjectDirectory = Path.GetDirectoryName(fdtProjectPath);
			// The container's loading result is not checked; the method returns the project that
			// storage produced.
			syritiaFdtContainer.LoadProjectSilent(result, cancellationToken);
			return result;
		}

		/// <summary>
		/// Writes exactly three lines, in this order: the current time in invariant culture, the
		/// machine name and the user name. The open path reads the third line as the locking user,
		/// so the order must be kept.
		/// </summary>
		private static void WriteDataInLockFile(StreamWriter textStream)
		{
			textStream.WriteLine(DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo));
			textStream.WriteLine(Environment.MachineName);
			textStream.WriteLine(Environment.UserName);
		}

		/// <summary>
		/// Stream variant: no dialog, title, lock file or table update, just a load into the
		/// container when storage returns an IProject.
		/// </summary>
		private static bool ExecuteOpenProject(ISyritiaFdtContainer syritiaFdtContainer, Stream stream, IStorageHandler storageHandler, ResourceManager resourceManager)
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			bool result = false;
			if (storageHandler.LoadProject(stream) is IProject project)
			{
				result = syritiaFdtContainer.LoadProject(project);
			}
			return result;
		}

		/// <summary>
		/// A plain save with a known path writes there with no dialog and no lock-file change.
		/// Save-as, or an unknown name, goes through the dialog and moves the lock file to the new
		/// location.
		/// </summary>
		private static bool ExecuteSaveProject(ISyritiaFdtContainer syritiaFdtContainer, FdtMediator fdtMediator, IStorageHandler storageHandler, IDictionary<string, string> solutionLocationTable, bool isSaveAsOperation, ResourceManager resourceManager)
		{
			bool result = false;
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			if (!isSaveAsOperation && solutionLocationTable.ContainsKey(syritiaFdtContainer.Project.Name))
			{
				string projectFilePath = solutionLocationTable[syritiaFdtContainer.Project.Name];
				// The container's SaveProject returns the project to write, or null, which leaves
				// result false and skips the write.
				IProject project = syritiaFdtContainer.SaveProject();
				if (project != null)
				{
					storageHandler.SaveProject(project, projectFilePath);
					result = true;
				}
			}
			else
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.CheckPathExists = true;
				saveFileDialog.AddExtension = true;
				saveFileDialog.DefaultExt = fdtMediator.FdtStoreConfiguration.ProjectFileExtension;
				// Suggests the current project name as the file name; the default extension is
				// added by AddExtension.
				saveFileDialog.FileName = syritiaFdtContainer.Project.Name;
				saveFileDialog.Filter = fdtMediator.ProjectFileFilter;
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.OverwritePrompt = true;
				saveFileDialog.RestoreDirectory = true;
				saveFileDialog.Title = resourceManager.GetString("SaveFileDlgTitle");
				saveFileDialog.ValidateNames = true;
				if (!Directory.Exists(fdtMediator.DefaultProjectDirectory))
				{
					throw new Exception("Directory not created; SetDefaultProjectDirectory not called in Mediator!");
				}
				saveFileDialog.InitialDirectory = fdtMediator.DefaultProjectDirectory;
				if (saveFileDialog.ShowDialog(fdtMediator.MainWinHandle) == DialogResult.OK)
				{
					// Both lock paths are worked out before saving, because the path save below
					// renames the project, after which a lookup by name would no longer find the
					// old entry.
					string oldLockFilePath = "";
					string newLockFilePath = saveFileDialog.FileName + ".LOCK";
					if (solutionLocationTable.ContainsKey(syritiaFdtContainer.Project.Name))
					{
						oldLockFilePath = solutionLocationTable[syritiaFdtContainer.Project.Name] + ".LOCK";
					}
					// A lock file at the target stops the save, and this includes one this session
					// wrote when it opened that same file.
					if (File.Exists(newLockFilePath))
					{
						MessageBox.Show(fdtMediator.MainWinHandle, resourceManager.GetString("SaveProjectAlreadyOpen"), resourceManager.GetString("SaveProjectFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return result;
					}
					// After a successful save the old location's lock file is removed and a fresh
					// one is written for the new file, so the lock follows the project.
					result = ExecuteSaveProject(syritiaFdtContainer, saveFileDialog.FileName, fdtMediator, storageHandler, solutionLocationTable, resourceManager);
					if (result)
					{
						if (!string.IsNullOrEmpty(oldLockFilePath))
						{
							File.Delete(oldLockFilePath);
						}
						using (StreamWriter textStream = File.CreateText(newLockFilePath))
						{
							WriteDataInLockFile(textStream);
							textStream.Close();
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Clears ProjectChanged only when the container produced a project and the write to the
		/// stream was attempted.
		/// </summary>
		private static bool ExecuteSaveProject(ISyritiaFdtContainer syritiaFdtContainer, Stream stream, IStorageHandler storageHandler, ResourceManager resourceManager)
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			bool result = false;
			IProject project = syritiaFdtContainer.SaveProject();
			if (project != null)
			{
				storageHandler.SaveProject(project, stream);
				syritiaFdtContainer.Project.ProjectChanged = false;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Renames the project to the target file name without its extension, for example
		/// "C:\p\Plant.prj" becomes "Plant". The new name is set before saving, so the table key
		/// and the stored project agree.
		/// </summary>
		private static bool ExecuteSaveProject(ISyritiaFdtContainer syritiaFdtContainer, string projectFilePath, FdtMediator fdtMediator, IStorageHandler storageHandler, IDictionary<string, string> solutionLocationTable, ResourceManager resourceManager)
		{
			bool result = false;
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (projectFilePath == null || projectFilePath.Length < 1)
			{
				throw new ArgumentNullException("projectFilePath");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			syritiaFdtContainer.Project.Name = Path.GetFileNameWithoutExtension(projectFilePath);
			// A non-null result from the container is the go-ahead; the write then uses the
			// container's Project instance, not the returned value.
			if (syritiaFdtContainer.SaveProject() != null)
			{
				storageHandler.SaveProject(syritiaFdtContainer.Project, projectFilePath);
				if (solutionLocationTable.ContainsKey(syritiaFdtContainer.Project.Name))
				{
					solutionLocationTable.Remove(syritiaFdtContainer.Project.Name);
				}
				// Re-keys the table under the new name and points the caption, default directory
				// and recent list at the saved file; the changed flag is cleared last.
				solutionLocationTable.Add(syritiaFdtContainer.Project.Name, projectFilePath);
				fdtMediator.SetMainFormProjectInfo(projectFilePath);
				fdtMediator.DefaultProjectDirectory = Path.GetDirectoryName(projectFilePath);
				fdtMediator.RecentFileList.AddFileEntry(projectFilePath);
				syritiaFdtContainer.Project.ProjectChanged = false;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the UI controls close, any requested save succeeds, the container
		/// prepares and closes, and the user did not cancel; the lock file is deleted only after
		/// all of that succeeds.
		/// </summary>
		private static bool ExecuteCloseProject(ISyritiaFdtContainer syritiaFdtContainer, FdtMediator fdtMediator, IStorageHandler storageHandler, IMessageLogs2 messageLogs2, string messageLogCategoryName, IDictionary<string, string> solutionLocationTable, ResourceManager resourceManager)
		{
			bool result = true;
			string lockFilePath = "";
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (fdtMediator == null)
			{
				throw new ArgumentNullException("fdtMediator");
			}
			if (storageHandler == null)
			{
				throw new ArgumentNullException("storageHandler");
			}
			if (solutionLocationTable == null)
			{
				throw new ArgumentNullException("solutionLocationTable");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			// The lock path is read while the current name still maps to a path; a save in the Yes
			// branch may change it, and it is read again there.
			if (syritiaFdtContainer.Project != null && solutionLocationTable.ContainsKey(syritiaFdtContainer.Project.Name))
			{
				lockFilePath = solutionLocationTable[syritiaFdtContainer.Project.Name] + ".LOCK";
			}
			// ReleaseMutex is guarded by the flag because releasing a mutex the thread does not
			// own throws ApplicationException; Close then frees the handle whenever one exists.
			if (firstProjectOpen)
			{
				myProjectFileMutex.ReleaseMutex();
				firstProjectOpen = false;
			}
			if (myProjectFileMutex != null)
			{
				myProjectFileMutex.Close();
			}
			// If the UI controls refuse to close, no prompt, prepare or close step runs and false
			// is returned.
			result = syritiaFdtContainer.CloseAllUiControls();
			if (syritiaFdtContainer.Project != null && syritiaFdtContainer.Project.ProjectChanged & result)
			{
				DialogResult dialogResult = DialogResult.No;
				// Without interactive mode or the edit right, the answer stays No, so unsaved
				// changes are discarded without asking.
				if (fdtMediator.InteractiveMode && fdtMediator.AuthorizationService.HasRight("Project.Edit"))
				{
					dialogResult = MessageBox.Show(fdtMediator.MainWinHandle, resourceManager.GetString("SaveBeforeQuitting"), resourceManager.GetString("SaveBeforeQuittingTitle"), MessageBoxButtons.YesNoCancel);
				}
				switch (dialogResult)
				{
				case DialogResult.Yes:
					// The save may itself show a dialog when no path is stored; cancelling it
					// makes result false and stops the close.
					result = ExecuteSaveProject(syritiaFdtContainer, fdtMediator, storageHandler, solutionLocationTable, isSaveAsOperation: false, resourceManager);
					if (result)
					{
						result = PrepareToExecuteClose(fdtMediator, syritiaFdtContainer, messageLogs2, messageLogCategoryName, resourceManager);
						if (syritiaFdtContainer.Project != null && solutionLocationTable.ContainsKey(syritiaFdtContainer.Project.Name))
						{
							// Read again because a save-as inside the save may have renamed the
							// project and stored a new path.
							lockFilePath = solutionLocationTable[syritiaFdtContainer.Project.Name] + ".LOCK";
						}
					}
					break;
				case DialogResult.No:
					result = PrepareToExecuteClose(fdtMediator, syritiaFdtContainer, messageLogs2, messageLogCategoryName, resourceManager);
					break;
				case DialogResult.Cancel:
					result = false;
					break;
				// Any answer other than Yes, No or Cancel shows a generic error and stops the
				// close.
				default:
					MessageBox.Show(fdtMediator.MainWinHandle, "Internal error!\n\rCommand: FileNewCommand.Execute", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					result = false;
					break;
				}
			}
			else if (result)
			{
				result = PrepareToExecuteClose(fdtMediator, syritiaFdtContainer, messageLogs2, messageLogCategoryName, resourceManager);
			}
			if (result)
			{
				// The actual close runs only after the UI controls closed, any save succeeded and
				// PrepareToCloseProject agreed.
				result = ExecuteClose(fdtMediator, syritiaFdtContainer, messageLogs2, messageLogCategoryName, resourceManager);
			}
			if (result && !string.IsNullOrEmpty(lockFilePath))
			{
				File.Delete(lockFilePath);
			}
			return result;
		}

		/// <summary>
		/// Checks the logs, category name and resource manager, then returns the container's
		/// PrepareToCloseProject answer, where false stops the close.
		/// </summary>
		private static bool PrepareToExecuteClose(FdtMediator fdtMediator, ISyritiaFdtContainer syritiaFdtContainer, IMessageLogs2 messageLogs, string messageLogCategoryName, ResourceManager resourceManager)
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (messageLogs == null)
			{
				throw new ArgumentNullException("messageLogs");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			if (messageLogCategoryName == null || messageLogCategoryName.Length < 1)
			{
				throw new ArgumentNullException("messageLogCategoryName");
			}
			return syritiaFdtContainer.PrepareToCloseProject();
		}

		/// <summary>
		/// Closes the container's project and resets the caption to the "NoProjectOpen" text, which
		/// also happens when the close fails.
		/// </summary>
		private static bool ExecuteClose(FdtMediator fdtMediator, ISyritiaFdtContainer syritiaFdtContainer, IMessageLogs2 messageLogs2, string messageLogCategoryName, ResourceManager resourceManager)
		{
			string projectName = string.Empty;
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}
			if (messageLogs2 == null)
			{
				throw new ArgumentNullException("messageLogs");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}
			if (messageLogCategoryName == null || messageLogCategoryName.Length < 1)
			{
				throw new ArgumentNullException("messageLogCategoryName");
			}
			// The name is taken before CloseProject, since the project may be gone afterwards;
			// with no project or an empty name it stays empty.
			if (syritiaFdtContainer.Project != null && !string.IsNullOrEmpty(syritiaFdtContainer.Project.Name))
			{
				projectName = syritiaFdtContainer.Project.Name;
			}
			bool result = syritiaFdtContainer.CloseProject();
			// The table entry is removed only on a successful close, so a failed close keeps its
			// path for a later save.
			if (result && fdtMediator.SolutionLocationTable.ContainsKey(projectName))
			{
				fdtMediator.SolutionLocationTable.Remove(projectName);
			}
			// The category's message log is cleared only when it exists, and this runs whatever
			// CloseProject returned.
			if (messageLogs2.GetMessageLog(messageLogCategoryName) != null)
			{
				messageLogs2.ClearMessageLog(messageLogCategoryName);
			}
			fdtMediator.SetMainFormProjectInfo(resourceManager.GetString("NoProjectOpen"));
			return result;
		}
	}
}
