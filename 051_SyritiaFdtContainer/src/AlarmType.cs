namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Type of an alarm limit
    /// </summary>
    public enum AlarmType
    {
        /// <summary>
        /// Implicit values from 0 in declaration order; new limits belong at the end so stored
        /// values keep their meaning.
        /// </summary>
        highHighAlarm,
        highAlarm,
        lowLowAlarm,
        lowAlarm
    }
}
