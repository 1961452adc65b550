using System;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.FdtConnector
{
	#region StartTciProjectCreationWizardEventArgs

	/// <summary>
	/// Event Arguments for the StartingTciProjectCreationWizard.
	/// </summary>
	public class StartTciProjectCreationAssistantEventArgs : EventArgs
	{

		private readonly IInvocationInterface invocationInterface;

		/// <summary>
		/// Starts at the first enum member, ExecuteProjectCreation. It is the only mutable member
		/// here, so a handler can switch it to SkipProjectCreation before the event returns.
		/// </summary>
		private WizardExecutionMode wizardExecutionMode;

		#region Public Properties

		/// <summary>
		/// Invocation Interface of the Message.
		/// </summary>
		public IInvocationInterface InvocationInterface
		{
			get
			{
				return invocationInterface;
			}
		}

		/// <summary>
		/// For internal purpose only!
		/// </summary>
		public WizardExecutionMode WizardExecutionMode
		{
			get
			{
				return wizardExecutionMode;
			}

			set
			{
				wizardExecutionMode = value;
			}
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="invocationInterface"></param>
		public StartTciProjectCreationAssistantEventArgs(IInvocationInterface invocationInterface)
		{
			// A null invocation interface throws, so handlers can always dereference
			// InvocationInterface.
			this.invocationInterface = invocationInterface;
			if (this.invocationInterface == null)
			{
				throw new ArgumentNullException("invocationInterface");
			}
		}
	}
	#endregion
}
