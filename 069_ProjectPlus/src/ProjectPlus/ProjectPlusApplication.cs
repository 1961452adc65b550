namespace ProjectPlus
{
	using System.Windows;

	/// <summary>
	/// The WPF application of PROJECT+; it ends when its main window, the UI framework's window, is closed.
	/// </summary>
	public class ProjectPlusApplication : System.Windows.Application
	{
		public ProjectPlusApplication()
		{
			ShutdownMode = ShutdownMode.OnMainWindowClose;
		}
	}
}
