namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Let's the user to choose a different than the auto match. 
    /// </summary>
    public interface IMatchResult
    {
        /// <summary>
        /// The DTM offered by this match together with its support level. The level is nullable
        /// because it can be unknown.
        /// </summary>
        IDtmProxy CompatibleDtmProxy { get; }
        IdDtmSupportLevel? DtmSupportLevel { get; }
    }
}
