using System;
using System.Globalization;
using System.IO;
using Syritia.ObjectStore.Properties;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Used to list all supported file types.
	/// </summary>
	public static class FileTypes
	{
		#region Project - property

		/// <summary>
		/// The default comes from resources. Values are compared with Path.GetExtension output,
		/// which includes the dot, so a value without a leading dot never matches.
		/// </summary>
		private static string projectExtension = Resources.FileTypeProject;
		/// <summary>
		/// Gets or sets the project file extension.
		/// </summary>
		public static string Project
		{
			get { return projectExtension; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// An empty value is rejected because Path.GetExtension returns an empty string for
				// names without an extension, and those would then match.
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}
				// Characters invalid in file names are rejected; the dot itself is allowed.
				if (ContainsInvalidFileNameChars(value))
				{
					throw new ArgumentException("Contains invalid chatacters.", "value");
				}

				projectExtension = value;
			}
		}

		#endregion

		#region Catalog - property

		/// <summary>
		/// Same rules as Project.
		/// </summary>
		private static string catalogExtension = Resources.FileTypeCatalog;
		/// <summary>
		/// Gets or sets the catalog file extension.
		/// </summary>
		public static string Catalog
		{
			get { return catalogExtension; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}
				if (ContainsInvalidFileNameChars(value))
				{
					throw new ArgumentException("Contains invalid chatacters.", "value");
				}

				catalogExtension = value;
			}
		}
		#endregion

		#region Lexicon - property

		/// <summary>
		/// Same rules as Project.
		/// </summary>
		private static string lexiconExtension = Resources.FileTypeLexicon;
		/// <summary>
		/// Gets or sets the lexicon file extension.
		/// </summary>
		public static string Lexicon
		{
			get { return lexiconExtension; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}
				if (ContainsInvalidFileNameChars(value))
				{
					throw new ArgumentException("Contains invalid chatacters.", "value");
				}

				lexiconExtension = value;
			}
		}
		#endregion

		#region DeployedProject - property

		/// <summary>
		/// Same rules as Project.
		/// </summary>
		private static string deployedProjectExtension = Resources.FileTypeDeployedProject;
		/// <summary>
		/// Gets or sets the deployed project file extension.
		/// </summary>
		public static string DeployedProject
		{
			get { return deployedProjectExtension; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}
				if (ContainsInvalidFileNameChars(value))
				{
					throw new ArgumentException("Contains invalid chatacters.", "value");
				}

				deployedProjectExtension = value;
			}
		}
		#endregion

		#region DeployedCatalog - property

		/// <summary>
		/// Same rules as Project.
		/// </summary>
		private static string deployedCatalogExtension = Resources.FileTypeDeployedCatalog;
		/// <summary>
		/// Gets or sets the deployed catalog file extension.
		/// </summary>
		public static string DeployedCatalog
		{
			get { return deployedCatalogExtension; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}
				if (ContainsInvalidFileNameChars(value))
				{
					throw new ArgumentException("Contains invalid chatacters.", "value");
				}

				deployedCatalogExtension = value;
			}
		}
		#endregion

		#region DeployedLexicon - property

		/// <summary>
		/// Same rules as Project.
		/// </summary>
		private static string deployedLexiconExtension = Resources.FileTypeDeployedLexicon;
		/// <summary>
		/// Gets or sets the deployed lexicon file extension.
		/// </summary>
		public static string DeployedLexicon
		{
			get { return deployedLexiconExtension; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}
				if (ContainsInvalidFileNameChars(value))
				{
					throw new ArgumentException("Contains invalid chatacters.", "value");
				}

				deployedLexiconExtension = value;
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// Returns whether the file has a valid extension.
		/// </summary>
		/// <param name="fileName">The file.</param>
		/// <returns><see langword="true"/> if the extension is valid, otherwise <see langword="false"/>.</returns>
		public static bool IsValidFile(string fileName)
		{
			// A null name is never valid.
			if (fileName == null)
			{
				return false;
			}

			// Path.GetExtension throws ArgumentException for invalid path characters, and the
			// catch turns that into false.
			try
			{
				string ext = Path.GetExtension(fileName);
				// Only the last extension counts, so "a.b.c" is tested as ".c". The comparison
				// ignores case.
				return String.Compare(ext, Project, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, Catalog, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, Lexicon, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, DeployedProject, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, DeployedCatalog, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, DeployedLexicon, StringComparison.OrdinalIgnoreCase) == 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns whether the file has a valid projects extension.
		/// </summary>
		/// <param name="fileName">The file.</param>
		/// <returns><see langword="true"/> if the extension is valid, otherwise <see langword="false"/>.</returns>
		public static bool IsValidProjectFile(string fileName)
		{
			if (fileName == null)
			{
				return false;
			}

			try
			{
				string ext = Path.GetExtension(fileName);
				// Both the plain and the deployed project extensions are accepted.
				return String.Compare(ext, Project, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, DeployedProject, StringComparison.OrdinalIgnoreCase) == 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns whether the file has a valid catalog extension.
		/// </summary>
		/// <param name="fileName">The file.</param>
		/// <returns><see langword="true"/> if the extension is valid, otherwise <see langword="false"/>.</returns>
		public static bool IsValidCatalogFile(string fileName)
		{
			if (fileName == null)
			{
				return false;
			}

			try
			{
				string ext = Path.GetExtension(fileName);
				// Both the plain and the deployed catalog extensions are accepted.
				return String.Compare(ext, Catalog, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, DeployedCatalog, StringComparison.OrdinalIgnoreCase) == 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns whether the file has a valid lexicon extension.
		/// </summary>
		/// <param name="fileName">The file.</param>
		/// <returns><see langword="true"/> if the extension is valid, otherwise <see langword="false"/>.</returns>
		public static bool IsValidLexiconFile(string fileName)
		{
			if (fileName == null)
			{
				return false;
			}

			try
			{
				string ext = Path.GetExtension(fileName);
				// Both the plain and the deployed lexicon extensions are accepted.
				return String.Compare(ext, Lexicon, StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(ext, DeployedLexicon, StringComparison.OrdinalIgnoreCase) == 0;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region FilterAllTypes - property

		/// <summary>
		/// Gets the filter string for all project and catalog file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterAllTypes
		{
			get
			{
				// The argument order must match the placeholders {0} to {5} in the resource
				// string. Reordering it here changes which extension fills which slot.
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterAllTypes, Project, DeployedProject, Catalog, DeployedCatalog, Lexicon,
					DeployedLexicon);
			}
		}
		#endregion

		#region FilterAllTypesCatalog - property

		/// <summary>
		/// Gets the filter string for all catalog file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterAllTypesCatalog
		{
			get
			{
				// Placeholder {0} takes the catalog extension and {1} the deployed one.
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterAllTypesCatalog, Catalog, DeployedCatalog);
			}
		}

		#endregion

		#region FilterAllTypesLexicon - property

		/// <summary>
		/// Gets the filter string for lexicon file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterAllTypesLexicon
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterAllTypesLexicon, Lexicon, DeployedLexicon);
			}
		}
		#endregion

		#region FilterAllTypesCatalogLexicon

		/// <summary>
		/// Gets the filter string for catalog and lexicon file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterAllTypesCatalogLexicon
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterAllTypesCatalogLexicon, Catalog, DeployedCatalog, Lexicon, DeployedLexicon);
			}
		}
		#endregion

		#region FilterAllTypesProject - property

		/// <summary>
		/// Gets the filter string for all project file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterAllTypesProject
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterAllTypesProject, Project, DeployedProject);
			}
		}
		#endregion

		#region Filter - property

		/// <summary>
		/// Gets the filter string for all project and catalog file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string Filter
		{
			get
			{
				// This filter uses only the non-deployed extensions, in the order project,
				// catalog, lexicon.
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.Filter, Project, Catalog, Lexicon);
			}
		}
		#endregion

		#region FilterCatalog - property

		/// <summary>
		/// Gets the filter string for all catalog file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterCatalog
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterCatalog, Catalog);
			}
		}
		#endregion

		#region FilterLexicon - property

		/// <summary>
		/// Gets the filter string for lexicon file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterLexicon
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterLexicon, Lexicon);
			}
		}
		#endregion

		#region FilterCatalogLexicon - property

		/// <summary>
		/// Gets the filter string for catalog and lexicon file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterCatalogLexicon
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterCatalogLexicon, Catalog, Lexicon);
			}
		}
		#endregion

		#region FilterProject - property

		/// <summary>
		/// Gets the filter string for all project file types.
		/// </summary>
		/// <value>A <see cref="String"/>.</value>
		public static string FilterProject
		{
			get
			{
				return String.Format(CultureInfo.CurrentUICulture,
					Resources.FilterProject, Project);
			}
		}
		#endregion

		/// <summary>
		/// One check shared by all six setters.
		/// </summary>
		private static bool ContainsInvalidFileNameChars(string value)
		{
			return value.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;
		}
	}
}
