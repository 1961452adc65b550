namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Asks the DTM behind this channel to switch from its current mode into process value mode.
    /// Each DTM keeps its own mode, so other DTMs are not affected.
    /// </summary>
    public interface IFdtProfibusChannel 
    {
        /// <summary>
        ///  This method allows the upper layer to go from the actual mode to the Process Value mode.
        ///  Each DTM owns its mode (communication parametre, process value, module to slot).
        /// </summary>
        /// <param name="oid">oid to DTM</param>
        void ProcessValueModeRequest(int oid);
    }
}
