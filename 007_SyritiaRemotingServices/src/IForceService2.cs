using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides access to the force list functionality.
	/// </summary>
	public interface IForceService2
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
		void AddItem([SyritiaMarshalAs(SyritiaMarshalType.String)] string variableName, [SyritiaMarshalAs(SyritiaMarshalType.ByteString)] object value);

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
		ForceItem[] GetList();
	}
}
