using System.Windows.Threading;
using System.Windows;
using System.Reflection;
using Syritia.Application;

namespace ProjectPlus
{
	/// <summary>
	/// Startup hooks for this product: splash image, error hint text, the WPF application object
	/// and the instance check.
	/// </summary>
	internal class ProjectPlusApplicationStarter : ApplicationStarter
	{
		private SplashScreen splashScreen;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectPlusApplicationStarter"/> class.
		/// </summary>
		/// <param name="args">The command line arguments.</param>
		/// <param name="assembly">The application assembly.</param>
		public ProjectPlusApplicationStarter(string[] args, Assembly assembly)
			: base(args, assembly, DotNetVersion.DotNet451, OSVersion.Windows7)
		{
		}

		/// <summary>
		/// Gets the exception dialog hint text.
		/// </summary>
		protected override string ExceptionDialogHintText
		{
			get
			{
				return Properties.Resources.ExceptionDialogHintText;
			}
		}

		/// <summary>
		/// Shows the splash screen.
		/// </summary>
		protected override void ShowSplashScreen()
		{
			// Pack URI resolves SplashScreen.png embedded as a resource in the ProjectPlus
			// assembly.
			splashScreen = new SplashScreen("pack://application:,,,/ProjectPlus;component/Resources/SplashScreen.png");
			splashScreen.Show();
		}

		/// <summary>
		/// Closes the splash screen.
		/// </summary>
		protected override void CloseSplashScreen()
		{
			// Null-conditional so closing works even if ShowSplashScreen never ran.
			splashScreen?.Close();
		}

		/// <summary>
		/// Create the <see cref="System.Windows.Application"/> of this application.
		/// </summary>
		protected override System.Windows.Application CreateApplication()
		{
			return new ProjectPlusApplication();
		}

		/// <summary>
		/// Ensure that no duplicate instance of application is running on system. This behavior is to prevent concurrent file access.
		/// </summary>
		/// <returns>True, if a duplicate instance has been detected, otherwise false.</returns>
		protected override bool CheckApplicationInstance()
		{
			// Always reports no duplicate, so several instances may run at once.
			return false;
		}
	}
}
