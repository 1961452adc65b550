/*
 * Told when the engine's planning starts and ends; ApplyPageViewModel uses these calls to switch
 * its texts and its Apply button.
 */
namespace BootstrapperApplication.Core
{
    public interface IBootstrapperPlan
    {
        void PlanStarting();

        void PlanFinished();
    }
}
