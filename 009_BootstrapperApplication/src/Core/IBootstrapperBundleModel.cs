/*
 * Exposes the bundle's name, which the pages format into their header and info texts as argument
 * {0}.
 */
namespace BootstrapperApplication.Core
{
    public interface IBootstrapperBundleModel
    {
        string BundleName { get; }
    }
}
