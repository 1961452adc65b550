/*
 * Delegate type for context value change handlers, used by IContext.ValueChanged.
 */
namespace Syritia.UIFramework
{
    public delegate void ContextValueChangedEventHandler(object sender, ContextValueChangedEventArgs e);
}
