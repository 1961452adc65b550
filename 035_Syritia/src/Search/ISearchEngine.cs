using Syritia.Documents;
using System;
using System.Collections.Generic;

namespace Syritia.Search
{
    public interface ISearchEngine
    {
        /// <summary>
        /// The set of documents that FindAll and FindNext search across.
        /// </summary>
        IEnumerable<IDocument2> Documents { get; set; }

        /// <summary>
        /// Find the next occurrence of the search text starting from the given
        /// current document position.
        /// </summary>
        /// <param name="currentDocumentPosition">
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
        SearchResult FindNext(Uri currentDocumentPosition, string searchText, SearchOptions searchOptions);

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
        /// Returns the per-document searcher that the engine uses for this document.
        /// </summary>
        ISearcher GetSearcher(IDocument2 document);
    }
}
