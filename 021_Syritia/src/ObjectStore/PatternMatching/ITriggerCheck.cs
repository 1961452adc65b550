using System;
using System.Collections.Generic;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// This interface should be an basis for any
    /// element, which may be triggered.
    /// </summary>
    public interface ITriggerCheck
    {
        /// <summary>
        /// Tests if an object is added to the
        /// model.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>True if obj was added to the model.</returns>
        bool IsAdded(IObject obj);

        /// <summary>
        /// Tests if an object is removed from the
        /// model.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>True if obj was removed from the model.</returns>
        bool IsRemoved(IObject obj);

        /// <summary>
        /// Tests if an object was changed.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>True if obj was changed.</returns>
        bool IsChanged(IObject obj);

        /// <summary>
        /// Gets all matched objects from rules above
        /// which should not be rematched on withdraw
        /// </summary>
        ICollection<IObject> RemovalsToIgnore { get; }

        /// <summary>
        /// Adds an object which matched removal rule
        /// </summary>
        void AddRemoveMatch( IObject matched);

        /// <summary>
        /// Adds an object which matched creation rule
        /// </summary>
        void AddCreationMatch( IObject matched);

        /// <summary>
        /// Adds an object which matched change rule
        /// </summary>
        void AddChangeMatch( IObject matched);

        /// <summary>
        /// To be called at end of pmcaf-cycle to update 
        /// the triggers
        /// </summary>
        void UpdateTriggerLists();
    }
}
