namespace Syritia.UIFramework
{
    using System.Collections;

    /// <summary>
    /// The commands that the configuration lists, by system name.
    /// </summary>
    public interface ICommandManager
    {
        /// <summary>Gets the command of that system name, or null when none is installed.</summary>
        CommandInfo GetCommandInfo(string commandName);

        /// <summary>Gets all commands.</summary>
        IEnumerable CommandInfos { get; }

        /// <summary>Tells whether a command of that system name is installed.</summary>
        bool Contains(string commandName);
    }
}
