namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// The unit of a workspace item's width or height: pixels, or a share of the free space ("2*").
	/// </summary>
	internal enum UnitType
	{
		Pixel,
		Star
	}
}
