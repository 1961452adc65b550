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
        DeviceDtm,
        // Names that callers use for the same types.
        Communication = CommunicationDtm,
        ComDtm = CommunicationDtm,
        COM_DTM = CommunicationDtm,
        DtmTypeServerGateway = GatewayDtm,
        Gateway = GatewayDtm,
        GW_DTM = GatewayDtm,
        Device = DeviceDtm,
        DtmTypeClient = DeviceDtm,
        SENSOR_DTM = DeviceDtm
    }
}
