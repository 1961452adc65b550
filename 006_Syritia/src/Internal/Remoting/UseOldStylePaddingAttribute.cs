using System;

namespace Syritia.Internal.Remoting
{
    /// <summary>
    /// Attribute class for communicating a remoting framework setting to the client side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class UseOldStylePaddingAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UseOldStylePaddingAttribute"/> class.
        /// </summary>
        public UseOldStylePaddingAttribute() { }
    }
}
