using System;

namespace Syritia.Tci.FdtConnector
{

	#region CreateNewProjectEventArgs

	/// <summary>
	/// Event Argument of the create new project event.
	/// </summary>
	public class CreateNewProjectEventArgs : EventArgs
	{

		/// <summary>
		/// Only set in the constructor and guaranteed non-null and non-empty afterwards.
		/// </summary>
		private readonly string projectPath;

		/// <summary>
		/// File path of the new Project.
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
		public CreateNewProjectEventArgs(string projectPath)
		{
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
