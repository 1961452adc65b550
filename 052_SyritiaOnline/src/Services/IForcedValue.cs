namespace Syritia.Online.Services
{
    /// <summary>
    /// One entry of the device's force list.
    /// </summary>
    public interface IForcedValue
    {
        /// <summary>
        /// Gets instance path for variable
        /// </summary>
        string VariableName { get; }

        /// <summary>
        /// Gets forced value for variable
        /// </summary>
        object Value { get; }
    }
}
