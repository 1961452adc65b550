namespace Syritia.Components
{
    using System.Collections.Generic;

    /// <summary>
    /// Gives the limits of the program, as the signed limits sections of the configuration set them.
    /// </summary>
    public interface ILimitsService
    {
        /// <summary>Gets the limits by name.</summary>
        IDictionary<string, string> Limits { get; }

        /// <summary>Gets a limit converted to T; throws when there is none of that name.</summary>
        T GetLimit<T>(string limitName);

        /// <summary>Gets a limit converted to T, or the default value when there is none of that name.</summary>
        T GetLimit<T>(string limitName, T defaultValue);
    }
}
