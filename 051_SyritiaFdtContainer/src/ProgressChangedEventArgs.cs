using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProgressChanged'-event.
	/// </summary>
	public class ProgressChangedEventArgs : EventArgs
	{
		#region Variables

		private string text;
		private string title;
		private string nodeName;
		private short percent;
        private bool show;
		/// <summary>
		/// Upper bound for Percent; the five-argument constructor fixes it at 100.
		/// </summary>
		private short max;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the informative text that describes the executed action.
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Gets the informative text that describes the title of the progress bar.
		/// </summary>
		public string Title
		{
			get { return title; }
		}

		/// <summary>
		/// Gets the informative text that describes the executed action.
		/// </summary>
		public string NodeName
		{
			get { return nodeName; }
		}

		/// <summary>
		/// Gets the percentage of already executed steps.
		/// </summary>
		public short Percent
		{
			get { return percent; }
		}

		/// <summary>
		/// Gets the indicator wether the ProgressBar should be visible.
		/// </summary>
		public bool Show
		{
			get { return show; }
		}

		/// <summary>
		/// Gets the maximumvalue of the progressbar.
		/// </summary>
		public short Max
		{
			get { return max; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProgressChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="title">The informative text that describes the title of the progress bar.</param>
		/// <param name="text">The informative text that describes the executed action.</param>
		/// <param name="nodeName">The informative text that describes the executed action.</param>
        /// <param name="percent">The percentage of already executed steps.</param>
        /// <param name="show">Indicator wether the ProgressBar should be visible.</param>
        public ProgressChangedEventArgs(string title, string text, string nodeName, short percent, bool show)
		{
            // Each string is checked just before it is stored; empty strings are allowed, only
            // null throws.
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }
			// Clone on a string returns the same instance; the stored value equals the argument.
			this.title = title.Clone() as string;
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
			this.text = text.Clone() as string;
            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }
            this.nodeName = nodeName.Clone() as string;
            // Not range-checked; values outside 0 to Max pass through unchanged.
            this.percent = percent;
            this.show = show;
			// With the default Max of 100, Percent 25 means a quarter done.
			this.max = 100;
		}

		/// <summary>
		/// Initializes a new instance of the 'ProgressChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="title">The informative text that describes the title of the progress bar.</param>
		/// <param name="text">The informative text that describes the executed action.</param>
		/// <param name="nodeName">The informative text that describes the executed action.</param>
		/// <param name="percent">The percentage of already executed steps.</param>
        /// <param name="show">Indicator wether the ProgressBar should be visible.</param>
		/// <param name="max">The maximumvalue of the ProgressBar.</param>
        public ProgressChangedEventArgs(string title, string text, string nodeName, short percent, bool show, short max)
		{
            // Same null rules and order as the five-argument constructor.
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }
			this.title = title.Clone() as string;
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
			this.text = text.Clone() as string;
            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }
            this.nodeName = nodeName.Clone() as string;
            this.percent = percent;
            this.show = show;
			// Neither Max nor Percent is checked; e.g. Max 40 with Percent 10 is a quarter done,
			// but Percent above Max is not refused.
			this.max = max;
		}

	}
}
