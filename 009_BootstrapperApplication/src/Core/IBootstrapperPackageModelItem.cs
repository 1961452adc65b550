/*
 * One package: its id, the display name that the progress page shows, and its top-level features.
 */
using System.Collections.Generic;

namespace BootstrapperApplication.Core
{
    public interface IBootstrapperPackageModelItem
    {
        string Id { get; }

        string DisplayName { get; }

        IReadOnlyCollection<IBootstrapperFeatureModelItem> Features { get; }
    }
}
