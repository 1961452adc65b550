namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Type of a DTM
    /// </summary>
    public enum DtmType
    {
        /// <summary>
        /// Unknown is 0 and the default.
        /// </summary>
        Unknown,
        CommunicationDtm,
        GatewayDtm,
        DeviceDtm
    }
}
