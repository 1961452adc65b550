namespace Syritia.Components
{
    /// <summary>
    /// The message logs of the output window, one per category.
    /// </summary>
    public interface IMessageLogs2
    {
        /// <summary>Gets the message log of a category.</summary>
        IMessageLog2 GetMessageLog(string category);

        /// <summary>Removes all messages of a category.</summary>
        void ClearMessageLog(string category);

        /// <summary>Shows the output window.</summary>
        void Show();

        /// <summary>Shows the output window with the page of a category.</summary>
        void Show(string category);
    }
}
