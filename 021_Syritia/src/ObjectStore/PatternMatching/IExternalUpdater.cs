using System.Collections.Generic;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// A element implementing this interface is used
    /// to update external object stores.
    /// </summary>
    public interface IExternalUpdater
    {
        /// <summary>
        /// Gets all object to be created.
        /// </summary>
        ICollection<IObject> Created { get; }

        /// <summary>
        /// Gets all objects to be changed.
        /// </summary>
        ICollection<IObject> Changed { get; }

        /// <summary>
        /// Gets all objects to be removed.
        /// </summary>
        ICollection<IObject> Removed { get; }

        /// <summary>
        /// Adds an object which was changed to the list.
        /// </summary>
        /// <param name="changed">Changed object.</param>
        void AddChange(IObject changed);

        /// <summary>
        /// Adds an object which was created to the list.
        /// </summary>
        /// <param name="created">Created object.</param>
        void AddCreation(IObject created);

        /// <summary>
        /// Adds an object which was removed to the list.
        /// </summary>
        /// <param name="removed">Removed object.</param>
        void AddRemoval(IObject removed);
    }
}
