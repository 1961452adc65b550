namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Allowed state transfer
    /// </summary>
    public enum HandleStateTransfer
    {
        /// <summary>
        /// AllowConnect is 0 and the default.
        /// </summary>
        AllowConnect,
        AllowDisconnect,
        /// <summary>
        /// None is last and is not the default value.
        /// </summary>
        None
    }
}
