/*
 * Describes a solution. It keeps its catalogs, lexicons and projects in dictionaries keyed by
 * string and names one of each as the working root. It is started with one of the New methods or
 * with Open, and then Save, SaveAs and Close are called. State and IsDirty report where it stands.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The solution of an object store: its working project, catalog or lexicon, the other roots it
	/// loads, its languages and its file.
	/// </summary>
	public interface ISolution
	{
		IDictionary<string, ICatalog> Catalogs { get; }

		IDictionary<string, ILexicon> Lexicons { get; }

		IDictionary<string, IProject> Projects { get; }

		ICatalog WorkingCatalog { get; }

		ILexicon WorkingLexicon { get; }

		IProject WorkingProject { get; }

		SolutionStates State { get; }

		SolutionType SolutionType { get; }

		bool IsOpen { get; }

		bool IsDirty { get; }

		string Name { get; }

		string DisplayName { get; set; }

		string ConnectionString { get; }

		IList<CultureInfo> Languages { get; }

		/// <summary>
		/// AddCatalog and AddLexicon take a file name, while CreateCatalog and CreateProject take a
		/// name; CreateCatalog also takes a CatalogMode for the kind of catalog.
		/// </summary>
		ICatalog AddCatalog(string filename);

		ICatalog CreateCatalog(string name, CatalogMode mode);

		void RemoveCatalog(ICatalog catalog);

		ILexicon AddLexicon(string filename);

		IProject CreateProject(string name);

		void RemoveProject(IProject project);

		void New(string connectionString);

		void NewCatalog(string connectionString);

		void NewClipboard(string connectionString);

		void NewLexicon(string connectionString);

		void Open(string connectionString);

		void Save();

		void SaveAs(string connectionString);

		void Close();

		/// <summary>
		/// Contains and AddLanguage work with cultures, which Languages lists.
		/// </summary>
		bool Contains(CultureInfo culture);

		void AddLanguage(CultureInfo culture);
	}
}
