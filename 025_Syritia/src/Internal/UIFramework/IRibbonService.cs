/*
 * Declares a service that activates a ribbon given its name.
 */
namespace Syritia.Internal.UIFramework
{
    public interface IRibbonService
    {
        void ActivateRibbon(string name);
    }
}
