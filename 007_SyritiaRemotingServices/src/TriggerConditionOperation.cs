namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Represents a trigger condition operation (RPN operation).
	/// </summary>
	public enum TriggerConditionOperation : byte
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0,

		/// <summary>
		/// Equals.
		/// </summary>
		Equals = 1,

		/// <summary>
		/// Not equal.
		/// </summary>
		NotEqual,

		/// <summary>
		/// Greater than.
		/// </summary>
		GreaterThan,

		/// <summary>
		/// Greater equal.
		/// </summary>
		GreaterEqual,

		/// <summary>
		/// Less than.
		/// </summary>
		LessThan,

		/// <summary>
		/// Less or equal.
		/// </summary>
		LessEqual,

		/// <summary>
		/// Modified.
		/// </summary>
		Modified,

		/// <summary>
		/// Rising edge.
		/// </summary>
		RisingEdge,

		/// <summary>
		/// Falling edge.
		/// </summary>
		FallingEdge,

		/// <summary>
		/// And.
		/// </summary>
		And,

		/// <summary>
		/// Or.
		/// </summary>
		Or,
	}
}
