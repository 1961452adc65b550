namespace Syritia.Internal.ObjectStore.Common
{
	using System.Collections.Generic;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// A list of references, written as the type code, length and text of each id.
	/// </summary>
	public interface IIdCollection : ITypeCodeValue, IEnumerable<IId>
	{
	}
}
