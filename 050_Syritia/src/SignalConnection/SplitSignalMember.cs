using System;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Persist information about a created split signal.
    /// A created split signals consist of a ConnectableSginal and the split
    /// conditions: ByteOffset, UsedBitWidth and DataType.
    /// </summary>
    public class SplitSignalMember
    {
        /// <summary>
        /// Holds a copy of a split signal's parameters so it can be rebuilt after loading.
        /// </summary>
        string systemName;
        string displayName;
        IecType dataType;
        int splitStartBit;
        int splitUsedBitWidth;

        /// <summary>
        /// Initializes a SplitSignalMember instance.
        /// </summary>
        public SplitSignalMember()
        {
        }

        /// <summary>
        /// Initializes a SplitSignalMember instance.
        /// </summary>
        /// <param name="signal">The split ConnectableSignal. May not be null</param>
        public SplitSignalMember(ConnectableSignal signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }

            // A generated "#S#0#…" name is stored too, so the rebuilt signal keeps its identity.
            this.SystemName = signal.SystemName;
            this.DisplayName = signal.DisplayName;
            this.DataType = signal.DataType;
            // The start bit and width are copied as they are, with no range check. A width of 0 is
            // stored as 0.
            this.SplitStartBit = signal.SplitStartBit;
            this.SplitUsedBitWidth = signal.SplitUsedBitWidth;
        }

        /// <summary>
        /// Gets or sets the system name of the split member signal.
        /// </summary>
        public string SystemName
        {
            // No check for null or duplicate names is done here.
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>
        /// Gets or sets the display name of the split member signal.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Gets or sets the data type of the split member signal.
        /// </summary>
        public IecType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Gets or sets the split start bit of the split member signal.
        /// </summary>
        public int SplitStartBit
        {
            get { return this.splitStartBit; }
            set { this.splitStartBit = value; }
        }

        /// <summary>
        /// Gets or sets the split used bit width of the split member signal.
        /// </summary>
        public int SplitUsedBitWidth
        {
            get { return this.splitUsedBitWidth; }
            set { this.splitUsedBitWidth = value; }
        }
    }
}
