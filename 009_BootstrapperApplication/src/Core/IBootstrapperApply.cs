/*
 * Two notifications, one as an apply starts and one as it finishes with the restart state.
 */
namespace BootstrapperApplication.Core
{
    public interface IBootstrapperApply
    {
        void ApplyStarting();

        void ApplyFinished(ApplyRestart applyRestart);
    }
}
