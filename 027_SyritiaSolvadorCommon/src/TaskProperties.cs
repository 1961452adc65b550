/*
 * Holds a device profile's limits for PLC tasks: the cycle interval and watchdog ranges with
 * defaults for new tasks, the task count, the number of priorities, and whether priorities must be
 * unique. Each value is read and written as an XML attribute whose name is given explicitly, so
 * renaming a property leaves the XML unchanged. The class derives from MarshalByRefObject, so it
 * can be used across application domains through a proxy.
 */
using System;
using System.Xml.Serialization;
namespace Syritia.Solvador.Common
{
    /// <summary>
    /// UInt64 members are not CLS-compliant, so the type is marked non-compliant.
    /// </summary>
    [CLSCompliant(false)]
    public class TaskProperties : MarshalByRefObject
    {
        /// <summary>
        /// The defaults follow the scale of the inline notes, 1000 per millisecond. So 1800000000 /
        /// 1000 = 1800000 ms = 1800 s, the 30 minutes noted for the maximum interval, and 5000000
        /// gives the 5 s watchdog maximum.
        /// </summary>
        public TaskProperties()
        {
            this.minInterval = 1000; // 1ms
            this.maxInterval = 1800000000; // 30 Mins
            this.DefaultIntervalNewTask = 100000; // 100 ms
            this.minWatchdog = 1000; // 1 ms
            this.maxWatchdog = 5000000; // 5s
            this.DefaultWatchdogNewTask = 100000; // 100 ms
            this.maximumUserTasks = 16;
            this.taskTimeResolution = 1000; // 1ms
            this.availablePriorities = 16;
            this.uniquePriorities = false;
        }
        /// <summary>
        /// With no lease, a remote client's proxy stays valid for as long as the owning application
        /// domain lives.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // Set lease to infinity
            return null;
        }
        #region Private members

        private UInt64 minInterval;
        private UInt64 maxInterval;
        private UInt64 defaultIntervalNewTask;
        private UInt64 minWatchdog;
        private UInt64 maxWatchdog;
        private UInt64 defaultWatchdogNewTask;
        private UInt64 taskTimeResolution;
        private UInt64 availablePriorities;
        private UInt64 maximumUserTasks;
        private bool uniquePriorities;
        #endregion Private members

        #region Public members
        // Attributes
        [System.Xml.Serialization.XmlAttribute("MinimumInterval")]
        public UInt64 MinimumInterval
        {
            get { return this.minInterval; }
            // Setters store values as given; no setter here compares a value with the matching
            // minimum or maximum.
            set { this.minInterval = value; }
        }
        [System.Xml.Serialization.XmlAttribute("MaximumInterval")]
        public UInt64 MaximumInterval
        {
            get { return this.maxInterval; }
            set { this.maxInterval = value; }
        }
        [System.Xml.Serialization.XmlAttribute("DefaultIntervalNewTask")]
        public UInt64 DefaultIntervalNewTask // Default cycle time for new PLC tasks
        {
            get { return this.defaultIntervalNewTask; }
            set { this.defaultIntervalNewTask = value; }
        }
        [System.Xml.Serialization.XmlAttribute("MinimumWatchdog")]
        public UInt64 MinimumWatchdog
        {
            get { return this.minWatchdog; }
            set { this.minWatchdog = value; }
        }
        [System.Xml.Serialization.XmlAttribute("MaximumWatchdog")]
        public UInt64 MaximumWatchdog
        {
            get { return this.maxWatchdog; }
            set { this.maxWatchdog = value; }
        }
        [System.Xml.Serialization.XmlAttribute("DefaultWatchdogNewTask")]
        public UInt64 DefaultWatchdogNewTask // Default watchdog time for new PLC tasks
        {
            get { return this.defaultWatchdogNewTask; }
            set { this.defaultWatchdogNewTask = value; }
        }
        [System.Xml.Serialization.XmlAttribute("MaximumUserTasks")]
        public UInt64 MaximumUserTasks // The maximum number of user tasks a platform can have
        {
            get { return this.maximumUserTasks; }
            set { this.maximumUserTasks = value; }
        }
        [System.Xml.Serialization.XmlAttribute("TaskTimeResolution")]
        public UInt64 TaskTimeResolution // The underlying time resolution in nanoseconds
        {
            get { return this.taskTimeResolution; }
            set { this.taskTimeResolution = value; }
        }
        [System.Xml.Serialization.XmlAttribute("AvailablePriorities")]
        public UInt64 AvailablePriorities // The number of available task priorities
        {
            get { return this.availablePriorities; }
            set { this.availablePriorities = value; }
        }
        /// <summary>
        /// As with every attribute here, the serializer runs the constructor first, so if
        /// UniquePriorities is absent from the XML it stays false.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("UniquePriorities")]
        public bool UniquePriorities 
        {
            get { return this.uniquePriorities; }
            set { this.uniquePriorities = value; }
        }
        #endregion Public members
    }
}
