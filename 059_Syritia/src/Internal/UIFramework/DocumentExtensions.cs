namespace Syritia.Internal.UIFramework
{
	using Syritia.Documents;

	/// <summary>
	/// The request of the later document contract that this version's documents answer another way.
	/// </summary>
	internal static class DocumentExtensions
	{
		/// <summary>
		/// Makes the document fetch the current data of its editors: a document of this version raises its
		/// UpdateData event, which the editors answer, whenever its Data is read.
		/// </summary>
		internal static void RequestDataUpdate(this IDocument2 document)
		{
			object data = document.Data;
		}
	}
}
