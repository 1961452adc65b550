namespace Syritia.TranslationManager
{
    /// <summary>
    /// Shows the progress of an import in percent.
    /// </summary>
    public interface IProgress
    {
        /// <summary>
        /// The percentage done, 0 to 100.
        /// </summary>
        int Value { set; }
    }
}
