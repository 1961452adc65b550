using System;
using AutomationFramework.PMCAF.Events;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// Event arguments for direct rule actions.
    /// </summary>
    public class DirectRuleActionEventArgs : RuleActionEventArgs
    {
        /// <summary>
        /// Set once by the constructor and never reassigned, so a handler sees the same action for
        /// its whole lifetime. Null is not rejected here.
        /// </summary>
        private IDirectRuleAction action;

        /// <summary>
        /// Gets the action executed or withdrawn.
        /// </summary>
        public IDirectRuleAction Action
        {
            // The same args type serves both execution and withdrawal.
            get { return action; }
        }

        /// <summary>
        /// Initializes a new instance of 
        /// DirectRuleActionEventArgs.
        /// </summary>
        /// <param name="action">Action executed or withdrawn.</param>
        /// <param name="m">Match which matched the rule.</param>
        public DirectRuleActionEventArgs(IDirectRuleAction action, encoway.pmcaf.PatternMatcher.Match m) :
            base(m)
        {
            this.action = action;
        }
    }
}
