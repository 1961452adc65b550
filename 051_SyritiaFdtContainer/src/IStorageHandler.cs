/*
 * Loads a project root from a file path or a stream, and saves it to either or to a new path.
 */
using System.IO;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Abstracts the Project's storage capability
	/// </summary>
	public interface IStorageHandler
	{
		object LoadProject(string path);
		object LoadProject(Stream stream);
		void SaveProject(object projectRoot, string path);
		void SaveProject(object projectRoot, Stream stream);
		void SaveProjectAs(object projectRoot, string path);
	}
}
