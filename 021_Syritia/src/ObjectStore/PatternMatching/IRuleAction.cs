using System.Collections.Generic;
using Syritia.ObjectStore.Model;
using encoway.pmcaf.Configuration;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// Indirect rule action, meaning that the action needs an
    /// external application which updates the stores.
    /// </summary>
    public interface IRuleAction : encoway.pmcaf.RuleEngine.IRuleAction
    {   /// <summary>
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

    }
}
