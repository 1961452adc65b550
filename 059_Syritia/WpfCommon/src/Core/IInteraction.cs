namespace Syritia.Core
{
    /// <summary>
    /// An interaction with the user, such as a file dialog, that a view model asks for by name.
    /// </summary>
    public interface IInteraction
    {
        /// <summary>Tells whether the interaction can run with the parameters.</summary>
        bool CanExecute(object parameters);

        /// <summary>Runs the interaction and gives its result.</summary>
        object Execute(object parameters);
    }
}
