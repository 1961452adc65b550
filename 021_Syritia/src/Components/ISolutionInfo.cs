/*
 * Declares a solution's metadata terms. Terms that hold one value are read-write strings. Terms
 * that may repeat are get-only string lists, so they change through the returned list rather than
 * by assignment.
 */
namespace Syritia.Components {
	using System.Collections.Generic;
	using System.Collections.Specialized;

	/// <summary>
	/// The metadata of a solution, after the Dublin Core terms.
	/// </summary>
	public interface ISolutionInfo {
		string Title { get; set; }

		string Description { get; set; }

		string Identifier { get; set; }

		string Coverage { get; set; }

		/// <summary>
		/// Date and the other date terms below are strings, not DateTime, so no date format is
		/// imposed by the type.
		/// </summary>
		string Date { get; set; }

		string Type { get; set; }

		string Format { get; set; }

		string Language { get; set; }

		string Rights { get; set; }

		/// <summary>
		/// No setter, so a caller adds or removes contributors by editing the returned list.
		/// </summary>
		IList<string> Contributors { get; }

		IList<string> Creators { get; }

		IList<string> Subjects { get; }

		IList<string> Publishers { get; }

		IList<string> Resources { get; }

		IList<string> Relations { get; }

		IList<string> Modifies { get; }

		IList<string> TableOfContents { get; }

		IList<string> Alternatives { get; }

		IList<string> Licenses { get; }

		IList<string> BibliographicCitations { get; }

		string Abstract { get; set; }

		string Audience { get; set; }

		string Available { get; set; }

		string Created { get; set; }

		string DateAccepted { get; set; }

		string DateCopyrighted { get; set; }

		string DateSubmitted { get; set; }

		string EducationLevel { get; set; }

		string Extent { get; set; }

		string Issued { get; set; }

		string Mediator { get; set; }

		string Valid { get; set; }

		/// <summary>Writes the metadata to the solution it belongs to.</summary>
		void Save();

		/// <summary>
		/// Name-value pairs for data that does not fit any of the terms above, read and written as
		/// a NameValueCollection.
		/// </summary>
		NameValueCollection GetExtendedInfo();

		void SetExtendedInfo(NameValueCollection userData);
	}
}
