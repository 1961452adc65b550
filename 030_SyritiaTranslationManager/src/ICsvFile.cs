using System.Collections.Specialized;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// A CSV file opened for reading, as <see cref="ITranslationManager.ImportProjectTranslation"/> reads it.
    /// </summary>
    public interface ICsvFile
    {
        /// <summary>
        /// Reads the next row with the named columns; <b>null</b> at the end of the file.
        /// </summary>
        StringDictionary ReadRow(StringCollection columns);
    }
}
