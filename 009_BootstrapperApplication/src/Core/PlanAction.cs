namespace BootstrapperApplication.Core
{
    /// <summary>
    /// What the setup asks the engine to plan; BootstrapperEngine maps it onto the engine's launch action.
    /// </summary>
    public enum PlanAction
    {
        Unknown,
        Install,
        Uninstall,
        Modify,
        Repair
    }
}
