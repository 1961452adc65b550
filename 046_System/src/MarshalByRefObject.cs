/*
 * Abstract base with only a protected, empty constructor and no members of its own.
 */
namespace System
{
	public abstract class MarshalByRefObject
	{
		protected MarshalByRefObject()
		{
		}
	}
}
