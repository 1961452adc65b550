using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides access to the force list functionality.
	/// </summary>
	/// <remarks>
	/// Obsolete, it is recommended to use the <see cref="IForceService2"/> interface instead.
	/// </remarks>
	[UseOldStylePadding]
	public interface IForceService
	{
		/// <summary>
		/// Clears the force list.
		/// </summary>
		/// <remarks>
		/// Clears the force list.
		/// </remarks>
		void ClearList();

		/// <summary>
		/// Adds a variable to the force list.
		/// </summary>
		/// <param name="variableName">The symbolic variable name.</param>
		/// <param name="value">The force value.</param>
		void AddItem([SyritiaMarshalAs(SyritiaMarshalType.String)] string variableName, [SyritiaMarshalAs(SyritiaMarshalType.ByteString)] string value);

		/// <summary>
		/// Removes a variable from the force list.
		/// </summary>
		/// <param name="variableName">The symbolic variable name.</param>
		void RemoveItem([SyritiaMarshalAs(SyritiaMarshalType.String)] string variableName);

		/// <summary>
		/// Returns a value indicating whether the force list is empty.
		/// </summary>
		bool IsEmptyList();

		/// <summary>
		/// Gets the force list.
		/// </summary>
		/// <param name="variableCount">The variable count.</param>
		/// <param name="data">The force value data.</param>
		/// <remarks>
		/// Retrieves the current force list from the runtime. Since the service
		/// interfaces are only supporting pascal styled strings the forced values are
		/// returned as a serialized byte array which can be using a VariableAccessor.
		/// </remarks>
		void GetList(out short variableCount, out byte[] data);
	}
}
