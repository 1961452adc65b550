/*
 * Takes a composite format string and its arguments, for an information entry or an error entry.
 */
namespace BootstrapperApplication.Core
{
    public interface IBootstrapperLogger
    {
        void LogInformation(string format, params object[] parameters);

        void LogError(string format, params object[] parameters);
    }
}
