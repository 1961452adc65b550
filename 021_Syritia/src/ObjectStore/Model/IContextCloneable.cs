namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A value that is copied together with the object that holds it.
	/// </summary>
	public interface IContextCloneable
	{
		/// <summary>Returns a copy for the new holder <paramref name="context"/>.</summary>
		object Clone(object context);
	}
}
