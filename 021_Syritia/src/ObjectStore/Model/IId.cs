namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// An identifier of an object: a number or a path, with the type code under which it is stored.
	/// </summary>
	public interface IId : IContextCloneable
	{
		short TypeCode { get; }
	}
}
