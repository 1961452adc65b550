using System;

using System.Windows.Forms;
using Syritia.Fdt.Mediator.Configuration;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator {
	/// <summary>
	/// Contains the arguments for a event that was invoked by a class implementing the ICommonUserControlService interface.
	/// </summary>
	public class CommonUserControlEventArgs : EventArgs {

		/// <summary>
		/// Returns the user control.
		/// </summary>
		public UserControl Control {
			get;
			set;
		}

		/// <summary>
		/// Returns if the control shell be opened as dialog.
		/// </summary>
		public bool OpenAsDialog {
			get;
			set;
		}

		/// <summary>
		/// Returns the caption of the control.
		/// </summary>
		public string Caption {
			get;
			set;
		}

		/// <summary>
		/// Returns the control id.
		/// </summary>
		public string ApplicationId {
			get;
			set;
		}

		/// <summary>
		/// Returns the project node <see cref="IProjectNode" />.
		/// </summary>
		public IProjectNode ProjectNode {
			get;
			set;
		}

		/// <summary>
		/// Returns the invoke id.
		/// </summary>
		public string InvokeId {
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommonUserControlEventArgs"/> class.
		/// </summary>
		/// <param name="userControl">User Control that contains the UI for a DTM to configure it.</param>
		/// <param name="projectNode">Project node of the currently selected controller, which represents the selected DTM.</param>
		/// <param name="invokeId">Id of the item in menu where the user control is invoked.</param>
		/// <param name="caption">Caption of the user control.</param>
		/// <param name="applicationId">Unique identifier that defines the provider of user control.</param>
		/// <param name="openAsDialog">True if the control shell be opened as dialog.</param>
		public CommonUserControlEventArgs(UserControl userControl, IProjectNode projectNode, string invokeId, string caption, string applicationId, bool openAsDialog) {
			if(userControl == null) {
				throw new ArgumentNullException("userControl");
			}
			this.Control = userControl;

			if(projectNode == null) {
				throw new ArgumentNullException("projectNode");
			}
			this.ProjectNode = projectNode;

			if(invokeId == String.Empty || invokeId == null) {
				throw new ArgumentNullException("invokeId");
			}

			this.InvokeId = invokeId;			

			if(caption == String.Empty || caption == null) {
				throw new ArgumentNullException("caption");
			}

			this.Caption = caption;

			if(applicationId == String.Empty || applicationId == null) {
				throw new ArgumentNullException("controlID");
			}

			this.ApplicationId = applicationId;

			this.OpenAsDialog = openAsDialog;
		}

	}

	/// <summary>
	/// Event arguments for events concerning FdtMediatorConfiguration.
	/// </summary>
	public class FdtMediatorConfigurationChangedEventArgs : EventArgs {
		readonly FdtMediatorConfiguration fdtMediatorConfiguration;

		/// <summary>
		/// The FdtMediatorConfiguration going along with this event.
		/// </summary>
		public FdtMediatorConfiguration FdtMediatorConfiguration {
			get{return fdtMediatorConfiguration;}
		}

		/// <summary>
		/// Constructor for an FdtMediatorConfigurationChangedEventArgs instance.
		/// </summary>
		/// <param name="fdtMediatorConfiguration">The FdtMediatorConfiguration which shouled be given as event arguments.</param>
		public FdtMediatorConfigurationChangedEventArgs(FdtMediatorConfiguration fdtMediatorConfiguration) {
			this.fdtMediatorConfiguration = fdtMediatorConfiguration;
		}
	}

	/// <summary>
	/// Event arguments for events concerning a list of recent files.
	/// </summary>
	public class RecentFilesChangedEventArgs : EventArgs {
		readonly System.Collections.Generic.IList<string> recentFiles;
		readonly uint maxListLength;

		/// <summary>
		/// The list of recent files.
		/// </summary>
		public System.Collections.Generic.IList<string> RecentFiles {
			get{return recentFiles;}
		}

		/// <summary>
		/// The maximum size of the list of recent files.
		/// </summary>
		public uint MaxListLength {
			get{return maxListLength;}
		}

		/// <summary>
		/// Constructor for an RecentFilesChangedEventArgs instance.
		/// </summary>
		/// <param name="recentFiles">The list of recent files.</param>
		/// <param name="maxListLength">The maximum size of the list of recent files.</param>
		public RecentFilesChangedEventArgs(System.Collections.Generic.IList<string> recentFiles,
			uint maxListLength){
			this.recentFiles = recentFiles;
			if(this.recentFiles == null){
				throw new System.ArgumentNullException("recentFiles");
			}
			this.maxListLength = maxListLength;

		}
	}


	/// <summary>
	/// Exception thrown when an illegal state of the application is reached.
	/// </summary>
	[Serializable]
	public class IllegalStateException : System.Exception {
		/// <summary>
		/// Creator method.
		/// </summary>
		public IllegalStateException(){			
		}

		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="message">Message to be shown.</param>
		public IllegalStateException(string message):base(message){}

		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="message">Message to be shown.</param>
		/// <param name="innerException">Exception that was thrown in the first place.</param>
		public IllegalStateException(string message, Exception innerException):base(message, innerException){}
	
#if !PocketPC
		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="info">Serialization info object.</param>
		/// <param name="context">Streaming context for the serialization.</param>
		protected IllegalStateException(System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context):base(info, context){}
#endif
	}

	/// <summary>
	/// Exception thrown when the configuration service is requested to store a configuration, but no MessageLogControlConfiguration instance has been provided.
	/// </summary>
	[Serializable]
	public class MessageLogNotConfiguredException : Exception {
		/// <summary>
		/// Creator method.
		/// </summary>
		public MessageLogNotConfiguredException(){			
		}

		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="message">Message to be shown.</param>
		public MessageLogNotConfiguredException(string message): base(message){}

		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="message">Message to be shown.</param>
		/// <param name="innerException">Exception that was thrown in the first place.</param>
		public MessageLogNotConfiguredException(string message, Exception innerException):base(message, innerException){}
		
#if !PocketPC
		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="info">Serialization info object.</param>
		/// <param name="context">Streaming context for the serialization.</param>
		protected MessageLogNotConfiguredException(System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context):base(info, context){}
#endif
	}

	/// <summary>
	/// Exception thrown when a configuration has been requested, but no configuration has been stored.
	/// </summary>
	[Serializable]
	public class ConfigurationMissingException : Exception {
		/// <summary>
		/// Creator method.
		/// </summary>
		public ConfigurationMissingException() {
		}

		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="message">Message to be shown.</param>
		public ConfigurationMissingException(string message) : base(message) {}

		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="message">Message to be shown.</param>
		/// <param name="innerException">Exception that was thrown in the first place.</param>
		public ConfigurationMissingException(string message, Exception innerException) : base(message, innerException) {}
		
#if !PocketPC
		/// <summary>
		/// Creator method.
		/// </summary>
		/// <param name="info">Serialization info object.</param>
		/// <param name="context">Streaming context for the serialization.</param>
		protected ConfigurationMissingException(System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context):base(info, context){}
#endif
	}
}
