using encoway.pmcaf.RuleEngine;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// This action type can directly update object stores.
    /// </summary>
    public interface IDirectRuleAction : encoway.pmcaf.RuleEngine.IDirectRuleAction, IRuleAction
    {
        /// <summary>
        /// Occurs when the rule is executed.
        /// </summary>
        event DirectRuleActionEventHandler OnExecution;

        /// <summary>
        /// Occurs when the rule is withdrawn.
        /// </summary>
        event DirectRuleActionEventHandler OnWithdraw;
    }
}
