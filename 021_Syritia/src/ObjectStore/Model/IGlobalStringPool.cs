using System.Collections.Generic;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The texts of a solution, one per culture under one entry.
	/// </summary>
	public interface IGlobalStringPool
	{
		KeyValuePair<CultureInfo, string>[][] Items { get; }

		CultureInfo DefaultCulture { get; }

		CultureInfo[] Cultures { get; }

		string[] DataContainers { get; }

		bool Contains(KeyValuePair<CultureInfo, string>[] value);

		void Load(KeyValuePair<CultureInfo, string>[] value);
	}
}
