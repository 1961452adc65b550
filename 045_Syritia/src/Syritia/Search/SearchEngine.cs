/*
 * Searches the documents in Documents by building one searcher per document from factories
 * configured by document type. FindNext walks the documents starting at the one containing the
 * given position, wraps around, and ends by searching that document again from its start,
 * returning the first hit. FindAll gathers every result from every document that has a searcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Components;
using Syritia.Documents;

namespace Syritia.Search
{
	public class SearchEngine : SyritiaComponent, ISearchEngine
	{
		private Dictionary<string, ISearcherFactory> searchFactories;

		public IEnumerable<IDocument2> Documents { get; set; }

		public SearchResult FindNext(Uri currentDocumentPosition, string searchText, SearchOptions searchOptions)
		{
			// The current document is matched by path only, so the fragment that marks the
			// position is ignored.
			var currentDocument = currentDocumentPosition == null
				? null
				: Documents.Where(doc => doc.Uri.AbsolutePath == currentDocumentPosition.AbsolutePath).FirstOrDefault();

			IEnumerable<ISearcher> searchers;
			if (currentDocument != null)
			{
				var documentSearchers = new List<ISearcher>(GetDocumentSearchers());
				// For documents A, B and C with B current, the order is B, C, A, then B again.
				searchers = documentSearchers.SkipWhile(srch => srch.Document.Uri != currentDocument.Uri)
					.Concat(documentSearchers.TakeWhile(srch => srch.Document.Uri != currentDocument.Uri))
					.Concat(documentSearchers.Where(srch => srch.Document.Uri == currentDocument.Uri));
			}
			else
			{
				searchers = GetDocumentSearchers();
			}

			foreach (var searcher in searchers)
			{
				// for all other documents, we are no longer in the current document
				// after we started there
				if (currentDocument == null || searcher.Document.Uri != currentDocument.Uri)
					currentDocumentPosition = null;

				var result = searcher.FindNext(currentDocumentPosition, searchText, searchOptions);
				if (result.Found)
					return result;

				// Only the first searcher gets the position, so the final pass over the current
				// document starts at its beginning.
				currentDocumentPosition = null;
			}

			return SearchResult.Empty;
		}

		private IEnumerable<ISearcher> GetDocumentSearchers()
		{
			return Documents.Select(doc => GetSearcher(doc)).Where(srch => srch != null);
		}

		public IEnumerable<SearchResult> FindAll(string searchText, SearchOptions searchOptions)
		{
			return GetDocumentSearchers().SelectMany(srch => srch.FindAll(searchText, searchOptions));
		}

		public ISearcher GetSearcher(IDocument2 document)
		{
			if (document == null)
				return null;

			ISearcher searcher = null;
			// Documents whose type has no factory, or whose factory returns null, get no searcher
			// and are skipped by GetDocumentSearchers.
			if (SearchFactories.TryGetValue(document.DocumentType.ToLower(), out ISearcherFactory factory))
				searcher = factory.CreateSearcher(document);

			return searcher;
		}

		private Dictionary<string, ISearcherFactory> SearchFactories
		{
			get
			{
				if (searchFactories == null)
				{
					searchFactories = new Dictionary<string, ISearcherFactory>(10);

					var searchFactoryConfiguration = (SearchFactoryConfiguration[])ConfigurationService.ReadConfiguration("Syritia.Search.SearcherFactories");
					if (searchFactoryConfiguration != null)
					{
						foreach (var config in searchFactoryConfiguration)
						{
							foreach (var doctype in config.GetDocumentTypeArray())
							{
								// Add throws ArgumentException for a type already present;
								// catching it keeps the first factory registered for that type.
								try
								{
									var factory = ComponentFramework.GetComponent(config.ComponentName) as ISearcherFactory;
									if (factory != null)
										searchFactories.Add(doctype, factory);
								}
								catch (ArgumentException)
								{
									// at this point we catch targets that appear in several search factories
									// we'll take the first one we can get
								}
							}
						}
					}
				}

				return searchFactories;
			}
		}

	}
}
