/*
 * Opens typed documents from in-memory data or from a Uri.
 */
using System;

namespace Syritia.UIFramework
{
	public interface IDocumentCollection
	{
		IDocument OpenDocument(string documentType, object data);
		IDocument OpenDocument(string documentType, Uri uri);
	}
}
