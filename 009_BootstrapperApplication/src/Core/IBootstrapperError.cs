/*
 * Notified when the engine reports an error; the call itself carries no details.
 */
namespace BootstrapperApplication.Core
{
    public interface IBootstrapperError
    {
        void Error();
    }
}
