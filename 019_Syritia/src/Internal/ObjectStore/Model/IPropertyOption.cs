namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// An object that a property's option refers to: it offers the values the property may take.
	/// </summary>
	public interface IPropertyOption
	{
		object[] GetValues();

		/// <summary>Whether the value is one the option allows.</summary>
		bool Validate(object value);
	}
}
