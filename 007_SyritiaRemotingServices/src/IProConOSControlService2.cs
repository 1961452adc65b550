using Syritia.Online.Services;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// The IProConOSControlService interface defines methods to control  ProConOS runtimes.
	/// </summary>
	public interface IProConOSControlService2
	{
		/// <summary>
		/// Starts the ProConOS Execution-System.
		/// </summary>
		/// <param name="mode">Defines the start mode for the ProConOS runtime.</param>
		void Start(StartMode mode);

		/// <summary>
		/// Stops the ProConOS Execution-System.
		/// </summary>
		void Stop();

		/// <summary>
		/// Executes a cold restart, that means all variables are cleared out
		/// including the retain variables.
		/// </summary>
		void Reset();

		/// <summary>
		/// Clears the UpdateError flag in the status and the RemanentError flag in the meta data.
		/// </summary>
		void ClearErrors();

		/// <summary>
		/// ActivateBootProject.
		/// </summary>
		void ActivateBootProject();

		/// <summary>
		/// DeleteBootProject.
		/// </summary>
		void DeleteBootProject();

		/// <summary>
		/// InitRetainVariables.
		/// </summary>
		void InitRetainVariables();
	}
}
