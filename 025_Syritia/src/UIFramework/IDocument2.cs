/*
 * Newer document contract with reference counting, stream access, write-access requests and an
 * event that carries data.
 */
using System;
using System.IO;

namespace Syritia.UIFramework
{
	public class DocumentDataEventArgs : EventArgs
	{
		private object data;
		public DocumentDataEventArgs(object data)
		{
			this.data = data;
		}

		/// <summary>
		/// Settable, so a handler can replace the data it receives.
		/// </summary>
		public object Data
		{
			get { return data; }
			set { data = value; }
		}
	}


	public interface IDocument2
	{
		Uri Uri { get; }
		string DocumentType { get; }
		IDocumentProvider2 Provider { get; }
		object Data { get; }
		event EventHandler<DocumentDataEventArgs> UpdateData;

		Stream GetStream();
		void Save();
		void AddReference();
		void Release();

		bool ReadOnly { get; }
		bool RequestWriteAccess();

	}
}
