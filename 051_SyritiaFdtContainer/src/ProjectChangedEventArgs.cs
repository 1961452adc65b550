using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectChanged'-event.
	/// </summary>
	public class ProjectChangedEventArgs : EventArgs
	{
		#region Variables

		private string changedNodeSystemTag;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the SystemTag of the changed ProjectNode.
		/// </summary>
		public string ChangedNodeSystemTag
		{
			get { return changedNodeSystemTag; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="changedNodeSystemTag">The SystemTag of the changed ProjectNode.</param>
		public ProjectChangedEventArgs(string changedNodeSystemTag)
		{
			// A null argument throws NullReferenceException here, not ArgumentNullException.
			this.changedNodeSystemTag = changedNodeSystemTag.Clone() as string;
		}
	}
}
