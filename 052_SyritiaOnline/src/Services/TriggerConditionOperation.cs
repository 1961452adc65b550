/*
 * Trigger condition operators, numbered implicitly from zero: comparisons, change and edge tests,
 * and And/Or.
 */
namespace Syritia.Online.Services
{
    public enum TriggerConditionOperation
    {
        None,
        Equals,
        NotEqual,
        GreaterThan,
        GreaterEqual,
        LessThan,
        LessEqual,
        Modified,
        RisingEdge,
        FallingEdge,
        And,
        Or,
    }
}
