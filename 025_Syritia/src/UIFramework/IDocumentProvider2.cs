/*
 * Newer provider contract in which each open, save and update comes in a Uri form and a Stream
 * form, along with write-access requests.
 */
using System;
using System.IO;

namespace Syritia.UIFramework
{
	public interface IDocumentProvider2
	{
		/// <summary>
		/// The out flag reports whether the requested write access is allowed.
		/// </summary>
		object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed);
		object OpenDocument(Stream stream, string documentType);

		void SaveDocument(Uri uri, string documentType, object data);
		void SaveDocument(Stream stream, string documentType, object data);

		void UpdateDocument(Uri uri, string documentType, object data);
		void UpdateDocument(Stream stream, string documentType, object data);

		bool RequestWriteAccess(IDocument2 document);
	}
}
