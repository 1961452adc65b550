namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// The side of its parent that a control bar of the fix workspace layout docks to; the configuration
	/// names it by these names.
	/// </summary>
	internal enum FixLayoutOrientation
	{
		Left,
		Top,
		Right,
		Bottom
	}
}
