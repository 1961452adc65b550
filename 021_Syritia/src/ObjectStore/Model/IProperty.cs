namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A property that an object holds as a child of its own (an extended property).
	/// </summary>
	public interface IProperty
	{
		string Name { get; }

		object Value { get; set; }

		IObject Object { get; }

		string DisplayName { get; set; }

		string Description { get; set; }

		string Unit { get; set; }

		bool Constant { get; set; }
	}
}
