using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Snapshot of the forced variables, which EndReadForceList refreshes and
    /// ForcedVariablesChanged reports.
    /// </summary>
    public interface IForcedValueCollection : IEnumerable<IForcedValue>
    {
        /// <summary>
        /// Returns true if variable is in list of currently forced variables.
        /// </summary>
        /// <param name="variableName">Variable to check.</param>
        /// <returns>True if variable is currently forced</returns>
        bool Contains(string variableName);

        /// <summary>
        /// Gets the value for a currently forced variable. Returns null otherwise.
        /// </summary>
        /// <param name="variableName">Variable to get forced value for</param>
        /// <returns>Value, else null</returns>
        object this[string variableName] { get; }

        /// <summary>
        /// Number of forced variables.
        /// </summary>
        int Count { get; }
    }
}
