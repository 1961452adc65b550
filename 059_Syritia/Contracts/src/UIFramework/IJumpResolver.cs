namespace Syritia.UIFramework
{
    using System;

    /// <summary>
    /// Jumps to the destinations of a URI scheme.
    /// </summary>
    public interface IJumpResolver
    {
        /// <summary>Jumps to the destination.</summary>
        void JumpTo(Uri destination, object tag);

        /// <summary>Tells whether the destination can be reached.</summary>
        bool CanJump(Uri destination);
    }
}
