using System;
using System.Collections.Generic;
using Syritia.Components;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Provides persistence mechanism for connection assistant.
    /// </summary>
    public interface IConnectionToolPersistence
    {
        /// <summary>
        /// Loads the connection information persisted at ConnectionToolPersistence configuration element 
        /// into the ConnectionAssistantApplicationModel. 
        /// </summary>
        /// <param name="connections">List of connections that were persisted for a valid project.</param>
        void LoadConnections(IList<IConnection> connections);

        /// <summary>
        /// Loads the group information persisted at ConnectionToolPersistence configuration element 
        /// into the ConnectionAssistantApplicationModel.
        /// </summary>
        /// <param name="groupInfo">List of created groups that were persisted for a valid project.</param>
        void LoadGroupInfo(IList<GroupSignal> groupInfo);

        /// <summary>
        /// Loads the split signal information persisted at ConnectionToolPersistence configuration element 
        /// into the ConnectionAssistantApplicationModel.
        /// </summary>
        /// <param name="splitInfo">List of split signal groups that were persisted for a valid project.</param>
        void LoadSplitInfo(IList<SplitSignal> splitInfo);

        /// <summary>
        /// Saves the connection information from the ConnectionAssistantApplicationModel to the ConnectionToolPersistence Configuration element. 
        /// </summary>
        /// <returns>List of current connections.</returns>
        IList<IConnection> SaveConnections();

        /// <summary>
        /// Saves the group information from the ConnectionAssistantApplicationModel to the ConnectionToolPersistence Configuration element. 
        /// </summary>
        /// <returns>List of current groups.</returns>
        IList<GroupSignal> SaveGroupInfo();

        /// <summary>
        /// Saves the split signal information from the ConnectionAssistantApplicationModel to the ConnectionToolPersistence Configuration element. 
        /// </summary>
        /// <returns>List of current split signal groups.</returns>
        IList<SplitSignal> SaveSplitInfo();

        /// <summary>
        /// Clears the connection information from the ConnectionToolPersistence Configuration element.  
        /// </summary>
        void ClearConnections();

        /// <summary>
        /// Clears the split signal information from the ConnectionToolPersistence Configuration element. 
        /// </summary>
        void ClearSplitInfo();

        /// <summary>
        /// Clears the group signal information from the ConnectionToolPersistence Configuration element. 
        /// </summary>
        void ClearGroupInfo();

        /// <summary>
        /// Indicates whether the connection list has been modified and must be saved.
        /// </summary>
        bool ConnectionListChanged
        {
            // The flag reports unsaved connection changes, and the caller can reset it after
            // saving.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the group list has been modified and must be saved.
        /// </summary>
        bool GroupInfoChanged
        {
            // The flag reports unsaved group changes, and the caller can reset it after saving.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the split list has been modified and must be saved.
        /// </summary>
        bool SplitInfoChanged
        {
            // The flag reports unsaved split changes, and the caller can reset it after saving.
            get;
            set;
        }

        /// <summary>
        /// Event is raised if a ModificationChanged event is intercepted from an instance that
        /// implements <see cref="IPersistence" /> in one of the underlying sub-structures that
        /// are used. For example the connection list or the information about splitted signals
        /// which are both of type IPersistence can be set to a new value.
        /// </summary>
        event EventHandler ModificationChanged;
    }
}
