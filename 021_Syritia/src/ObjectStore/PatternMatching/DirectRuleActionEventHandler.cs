namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// Event handler for DirectRuleAction events.
    /// </summary>
    public delegate void DirectRuleActionEventHandler(object sender, DirectRuleActionEventArgs e);
}
