namespace ALROTRA.Wizard
{
    /// <summary>
    /// A wizard page; the wizard shows its issue text in the head area while the page is shown.
    /// </summary>
    public interface ISelectControl
    {
        /// <summary>
        /// The text telling the user what to do on this page.
        /// </summary>
        string Issue { get; }
    }
}
