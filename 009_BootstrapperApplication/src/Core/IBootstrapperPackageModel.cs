/*
 * A read-only collection of the bundle's packages, each of which carries its own features.
 */
using System.Collections.Generic;

namespace BootstrapperApplication.Core
{
    public interface IBootstrapperPackageModel
    {
        IReadOnlyCollection<IBootstrapperPackageModelItem> Packages { get; }
    }
}
