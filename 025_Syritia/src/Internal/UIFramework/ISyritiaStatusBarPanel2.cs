namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// supports text and images at the bottom right corner
	/// of the window
	/// </summary>
	public interface ISyritiaStatusBarPanel2
	{
		/// <summary>
		/// the text of the panel
		/// </summary>
		string Text { get; set; }

		/// <summary>
		/// the icon of the the panel
		/// </summary>
		string IconName { get; set; }

		/// <summary>
		/// specifies a control to be shown within the
		/// statusbar, whereas if both the image and text are not empty, 
		/// that will be shown instead
		/// </summary>
		/// <remarks>
		/// set to null to show the text and image
		/// </remarks>
		object Control { get; set; }

		/// <summary>
		/// the back color name of the statusbar panel 
		/// </summary>
		string BackColorName { get; set; }
	}
}
