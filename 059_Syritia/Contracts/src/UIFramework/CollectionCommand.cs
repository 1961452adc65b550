namespace Syritia.UIFramework
{
    using System.Collections;
    using Syritia.Components;

    /// <summary>
    /// A command whose menu or toolbar entry holds sub commands, given as <see cref="CommandInfo"/> objects.
    /// </summary>
    public abstract class CollectionCommand : Command
    {
        /// <summary>Gets the sub commands.</summary>
        public abstract IList SubCommandInfos { get; }
    }
}
