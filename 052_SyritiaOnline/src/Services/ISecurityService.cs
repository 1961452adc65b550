using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;

using Syritia.Security.Authentication;
using Syritia.Security.Cryptography;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Represents a service that provides security functionality.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISecurityService
    {
        /// <summary>
        /// Starts security using the specified settings.
        /// </summary>
        /// <param name="credentials">
        /// The credentials being offered by the caller.
        /// </param>
        /// <param name="authenticator">
        /// The credentials required by the peer.
        /// </param>
        /// <param name="protectionTarget">
        /// Defines the level of protection.
        /// </param>
        /// <param name="algorithmPreference">
        /// An ordered list of N-ary-tuples representing
        /// a prioritized list of algorithm.
        /// </param>
        void StartSecurity(
            ICredentials credentials,
            IAuthenticator authenticator,
            DataProtectionTargets protectionTarget,
            IList<string> algorithmPreference);

        /// <summary>
        /// Stops the currently active security.
        /// </summary>
        /// <remarks>
        /// If no security was active before the call no exception
        /// is raised.
        /// </remarks>
        void StopSecurity();

        /// <summary>
        /// Gets the security clauses of the specified
        /// service or client.
        /// </summary>
        /// <param name="service">
        /// The service or client type.
        /// </param>
        /// <returns>A set of <see cref="OnlineSecurityAttributes"/>
        /// representing the requirement of the clauses. One and only one
        /// of them must be satisfied; otherwise the connection should
        /// be closed.</returns>
        IList<OnlineSecurityAttributes> GetSecurityRequirements(
            Type service);

        /// <summary>
        /// Gets the security clauses of the specified
        /// method.
        /// </summary>
        /// <param name="method">
        /// A <see cref="System.Reflection.MethodInfo"/> instance
        /// representing the method definition.
        /// </param>
        /// <returns>A set of <see cref="OnlineSecurityAttributes"/>
        /// representing the requirement of the clauses. One and only one
        /// of them must be satisfied; otherwise the connection should
        /// be closed.</returns>
        IList<OnlineSecurityAttributes> GetSecurityRequirements(
            MethodInfo method);

        /// <summary>
        /// Gets the currently active security context.
        /// </summary>
        /// <value>A <see cref="OnlineSecurityContext"/> instance
        /// representing the current state.</value>
        OnlineSecurityContext CurrentSecurityContext { get; }
    }
}
