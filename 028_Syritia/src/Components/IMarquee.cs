namespace Syritia.Components
{
    /// <summary>
    /// Shows that a long operation of unknown length is running, with a text and an optional cancel.
    /// </summary>
    public interface IMarquee
    {
        /// <summary>Gets or sets the text that is shown.</summary>
        string Text { get; set; }

        /// <summary>Gets or sets whether the user may cancel.</summary>
        bool Cancelable { get; set; }

        /// <summary>Gets whether the user asked to cancel.</summary>
        bool CancelRequested { get; }

        /// <summary>Begins showing the marquee.</summary>
        void Begin();

        /// <summary>Ends showing the marquee.</summary>
        void End();
    }
}
