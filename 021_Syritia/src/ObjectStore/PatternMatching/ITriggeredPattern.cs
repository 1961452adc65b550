namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// A element which implements this interfact
    /// is triggered.
    /// </summary>
    public interface ITriggeredPattern
    {
        /// <summary>
        /// Gets or sets the trigger on this element.
        /// </summary>
        ITriggerCheck Check { get; set; }
    }
}
