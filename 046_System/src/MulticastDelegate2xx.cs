namespace System
{
	/// <summary>
	/// Internal object holding a target and a method pointer, both set only by its private
	/// constructor.
	/// </summary>
	internal class MulticastDelegate2xx : Object
	{
		private object _o;
		private IntPtr _m;

		private MulticastDelegate2xx(object target, IntPtr methodPtr) 
		{
			this._o = target;
			this._m = methodPtr;
		}
	}
}
