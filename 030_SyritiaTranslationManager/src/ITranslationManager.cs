/*
 * Declares the contract for a project's languages and its named translation pools, plus saving,
 * export and import of the project's translations; the using directive serves the StringCollection
 * of selected columns that an import takes.
 */
using System.Collections.Specialized;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// Manages the languages of a project and its translation pools.
    /// </summary>
    public interface ITranslationManager
    {
        string CurrentLanguage { get; }

        string CurrentLanguageDisplayName { get; }

        int LanguageCount { get; }

        void Initialize(string projectPath, string fileNameSuffix);

        bool GetTranslationPool(string poolName, out ITranslationPool translationPool);

        bool CloseTranslationPool(string poolName);

        int GetLanguageAt(ushort index);

        void Save();

        bool ExportProjectTranslation(string fileName);

        /// <summary>
        /// The rows come from csvFile, whose ReadRow takes a StringCollection of column names as
        /// selectedColumns is; progress takes a percentage from 0 to 100.
        /// </summary>
        bool ImportProjectTranslation(ICsvFile csvFile, StringCollection selectedColumns, IProgress progress);

        bool SetProjectLanguage(string languageId);

        bool SetInitialProjectLanguage(string languageId);

        bool RemoveProjectLanguage(string languageId);

        bool AddProjectLanguage(string languageId, string baseLanguageId);
    }
}
