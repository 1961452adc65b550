namespace BootstrapperApplication.Core
{
    /// <summary>
    /// One bundle condition: the engine evaluates ConditionValue, and ConditionMessage is shown when it fails.
    /// </summary>
    public interface IBootstrapperConditionModel
    {
        string ConditionValue { get; }

        string ConditionMessage { get; }
    }
}
