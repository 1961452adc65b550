using System;
using System.Collections.Generic;
using encoway.pmcaf.RuleEngine;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// A rule is a combination of a pattern and
    /// rule actions which are executed when the
    /// pattern is met.
    /// </summary>
    [CLSCompliant(false)]
    public interface IRule : encoway.pmcaf.RuleEngine.IRule
    {
        /// <summary>
        /// Gets and sets the context which will be
        /// searched in matches.
        /// </summary>
        /// <remarks>
        /// Context ist case sensitive and searched
        /// in node tags.
        /// </remarks>
        IList<String> Context
        {
            // Matching is case sensitive against node tags, so "Order" and "order" are different
            // contexts.
            get;
            // The setter replaces the whole list; callers may also edit the returned list in
            // place.
            set;
        }

    }
}
