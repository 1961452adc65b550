/*
 * Receives the start and end of the engine's detection and the operation of each related bundle it
 * reports.
 */
namespace BootstrapperApplication.Core
{
    public interface IBootstrapperDetect
    {
        void DetectStarting();

        void DetectRelatedBundle(RelatedOperation relatedOperation);

        void DetectFinished();
    }
}
