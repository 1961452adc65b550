/*
 * Abstract delegate base that passes the target and method handle straight to Delegate.
 */
namespace System
{
	public abstract class MulticastDelegate : Delegate
	{
		protected unsafe MulticastDelegate(object target, void *methodHndl) : base(target, methodHndl)
		{
		}
	}
}
