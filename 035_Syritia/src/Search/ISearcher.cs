using Syritia.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Search
{
    /// <summary>
    /// Hidden from IntelliSense. Each searcher works on the one document in Document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISearcher
    {
        /// <summary>
        /// Find all occurrence of the given search text.
        /// </summary>
        /// <param name="searchText">
        /// The text to find.
        /// </param>
        /// <param name="searchOptions">
        /// The search options.
        /// </param>
        /// <returns>Returns a list of all search results.</returns>
        IEnumerable<SearchResult> FindAll(string searchText, SearchOptions searchOptions);

        /// <summary>
        /// Find the next occurrence of the search text starting from the given
        /// current document position.
        /// </summary>
        /// <param name="documentPosition">
        /// The current position within the document, which represents the search start position.
        /// </param>
        /// <param name="searchText">
        /// The text to find.
        /// </param>
        /// <param name="searchOptions">
        /// The search options.
        /// </param>
        /// <returns>
        /// Returns the Uri of the position of the next search text occurrance.
        /// </returns>
        SearchResult FindNext(Uri documentPosition, string searchText, SearchOptions searchOptions);

        /// <summary>
        /// The single document this searcher works on.
        /// </summary>
        IDocument2 Document { get; }
    }
}
