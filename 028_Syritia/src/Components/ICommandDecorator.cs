namespace Syritia.Components
{
    /// <summary>
    /// A command that decorates another command.
    /// </summary>
    public interface ICommandDecorator
    {
        /// <summary>Gets or sets the system name of the command.</summary>
        string SystemName { get; set; }

        /// <summary>Gets or sets the decorated command.</summary>
        Command Command { get; set; }

        /// <summary>Creates a clone of the decorator.</summary>
        ICommandDecorator Clone();
    }
}
