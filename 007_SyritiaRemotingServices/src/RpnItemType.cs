namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Represents a RPN item type.
	/// </summary>
	public enum RpnItemType : byte
	{
		/// <summary>
		/// A variable.
		/// </summary>
		Variable = 0,

		/// <summary>
		/// A constant.
		/// </summary>
		Constant = 1,

		/// <summary>
		/// An operation.
		/// </summary>
		Operation = 2,
	}
}
