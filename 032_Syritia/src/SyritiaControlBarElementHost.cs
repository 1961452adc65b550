/*
 * Forwards jump requests to the hosted WPF child, and returns false when that child cannot jump.
 */
namespace Syritia
{
    using System.Windows.Forms.Integration;
    using UIFramework;

    internal class SyritiaControlBarElementHost : ElementHost, IJumpable
    {

        public bool Jump(string position, object tag)
        {
            // A null Child, or a child that does not implement IJumpable, gives null here, so Jump
            // returns false without calling anything.
            IJumpable jump = Child as IJumpable;
            return jump != null && jump.Jump(position, tag);
        }
    }
}
