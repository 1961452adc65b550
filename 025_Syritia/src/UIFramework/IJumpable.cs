/*
 * Lets a target move to a string position with a tag, reporting the outcome as a bool.
 */
namespace Syritia.UIFramework
{
	public interface IJumpable
	{
		bool Jump(string position, object tag);
	}
}
