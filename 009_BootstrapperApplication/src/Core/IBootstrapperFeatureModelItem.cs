/*
 * One feature of a package, with its id and title; its Features nest further items of the same
 * type, so features form a tree.
 */
using System.Collections.Generic;

namespace BootstrapperApplication.Core
{
    public interface IBootstrapperFeatureModelItem
    {
        string Id { get; }

        string Title { get; }

        IReadOnlyCollection<IBootstrapperFeatureModelItem> Features { get; }
    }
}
