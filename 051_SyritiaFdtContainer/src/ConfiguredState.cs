namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Configuration state of a device
    /// </summary>
    public enum ConfiguredState
    {
        /// <summary>
        /// Implicit values from 0; notApplicable is last, not 0.
        /// </summary>
        configuredAndPhysicallyAvailable,
        configuredAndNotPhysicallyAvailable,
        availableButNotConfigured,
        notApplicable
    }
}
