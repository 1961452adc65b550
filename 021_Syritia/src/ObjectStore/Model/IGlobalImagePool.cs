using System.Globalization;
using System.IO;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The images of a root, one per culture under one key.
	/// </summary>
	public interface IGlobalImagePool
	{
		int[] Keys { get; }

		CultureInfo DefaultCulture { get; }

		string GetName(int key);

		string GetName(int key, CultureInfo culture);

		Stream OpenRead(int key);

		Stream OpenRead(int key, CultureInfo culture);

		object GetImage(int key);

		object GetImage(int key, CultureInfo culture);

		int Add(string name, object image);

		void Add(int key, CultureInfo culture, string name, object image);
	}
}
