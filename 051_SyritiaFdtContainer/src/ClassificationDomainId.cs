namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Domain of a device classification
    /// </summary>
    public enum ClassificationDomainId
    {
        /// <summary>
        /// Values from 0 follow declaration order; appending keeps stored values stable.
        /// </summary>
        powerDistribution,
        motionControl,
        measurement,
        operatorInterface,
        modulesAndControllers
    }
}
