namespace Syritia.ObjectStore {
	/// <summary>
	/// Classes that implement this interface control the names as they appear in a solution.
	/// </summary>
	public interface INaming {
		/// <summary>
		/// Matches a simple name to the related complete name.
		/// </summary>
		/// <param name="name">The simple name of an item within a folder.</param>
		/// <returns>The complete name of the item.</returns>
		string Complete(string name);

		/// <summary>
		/// Matches a complete name to the related simple name.
		/// </summary>
		/// <param name="completeName">The complete name of the item.</param>
		/// <returns>The simple name of an item within a folder.</returns>
		string Extract(string completeName);
	}
}
