using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Persist information about already created groups.
    /// A created group consists of a ConnectableSignal and the member signals.
    /// But member signals cannot be serialized due to its polymorph type (they are
    /// created by an ISignalProvider. Thus only the SystemNames of the member signals
    /// are internally stored.
    /// </summary>
    public class GroupSignal
    {
        /// <summary>
        /// Only the member system names are stored, so that XmlSerializer can round-trip the group
        /// without its polymorphic members.
        /// </summary>
        string systemName;
        string displayName;
        string signalProviderSystemName;
        IecType dataType;
        List<string> groupMemberSystemNames;

        /// <summary>
        /// Initializes a GroupInfo instance.
        /// </summary>
        public GroupSignal()
        {
        }

        /// <summary>
        /// Initializes a GroupInfo instance.
        /// </summary>
        /// <param name="groupSignal">Created group consisting of member signals. May not be null</param>
        /// <param name="groupMembers">ConnectableItems consisting members of the group. May not be null.</param>
        public GroupSignal(ConnectableSignal groupSignal, IList<ConnectableSignal> groupMembers)
        {
            if (groupSignal == null)
            {
                throw new ArgumentNullException("groupSignal");
            }

            if (groupMembers == null)
            {
                throw new ArgumentNullException("groupMembers");
            }

            // The group's system name has to be set for the members to be matched again on load. A
            // generated "#G#0#…" name is kept in the same way.
            this.systemName = groupSignal.SystemName;
            this.displayName = groupSignal.DisplayName;
            this.signalProviderSystemName = groupSignal.SignalProviderSystemName;
            this.dataType = groupSignal.DataType;
            // Member order is kept, because order carries meaning for grouped signals.
            this.groupMemberSystemNames = new List<string>(groupMembers.Count);
            // Members must not be null, otherwise this throws NullReferenceException. A duplicate
            // is stored twice.
            foreach (ConnectableSignal member in groupMembers)
            {
                this.groupMemberSystemNames.Add(member.SystemName);
            }
        }

        /// <summary>
        /// Gets or sets the system name of the grouped signal.
        /// </summary>
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>
        /// Gets or sets the display name of the grouped signal.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Gets or sets the signal provider system name of the grouped signal.
        /// </summary>
        public string SignalProviderSystemName
        {
            get { return signalProviderSystemName; }
            set { signalProviderSystemName = value; }
        }

        /// <summary>
        /// Gets or sets the data type of the grouped signal.
        /// </summary>
        public IecType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Gets or sets the list of the group members system names.
        /// </summary>
        public List<string> GroupMemberSystemNames
        {
            // Null after the parameterless constructor, until a value is set or deserialized.
            get { return groupMemberSystemNames; }
            set { groupMemberSystemNames = value; }
        }
    }
}
