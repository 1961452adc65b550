namespace ProjectPlus.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// The texts of PROJECT+ (Resources.resx).
	/// </summary>
	internal static class Resources
	{
		private static ResourceManager resourceManager;

		internal static ResourceManager ResourceManager
		{
			get { return resourceManager ?? (resourceManager = new ResourceManager("ProjectPlus.Properties.Resources", typeof(Resources).Assembly)); }
		}

		internal static CultureInfo Culture { get; set; }

		/// <summary>Gets the hint below an unexpected exception.</summary>
		internal static string ExceptionDialogHintText
		{
			get { return ResourceManager.GetString("ExceptionDialogHintText", Culture); }
		}
	}
}
