using System;
using System.Windows;
using Syritia.Application;

namespace ProjectPlus
{
	/// <summary>
	/// Provides a static start setting for application.
	/// </summary>
	public static class Startup
	{
		/// <summary>
        /// Main method for the application.
        /// </summary>
        /// <param name="args">The command line args.</param>
        [STAThread]
        static void Main(string[] args)
        {
			ProjectPlusApplicationStarter starter = null;
			try
			{
				// Kept outside the try's scope so finally can dispose whatever was created, even
				// if Init or Run throws.
				starter = new ProjectPlusApplicationStarter(args, typeof(Startup).Assembly);
				starter.Init();
				starter.Run();
			}
			catch (StartupException x)
			{
				// Startup failures surface in a message box with the exception's own title; other
				// exception types propagate.
				MessageBox.Show(x.Message, x.Title, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (System.IO.FileLoadException x)
			{
				// The file name of the assembly that failed to load serves as the caption.
				MessageBox.Show(x.Message, x.FileName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				if (starter != null)
					starter.Dispose();
			}
		}
    }
}
