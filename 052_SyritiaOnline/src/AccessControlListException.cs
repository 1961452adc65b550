using System;

namespace Syritia.Online
{
    /// <summary>
    /// Represents an exception caused by an access attempt violating
    /// the access control list.
    /// </summary>
    public class AccessControlListException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlListException"/>
        /// class with the specified function.
        /// </summary>
        /// <param name="role">The role of the caller.</param>
        /// <param name="function">The function of the service that should be called.</param>
        public AccessControlListException(string role, string function)
        {
            // Both values are stored as given, with no null check, so handlers must cope with a
            // null role or function. The base message stays the default one.
            Role = role;
            Function = function;
        }

        /// <summary>
        /// Gets the role of the caller.
        /// </summary>
        /// <value>
        /// The role as specified by the constructor.
        /// </value>
        public string Role { get; private set; }

        /// <summary>
        /// Gets the desired function.
        /// </summary>
        /// <value>
        /// The function as specified by the constructor.
        /// </value>
        public string Function { get; private set; }
    }
}
