namespace Syritia.Fdt.Container.Events
{
	/// <summary>
	/// Provides data for the 'ProjectClosedSilent'-event.
	/// </summary>
	public class ProjectClosedSilentEventArgs : ProjectLoadedEventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'ProjectClosedSilentEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="project">The related Project.</param>
		/// <param name="success">Information if the operation was successful.</param>
		public ProjectClosedSilentEventArgs(IProject project, bool success)
			: base(project, success)
		{
		}
	}
}
