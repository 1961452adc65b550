using System;
using Syritia.Documents;

namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// Offers the document handler through the older <see cref="IDocumentCollection"/>; documents
	/// opened this way are writable.
	/// </summary>
#pragma warning disable 618
	internal sealed class DocumentCollectionAdapter : IDocumentCollection
	{
		private readonly IDocumentHandler documentHandler;

		internal DocumentCollectionAdapter(IDocumentHandler documentHandler)
		{
			this.documentHandler = documentHandler;
		}

		public IDocument OpenDocument(string documentType, object data)
		{
			return (IDocument)this.documentHandler.OpenDocument(documentType, data, true);
		}

		public IDocument OpenDocument(string documentType, Uri uri)
		{
			return (IDocument)this.documentHandler.OpenDocument(documentType, uri, true);
		}
	}
#pragma warning restore 618
}
