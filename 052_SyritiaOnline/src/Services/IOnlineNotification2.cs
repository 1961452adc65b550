using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Values are laid out sample by sample, so with 3 items and ValueCount 4, Values yields 12
    /// entries.
    /// </summary>
    public interface IOnlineNotification2
    {
        /// <summary>
        /// Value Count represents the number of maximum possible sampled values.
        /// </summary>
        int ValueCount { get; }

        /// <summary>
        /// Pretrigger Value Count returns the number of maximum possible pretrigger sampled values.
        /// </summary>
        int PreTriggerValueCount { get; }

        /// <summary>
        /// Posttrigger Value Count returns the number of maximum possible posttrigger sampled values.
        /// </summary>
        int PostTriggerValueCount { get; }

        /// <summary>
        /// Returns a list of each variables in first value array, followed by each variable in second value array etc.
        /// </summary>
        IEnumerable<IOnlineValue> Values { get; }
    }
}
