/*
 * Adds no members to InitializeArgs; it only declares an explicit public parameterless
 * constructor.
 */
namespace Syritia.Internal.ObjectStore.Model
{
    public class AutomationObjectArgs : InitializeArgs
    {
        public AutomationObjectArgs()
        { }
    }
}
