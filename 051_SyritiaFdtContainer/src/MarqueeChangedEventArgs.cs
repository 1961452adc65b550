using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'MarqueeChanged'-event.
	/// </summary>
	public class MarqueeChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Provides different states for a marquee.
		/// </summary>
		public enum MarqueeState
		{
			/// <summary>
			/// Provides the information that the marquee should be started.
			/// </summary>
			Start,

			/// <summary>
			/// Provides the information that the marquee text has changed.
			/// </summary>
			SetText,

			/// <summary>
			/// Provides the information that the marquee should be stopped.
			/// </summary>
			Stop,
		}

		#region Variables

		private MarqueeChangedEventArgs.MarqueeState state;
        private string text;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the state of the marquee.
		/// </summary>
		public MarqueeChangedEventArgs.MarqueeState State 
		{ 
			get { return state; } 
		}

		/// <summary>
		/// Gets the text that should be shown.
		/// </summary>
		public string Text 
		{ 
			get { return text; } 
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'MarqueeChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="state">The state of the marquee.</param>
		/// <param name="text">The text that should be shown.</param>
		public MarqueeChangedEventArgs(MarqueeChangedEventArgs.MarqueeState state, string text)
		{
            // Text must be non-null but may be empty.
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
			// string.Clone returns the same instance, so this stores the caller's string
			// unchanged.
			this.text = text.Clone() as string;
			this.state = state;
		}
	}
}
