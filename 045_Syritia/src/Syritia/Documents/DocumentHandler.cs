/*
 * Keeps the list of open documents and maps document types to the provider components that load
 * and save them. Opening by Uri derives an upper-cased type from the given type or the file
 * extension. It then either returns an already open matching document with one more reference, or
 * asks the provider for the data and registers a new document. In-memory documents are registered
 * without a provider or Uri. Each open adds one reference, and a Document removes itself from the
 * list through Remove when its count drops to zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Syritia.Components;

namespace Syritia.Documents
{
	/// <summary>
	/// Manages opening, saving and closing of different types of documents
	/// </summary>
	public class DocumentHandler : SyritiaComponent, IDocumentHandler
	{
		private Dictionary<string, IDocumentProvider2> documentProviderTable;
		/// <summary>
		/// Built on first access from the configuration section and keyed by upper-cased document
		/// type; a type listed twice is traced as an error and the first entry is kept.
		/// </summary>
		private Dictionary<string, IDocumentProvider2> DocumentProviderTable
		{
			get
			{
				if (documentProviderTable == null)
				{
					documentProviderTable = new Dictionary<string, IDocumentProvider2>(10);
					DocumentProviderConfiguration[] factoryConfiguration = (DocumentProviderConfiguration[])ConfigurationService.ReadConfiguration("Syritia.Documents.DocumentProviders");
					if (factoryConfiguration != null)
					{
						foreach (DocumentProviderConfiguration config in factoryConfiguration)
						{
							foreach (var typeString in config.GetDocumentTypeArray())
							{
								string upperDocType = typeString.ToUpperInvariant();
								if (documentProviderTable.ContainsKey(upperDocType))
                                    Trace.TraceError("XML Configuration error: Two entries with the same document type exist in the Syritia.Documents.DocumentProviders section.");
								else
								{
									IComponent component = ComponentFramework.GetComponent(config.ComponentName);
									IDocumentProvider2 documentProvider = GetProviderFromComponent(component, config.ComponentName);
									documentProviderTable.Add(upperDocType, documentProvider);
								}
							}
						}
					}
				}
				return documentProviderTable;
			}
		}

		/// <summary>
		/// A component serves as a provider either by implementing IDocumentProvider2 itself or by
		/// returning one from GetService; a missing component, or one offering neither, throws.
		/// </summary>
		private IDocumentProvider2 GetProviderFromComponent(IComponent component, string componentName)
		{
			if (component == null)
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The document provider component {0} could not be found.", componentName));

			var docProv = component as IDocumentProvider2;
			if (docProv != null)
				return docProv;

			var service = component as IServiceProvider;
			if (service != null)
				docProv = (IDocumentProvider2)service.GetService(typeof(IDocumentProvider2));

			if (docProv != null)
				return docProv;

			throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, 
				"The component {0} does not implement or provide the interface {1}.", 
				component.ToString(), 
				typeof(IDocumentProvider2).Name)
			);
		}

		/// <summary>
		/// Tries the exact type first, then the part before the first slash, so "TEXT/PLAIN" falls
		/// back to "TEXT" when only that is registered; a type without a slash gets no fallback and
		/// the lookup throws.
		/// </summary>
		private IDocumentProvider2 GetProvider(string doctype)
		{
			IDocumentProvider2 provider;
			if (!DocumentProviderTable.TryGetValue(doctype, out provider))
			{
				string[] types = doctype.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
				if (types.Length > 1)
					documentProviderTable.TryGetValue(types[0], out provider);
			}
			if (provider == null)
            {

				throw new SyritiaDocumentProviderNotFoundException(string.Format(CultureInfo.InvariantCulture, 
					"There is no registered document provider to open '{0}' files.", 
					doctype));
            }
			return provider;
		}

		private readonly List<Document> documentList = new List<Document>();

		/// <summary>
		/// Open a new document from memory and make it available as open document
		/// </summary>
		/// <returns>Reference to new document</returns>
        public IDocument2 OpenDocument(string documentType, object data, bool writeAccess)
        {
            // Such a document has no Uri or provider, so Save on it throws and GetStream returns
            // null.
            var newDocument = new Document(null, documentType, null, this);
            newDocument.SetData(data, writeAccess);
            newDocument.AddReference();
            documentList.Add(newDocument);
            return newDocument;
        }

		/// <summary>
		/// Gets a list of all open <see cref="IDocument2"/> documents in the <see cref="IDocumentHandler"/>.
		/// </summary>
		public IEnumerable<IDocument2> OpenDocuments => documentList.Cast<IDocument2>();

        IDocument2 IDocumentHandler.OpenDocument(string documentType, Uri uri, bool writeAccess)
		{
			if (uri == null)
				return null;

			// The extension keeps its dot, so "notes.txt" gives ".TXT" after upper-casing, which
			// must match a configured key.
			var doctype = documentType ?? Path.GetExtension(uri.LocalPath);
			doctype = doctype.ToUpperInvariant();

			// check whether a document of the demanded type and with the same uri is open yet
			foreach (Document doc in documentList)
			{
				if (doc.Uri == uri && doc.DocumentType == documentType)
				{
					doc.AddReference();
					return doc;
				}
			}

			var provider = GetProvider(doctype);

			var newDocument = new Document(uri, documentType, provider, this);

			object data = provider.OpenDocument(newDocument.Uri, newDocument.DocumentType, writeAccess, out bool allowWriteAccess);
			newDocument.SetData(data, allowWriteAccess);

            // When the provider yields null, the method returns null without adding a reference or
            // listing the document.
            if (newDocument.Data == null)
                return null;

			newDocument.AddReference();
			documentList.Add(newDocument);

			return newDocument;
		}

		/// <summary>
		/// Called by Document.Release when the reference count reaches zero.
		/// </summary>
		internal void Remove(Document document)
		{
			documentList.Remove(document);
		}
	}
}
