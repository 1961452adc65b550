using System;

namespace Syritia.Tci.FdtConnector
{

	#region ProgressChangedEventArgs

	/// <summary>
	/// Event Arguments for the progress changed event.
	/// </summary>
	public class ProgressChangedEventArgs : EventArgs
	{

		/// <summary>
		/// Title, text and node name are guaranteed non-null after construction; empty strings are
		/// still accepted.
		/// </summary>
		private readonly string text;
		private readonly string nodeName;
		private readonly string title;
		/// <summary>
		/// Not range-checked, so callers may receive values outside 0 to 100, including negatives.
		/// </summary>
		private readonly short percent;
		private readonly bool show;

		#region Public Properties
		
		/// <summary>
		/// Information text.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
		}

		/// <summary>
		/// Name of the node to show information.
		/// </summary>
		public string NodeName
		{
			get
			{
				return nodeName;
			}
		}

		/// <summary>
		/// Title of the Dialog.
		/// </summary>
		public string Title
		{
			get
			{
				return title;
			}
		}

		/// <summary>
		/// Percent of the overall progress.
		/// </summary>
		public short Percent
		{
			get
			{
				return percent;
			}
		}

		/// <summary>
		/// Progress to be shown (if true).
		/// </summary>
		public bool Show
		{
			get
			{
				return show;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="text"></param>
		/// <param name="nodeName"></param>
		/// <param name="percent"></param>
		/// <param name="show"></param>
		public ProgressChangedEventArgs(string title, string text, string nodeName, short percent, bool show)
		{
            // Arguments are checked in the order title, text, node name, so the first null one in
            // that order is the one reported.
            this.title = title;
            if (this.title == null)
            {
                throw new ArgumentNullException("title");
            }

			this.text = text;
			if (this.text == null)
            {
                throw new ArgumentNullException("text");
            }

			this.nodeName = nodeName;
			if (this.nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

			// Percent and show take any value; only the three strings are validated.
			this.percent = percent;
			this.show = show;
		}
	}

	#endregion

}
