namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeviceIdentification
    /// description: Provides necessary IDeviceIdentification Element.
    public interface IDeviceIdentification : IBaseIdentification, IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Nullable, so an identification without a support level is told apart from any set level.
        /// </summary>
        IdDtmSupportLevel? IdDtmSupportLevel { get; }

        /// <summary>
        /// Matches against the base identification type, so any identification can be compared, not
        /// only device ones.
        /// </summary>
        bool AutoMatch(IBaseIdentification matchIdentification);

        /// <summary>
        /// match
        /// </summary>
        bool Match(IBaseIdentification matchIdentification);
    }
}
