using System;

namespace Syritia.Tci.FdtConnector
{

	#region LoadProjectEventArgs

	/// <summary>
	/// Event Arguments for the Load Project Event.
	/// </summary>
	public class LoadProjectEventArgs : EventArgs
	{

		/// <summary>
		/// Only set in the constructor and guaranteed non-null and non-empty afterwards.
		/// </summary>
		private readonly string projectPath;

		/// <summary>
		/// Returns the file path of the project.
		/// </summary>
		public string ProjectPath
		{
			get
			{
				return projectPath;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="projectPath"></param>
		public LoadProjectEventArgs(string projectPath)
		{
			// The field is assigned before the check, but a throw means the half-built instance is
			// never returned.
			this.projectPath = projectPath;
			// An empty path is rejected the same way as null, with ArgumentNullException in both
			// cases.
			if (this.projectPath == null || projectPath.Length < 1)
			{
				throw new ArgumentNullException("projectPath");
			}
		}

	}

	#endregion

}
