/*
 * Editor-hidden factory contract that creates an ISearcher for a given document.
 */
using Syritia.Documents;
using System.ComponentModel;

namespace Syritia.Search
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISearcherFactory
    {
        ISearcher CreateSearcher(IDocument2 document);
    }
}
