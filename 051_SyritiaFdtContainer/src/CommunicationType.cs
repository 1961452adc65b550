namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Whether communication is supported or required
    /// </summary>
    public enum CommunicationType
    {
        /// <summary>
        /// supported has value 0 and is the default of an unset field.
        /// </summary>
        supported,
        /// <summary>
        /// The @ prefix is not part of the name; the member name is required.
        /// </summary>
        @required,
        // Names that callers use for the two types, and the implied ones of a communication DTM.
        Supported = supported,
        Required = @required,
        Master,
        Slave,
        ParameterMode
    }
}
