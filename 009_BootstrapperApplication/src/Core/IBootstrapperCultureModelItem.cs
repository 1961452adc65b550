namespace BootstrapperApplication.Core
{
    public interface IBootstrapperCultureModelItem
    {
        /// <summary>
        /// The culture name, e.g. "en-US".
        /// </summary>
        string Id { get; }

        int LCID { get; }
    }
}
