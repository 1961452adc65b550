/*
 * Works on a destination Uri: CanJump reports whether a jump is possible, and JumpTo carries it
 * out with a caller-supplied tag.
 */
using System;

namespace Syritia.UIFramework
{
	public interface IJumpResolver
	{
		void JumpTo(Uri destination, object tag);
		bool CanJump(Uri destination);
	}
}
