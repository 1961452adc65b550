namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// The values of <see cref="FdtMediatorConfiguration.DTMUpdateOption"/>: when the mediator
	/// looks for DTM updates. They are the indexes of the choices on the DTM update options page.
	/// </summary>
	public static class DTMUpdateOptions
	{
		public const int OnEveryStartup = 0;
		public const int AfterWeek = 1;
		public const int Never = 2;
	}
}
