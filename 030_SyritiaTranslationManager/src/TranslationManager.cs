using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// The implementation of the <see cref="ITranslationManager"/> interface.
    /// </summary>
    /// <seealso cref="ITranslationManager.CreateManager"/>
    [SuppressMessage( "Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces" )]
    public class TranslationManager : Syritia.Components.SyritiaComponent, ITranslationManager
    {
        // Data variables
        private string xmlFileName;
        /// <summary>
        /// The base folder that pool names are relative to and that exports and language changes
        /// search recursively.
        /// </summary>
        private string projectPath;
        private string translationFileName;
        /// <summary>
        /// Set whenever the language document changes in memory; Save only writes while this is
        /// true.
        /// </summary>
        private bool isDirty;

        // The language document that is active
        private LanguageDocument doc;

        // Management of translation pools
        private Dictionary<string, ITranslationPool> translationPools;
        /// <summary>
        /// Has the same keys as translationPools; a pool is removed only when its count drops from
        /// 1.
        /// </summary>
        private Dictionary<string, int> translationPoolReferenceCount;

        // Properties
        // ----------

        /// <summary>
        /// Read only access to the current language of the project
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                // Empty string before Initialize, or after a failed load has cleared the document.
                String language = "";

                if (doc != null)
                {
                    language = doc.CurrentLanguage;
                }

                return language;
            }
        }

        /// <summary>
        /// Read only access to the current display name of the current language of the project
        /// </summary>
        public string CurrentLanguageDisplayName
        {
            get
            {
                String displayName = "";

                // And the current
                if (doc != null && doc.CurrentLanguage != Constants.UndefinedLanguage)
                {
                    try
                    {
                        // Ids that .NET does not know as a culture name throw ArgumentException
                        // and fall back to the stored language name.
                        CultureInfo ci = CultureInfo.GetCultureInfo(doc.CurrentLanguage);
                        displayName = ci.DisplayName;
                    }
                    catch (ArgumentException)
                    {
                        // Iterate through languages
                        foreach (Language l in doc.Languages)
                        {
                            if (l.Id == doc.CurrentLanguage)
                            {
                                displayName = l.Name;
                                break;
                            }
                        }
                    }
                }

                return displayName;
            }
        }

        /// <summary>
        /// Read only access to the amount of languages in the project
        /// </summary>
        public int LanguageCount
        {
            get
            {
                int count = 0;

                if (doc != null)
                {
                    // Includes the "undefined" entry while no initial language has been set.
                    count = doc.Languages.Count;
                }

                return count;
            }
        }

        // Constructor and destructor
        // --------------------------
        /// <summary>
        /// Constructor of <see cref="TranslationManager"/> implementation.
        /// </summary>
        /// <seealso cref="ITranslationManager.CreateManager"/>
        public TranslationManager()
        {
            projectPath = "";
            translationPools = new Dictionary<string, ITranslationPool>();
            translationPoolReferenceCount = new Dictionary<string, int>();
            xmlFileName = "";
        }

        /// <summary>
        /// Throws XmlException when an existing TranslationLanguages.xml cannot be loaded; the
        /// manager then has no document and most calls return false or empty values.
        /// </summary>
        public void Initialize(string projectPath, string fileNameSuffix)
        {
            // Remember project path
            if (String.IsNullOrEmpty(projectPath))
            {
                // Both null and empty are rejected with ArgumentNullException.
                throw new ArgumentNullException("projectPath");
            }
            this.projectPath = projectPath;

            // Create file names
            this.xmlFileName = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", projectPath, "TranslationLanguages.xml");

            // Load XML document (if it exists, otherwise defaults are generated)
            this.doc = new LanguageDocument(this.xmlFileName);

            // A missing file is flagged dirty so that the first Save creates it with the default
            // "undefined" language.
            if (File.Exists(xmlFileName))
            {
                // Document is not dirty
                // This is to remember that we need to save the data once we close.
                isDirty = false;

                // Load document file
                if (doc.Load() == false)
                {
                    // Cleared so the manager does not work on a partly loaded document.
                    doc = null;
                    throw new XmlException("Loading failed");
                }
            }
            else
            {
                // Document is dirty
                // This is to remember that we need to save the data once we close.
                isDirty = true;
            }

            // Create translation file name
            this.translationFileName = "Translation" + fileNameSuffix + ".xml";
        }

        /// <summary>
        /// The same pool can be asked for many times; every successful call must be matched by one
        /// CloseTranslationPool with an equivalent name.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public bool GetTranslationPool(string poolName, out ITranslationPool translationPool)
        {
            bool rc = false;
            // Null is returned for an empty name, a failed load, or any exception.
            translationPool = null;

            // Check name
            if (String.IsNullOrEmpty(poolName) == false)
            {
                try
                {
                    // The "pool name" is the path to the translation pool file relative to
                    // the path of the translations.xml which is our repository.
                    String msgFileName = ExtractPoolName( poolName );

                    // Check if pool is already in our list
                    if (translationPools.ContainsKey(msgFileName))
                    {
                        // Already known pool
                        // Get it ...
                        translationPool = translationPools[msgFileName];

                        // ... and increment the reference count
                        translationPoolReferenceCount[msgFileName]++;

                        // Done! Ok!
                        rc = true;
                    }
                    else
                    {
                        // We need to create a new pool

                        // Create a pool as requested with file name relative to projectPath
                        translationPool = new TranslationPool(msgFileName, projectPath, doc, translationFileName);

                        // Load it and register it on success
                        if (((TranslationPool)translationPool).Load())
                        {
                            // Registered only after a successful load, so a failed load leaves no
                            // entry to close.
                            translationPools.Add(msgFileName, translationPool);
                            translationPoolReferenceCount.Add(msgFileName, 1);
                            rc = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Error, something fell apart unexpectedly
                    translationPool = null;
                }
            }

            // Done
            return rc;
        }

        /// <summary>
        /// Returns false for names never opened. It only drops the manager's reference and does not
        /// save the pool.
        /// </summary>
        public bool CloseTranslationPool(string poolName)
        {
            bool rc = false;

            // Check name
            if (String.IsNullOrEmpty(poolName) == false)
            {
                // The "pool name" is the path to the translation pool file relative to
                // the path of the translations.xml which is our repository.
                String msgFileName = ExtractPoolName( poolName );

                // Check if pool is really in our list
                if (translationPools.ContainsKey(msgFileName))
                {
                    // Check if we should really free it or not
                    if (translationPoolReferenceCount[msgFileName] == 1)
                    {
                        // Close translation pool
                        translationPools.Remove(msgFileName);
                        // Both dictionaries lose the key together, keeping them in step.
                        translationPoolReferenceCount.Remove(msgFileName);
                    }
                    else
                    {
                        translationPoolReferenceCount[msgFileName]--;
                    }

                    // Done! Ok!
                    rc = true;
                }
            }

            // Done
            return rc;
        }

        /// <summary>
        /// Returns the Windows LCID of the language at index, or 0 when the index is out of range,
        /// the id is empty, or the culture is unknown (such as "undefined").
        /// </summary>
        public int GetLanguageAt(ushort index)
        {
            int etrId = 0 /*default 'unknown'*/;

            // Check if current language is undefined
            if (this.doc != null && 
                index >= 0 && 
                index < doc.Languages.Count && 
                String.IsNullOrEmpty(doc.Languages[index].Id) == false)
            {
                try
                {
                    // Get culture information
                    CultureInfo culture = new CultureInfo(doc.Languages[index].Id);

                    // Now we get the LCID (locale ID)
                    etrId = culture.LCID;
                }
                catch (ArgumentException)
                {
                    // Not a known culture, 0 means "unknown"
                    etrId = 0 /*default 'unknown'*/;
                }
            }

            return etrId;
        }

        public void Save()
        {
            // This will only save the document if it is *dirty*
            if (this.doc != null && isDirty)
            {
                // The return value of doc.Save is ignored; the dirty flag is cleared even when
                // writing failed.
                doc.Save();
                isDirty = false;
            }
        }

        /// <summary>
        /// Output layout: a header of "Source", "ID" and one column per project language, then one
        /// row per item from every translation file below the project path.
        /// </summary>
        public bool ExportProjectTranslation(string fileName)
        {
            bool rc = false;

            // We can only do that while "translated"
            if (doc != null)
            {
                CsvFile file = new CsvFile();

                if (file.Create(fileName))
                {
                    // Write header
                    StringCollection header = new StringCollection();
                    // The quotes are written literally, so these header cells read back as Source
                    // and ID after CsvFile strips them.
                    header.Add(@"""Source""");
                    header.Add(@"""ID""");

                    // Retrieve all languages the project knows of
                    foreach (Language language in doc.Languages)
                    {
                        header.Add( @"""" + language.Id + @"""" );
                    }

                    // Write header
                    if (file.WriteRow( header ))
                    {
                        // Recursively walk the project directory and locate all the
                        // translation files
                        DirectoryInfo di = new DirectoryInfo(projectPath);
                        // Matches every file whose name ends with the translation file name, for
                        // example DialogTranslation_x.xml.
                        FileInfo[] subFiles = di.GetFiles(@"*" + translationFileName, SearchOption.AllDirectories);

                        // Now walk all the found translation files and write them to CSV
                        Boolean error = false;
                        foreach (FileInfo subFile in subFiles)
                        {
                            // A file named exactly like the translation file has no pool prefix
                            // and is skipped.
                            if (subFile.Name != translationFileName)
                            {
                                // Create a translation document from file
                                TranslationDocument translationDocument = new TranslationDocument(subFile.FullName);

                                // Load XML document
                                if (translationDocument.Load())
                                {
                                    // Retrieve the source
                                    String source = ExtractPoolName( subFile.FullName );

                                    // Describe all found items
                                    foreach (Item item in translationDocument.Items.Values)
                                    {
                                        if (item.WriteCsv(file, source) == false)
                                        {
                                            error = true;
                                            // Stops only this file's items; the remaining files
                                            // are still written before the result is reported as
                                            // failed.
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Done, close the file
                        file.Close();

                        if (error == false)
                        {
                            rc = true;
                        }
                    }
                }
            }

            // Done
            return rc;
        }

        /// <summary>
        /// Reads the whole table into memory first, then adds missing languages, then imports row
        /// by row, so a malformed row stops the import before any file changes.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public bool ImportProjectTranslation(ICsvFile csvFile, StringCollection selectedColumns, IProgress progress)
        {
            bool rc = false;

            // We can only do that while "translated"
            if (doc != null && csvFile != null && selectedColumns != null)
            {
                bool error = false;

                // Detect new languages
                StringCollection newLanguages = new StringCollection();

                foreach (string c in selectedColumns)
                {
                    // "Source" and "ID" are compared case-sensitively, unlike the language match
                    // below.
                    if (c != "Source" && c != "ID")
                    {
                        bool found = false;

                        // Iterate through languages
                        foreach (Language l in doc.Languages)
                        {
                            // Language ids are matched ignoring case, so a column named EN-us
                            // counts as the existing en-US.
                            if (string.Compare(l.Id, c, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            newLanguages.Add(c);
                        }
                    }
                }

                // Translation pool list
                Dictionary<string, ITranslationPool> pools = new Dictionary<string, ITranslationPool>();

                // We need to store the translation pool
                ITranslationPool tp = null;

                // Now read all necessary lines
                List<StringDictionary> translations = new List<StringDictionary>();
                StringDictionary line;
                try
                {
                    // Try to read our first line
                    line = csvFile.ReadRow(selectedColumns);

                    // Iterate over them one by one
                    while (line != null)
                    {
                        // A row missing one of the selected columns ends reading and fails the
                        // import.
                        if (line.Count == selectedColumns.Count)
                        {
                            // Add current line
                            translations.Add(line);

                            // Read next line
                            line = csvFile.ReadRow(selectedColumns);
                        }
                        else
                        {
                            error = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    error = true;
                }

                // Create all languages
                if (false == error)
                {
                    // Add all the new languages, including the translation items
                    foreach (string newLanguage in newLanguages)
                    {
                        // The empty base language adds the column with no copied texts.
                        // AddProjectLanguage refuses while the project still only has "undefined",
                        // which then fails the whole import.
                        if (AddProjectLanguage(newLanguage, /*undefined*/"") == false)
                        {
                            error = true;
                            break;
                        }

                        // Languages added before a later failure stay in the project.
                        isDirty = true;
                    }

                    // Now import them
                    if (false == error)
                    {
                        // Calculate number of rows for progress dialog
                        int maxRows = translations.Count;
                        int currentRow = 0;

                        // For each line
                        foreach (StringDictionary trans in translations)
                        {
                            // Get hold of translation pool
                            string poolName = trans["Source"];

                            if (pools.ContainsKey(poolName))
                            {
                                tp = pools[poolName];
                            }
                            else
                            {
                                // Retrieve a translation pool
                                if (GetTranslationPool(poolName, out tp))
                                {
                                    pools.Add(poolName, tp);
                                }
                                else
                                {
                                    error = true;
                                    break;
                                }
                            }

                            // Import row
                            if (tp.ImportRow(trans) == false)
                            {
                                error = true;
                                break;
                            }

                            // Update progress dialog as needed
                            currentRow++;
                            if (progress != null)
                            {
                                // Percentage of rows done in integer arithmetic; row 3 of 8 gives
                                // 37. maxRows is never zero here because the loop has a row.
                                progress.Value = currentRow * 100 / maxRows;
                            }
                        }

                        if (false == error)
                        {
                            // Store all translation pools
                            foreach (KeyValuePair<string, ITranslationPool> pair in pools)
                            {
                                // A pool that fails to save is not closed, so its reference count
                                // stays raised.
                                if (pair.Value.Save())
                                {
                                    if (false == CloseTranslationPool(pair.Key))
                                    {
                                        error = true;
                                    }
                                }
                                else
                                {
                                    error = true;
                                }
                            }
                        }
                        else
                        {
                            // Still need to release them
                            foreach (string key in pools.Keys)
                            {
                                // Releases pools without saving, so rows already applied in memory
                                // are not written to their files.
                                CloseTranslationPool(key);
                            }
                        }
                    }
                }

                // As we added them, we can now store them, if we had no error so far
                if (false == error)
                {
                    // Saved even when no language was added, which also writes the current
                    // language.
                    rc = doc.Save();
                }
                else
                {
                    rc = false;
                }
            }

            // Done
            return rc;
        }

        /// <summary>
        /// This method sets the language of the current translation project that is managed by this translation manager instance.
        /// </summary>
        /// <returns><b>true</b>, if successful; <b>false</b> otherwise.</returns>
        /// <remarks>The current language of the project is initially set to undefined language, use SetInitialProjectLanguage first.</remarks>
        public bool SetProjectLanguage(string languageId)
        {
            // Only switches to a language already in the project; an unknown culture or one not
            // listed returns false.
            bool rc = false;

            if (doc != null && String.IsNullOrEmpty(languageId) == false)
            {
                // Search for the language we are searching for
                try
                {
                    CultureInfo ci;
                    int lcid;

                    // A numeric id is taken as an LCID; anything else as a culture name, which is
                    // normalized through ci.Name before comparison.
                    if (Int32.TryParse(languageId, out lcid))
                    {
                        ci = CultureInfo.GetCultureInfo(lcid);
                    }
                    else
                    {
                        ci = CultureInfo.GetCultureInfo(languageId);
                    }

                    foreach (Language l in doc.Languages)
                    {
                        // Ok, we found it
                        if (l.Id == ci.Name)
                        {
                            // Set this as the new current language of the project
                            doc.CurrentLanguage = ci.Name;

                            // Flag as dirty, so text is written to disk
                            isDirty = true;

                            // Try to save it
                            if (doc.Save() == false)
                            {
                                break;
                            }

                            // We were successfull
                            rc = true;
                            break;
                        }
                    }
                }
                catch (ArgumentException)
                {
                    rc = false;
                }
            }

            return rc;
        }

        /// <summary>
        /// Sets the first real language: resolves the id, hands it to every translation pool, then
        /// replaces the "undefined" entry with it.
        /// </summary>
        public bool SetInitialProjectLanguage(string languageId)
        {
            bool rc = false;

            // This will set the language identifier (e.g. en-US, de-DE returned by <see cref="CultureInfo.DisplayName"/>) of the current language
            if (doc != null && String.IsNullOrEmpty(languageId) == false)
            {
                bool error = false;
                
                // First set the current language
                try
                {
                    // Search for the language we are searching for
                    int lcid;
                    CultureInfo ci;

                    // Numeric input is an LCID. Unknown cultures throw ArgumentException and leave
                    // everything unchanged.
                    if (Int32.TryParse(languageId, out lcid))
                    {
                        ci = CultureInfo.GetCultureInfo(lcid);
                    }
                    else
                    {
                        ci = CultureInfo.GetCultureInfo(languageId);
                    }

                    // Set before the pools are visited because they are handed
                    // doc.CurrentLanguage.
                    doc.CurrentLanguage = ci.Name;
                }
                catch (ArgumentException)
                {
                    error = true;
                }

                if (false == error)
                {
                    // Recursively walk the project directory and locate all the
                    // translation files
                    DirectoryInfo di = new DirectoryInfo(projectPath);
                    // Finds translation files in all subfolders whose names end with the
                    // translation file name.
                    FileInfo[] subFiles = di.GetFiles("*" + translationFileName, SearchOption.AllDirectories);

                    // Now walk all the found translation files and set their initial language
                    foreach (FileInfo subFile in subFiles)
                    {
                        if (subFile.Name != translationFileName)
                        {
                            // Cuts the translation file name off the full path, so
                            // C:\Proj\Dlg\MainTranslation_x.xml becomes C:\Proj\Dlg\Main;
                            // ExtractPoolName then reduces it further.
                            string pool = subFile.FullName.Remove(subFile.FullName.Length - translationFileName.Length, translationFileName.Length);

                            // Determine pool ID
                            ITranslationPool tp;
                            if (GetTranslationPool(pool, out tp))
                            {
                                ((TranslationPool)tp).SetInitialLanguage( doc.CurrentLanguage );

                                // Failures mark the result as false but the loop goes on, so the
                                // remaining pools are still updated.
                                if (false == CloseTranslationPool(pool))
                                {
                                    error = true;
                                }
                            }
                            else
                            {
                                error = true;
                            }
                        }
                    }

                    // Afterwards, we need to replace the language "undefined" with the new language
                    Language l = new Language(doc.CurrentLanguage);

                    // Find the "well-known" undefined language and replace 
                    // the language with the same language that has the real language identifier
                    // rather than "undefined".
                    for (int i = 0; i < doc.Languages.Count; i++)
                    {
                        // Only the first "undefined" entry is replaced; when none exists the new
                        // language is not added to the list.
                        if (doc.Languages[i].Id == Constants.UndefinedLanguage)
                        {
                            doc.Languages[i] = l;
                            break;
                        }
                    }

                    // Flag as dirty, so text is written to disk
                    isDirty = true;

                    // Try to save it
                    if (doc.Save() == false)
                    {
                        error = true;
                    }
                }

                // We were successfull
                if (false == error)
                    rc = true;
            }

            return rc;
        }

        /// <summary>
        /// Remove the language defined by <paramref name="languageId"/> from the translation pool
        /// </summary>
        /// <param name="languageId">A string identifying the language to remove</param>
        /// <returns><b>true</b>, if the request was performed successfully; <b>false</b> otherwise.</returns>
        /// <remarks>This method removes a language - both in the translation and language files.</remarks>
        public bool RemoveProjectLanguage(string languageId)
        {
            // Removes the language from every translation file first, then from the language list,
            // then saves.
            bool rc = false;

            // This will remove a languageId (e.g. en-US, de-DE returned by <see cref="CultureInfo.DisplayName"/>) from the current translation project
            if (doc != null)
            {
                bool error = false;

                // Look for the specified language
                string requestedLanguage = languageId;
                try
                {
                    // Search for the language we are searching for
                    CultureInfo ci;
                    int lcid;

                    // Numeric ids are LCIDs; names are normalized through ci.Name so "EN-us"
                    // removes en-US.
                    if (Int32.TryParse(languageId, out lcid))
                    {
                        ci = CultureInfo.GetCultureInfo(lcid);
                    }
                    else
                    {
                        ci = CultureInfo.GetCultureInfo(languageId);
                    }

                    requestedLanguage = ci.Name;
                }
                catch (ArgumentException)
                {
                    error = true;
                }

                if (false == error)
                {
                    // Recursively walk the project directory and locate all the
                    // translation files
                    DirectoryInfo di = new DirectoryInfo(projectPath);
                    FileInfo[] subFiles = di.GetFiles(@"*" + translationFileName, SearchOption.AllDirectories);

                    // Now walk all the found translation files and remove the language from them
                    foreach (FileInfo subFile in subFiles)
                    {
                        if (subFile.Name != translationFileName)
                        {
                            // Cuts the translation file name suffix off the full path to get a
                            // name GetTranslationPool accepts.
                            string pool = subFile.FullName.Remove(subFile.FullName.Length - translationFileName.Length, translationFileName.Length);

                            // Determine pool ID
                            ITranslationPool tp;
                            if (GetTranslationPool(pool, out tp))
                            {
                                if (((TranslationPool)tp).RemoveLanguage(requestedLanguage) == false)
                                {
                                    error = true;
                                    // The pool is released before leaving the loop so its
                                    // reference count stays balanced.
                                    CloseTranslationPool(pool);
                                    break;
                                }

                                CloseTranslationPool(pool);
                            }
                            else
                            {
                                // A pool that cannot be opened stops the walk; pools done before
                                // this keep the removal.
                                error = true;
                                break;
                            }
                        }
                    }

                    // Now remove the language entry from the language document
                    foreach (Language l in doc.Languages)
                    {
                        // Match?
                        if (l.Id == requestedLanguage)
                        {
                            // Remove from language list. Note that this assumes only one language being present.
                            if (doc.Languages.Remove(l))
                            {
                                // Done
                                break;
                            }

                            error = true;
                            break;
                        }
                    }

                    if (false == error)
                    {
                        // Without any language left, the project gets back the "undefined" language it started with
                        if (doc.Languages.Count == 0)
                        {
                            doc.Languages.Add(new Language(Constants.UndefinedLanguage));
                        }

                        // Check if the requestedLanguage was the "current" language of the project
                        if (doc.CurrentLanguage == requestedLanguage)
                        {
                            // Need to change the current language, select the first one
                            doc.CurrentLanguage = doc.Languages[0].Id;
                        }

                        // Flag as dirty, so text is written to disk
                        isDirty = true;

                        // Try to save it
                        if (doc.Save())
                        {
                            rc = true;
                        }
                    }
                }
            }

            return rc;
        }

        /// <summary>
        /// This method adds a language to the translation pool.
        /// </summary>
        /// <param name="languageId">A string identifying the language to add</param>
        /// <param name="baseLanguageId">A string identifying the language to base the new language on</param>
        /// <returns><b>true</b>, if the request was performed successfully; <b>false</b> otherwise.</returns>
        /// <remarks>This method adds a language - both in the translation and language files. To add the translation strings,
        /// <paramref name="baseLanguageId"/> has to specify a location to copy strings from, or an
        /// empty string for a language that we derive no text from.</remarks>
        public bool AddProjectLanguage(string languageId, string baseLanguageId)
        {
            // Adds a language to every translation file and then to the language list. Refused
            // while the project only has "undefined" or has no languages.
            bool rc = false;

            // This will add a languageId (e.g. en-US, de-DE returned by <see cref="CultureInfo.DisplayName"/>) to the current translation project
            // Add a baseLanguageId if you want to clone strings from another language.
            if (doc != null && doc.Languages.Count >= 1 && doc.Languages[0].Id != Constants.UndefinedLanguage)
            {
                bool error = false;

                // Search for the language we are searching for
                string requestedLanguage = languageId;
                try
                {
                    CultureInfo ci;
                    int lcid;

                    // Here the flag marks a usable id: an LCID always counts, a name only when it
                    // already equals its canonical culture name (en-US yes, EN-us no).
                    if (Int32.TryParse(languageId, out lcid))
                    {
                        ci = CultureInfo.GetCultureInfo(lcid);
                        requestedLanguage = ci.Name;
                        error = true;
                    }
                    else
                    {
                        ci = CultureInfo.GetCultureInfo(languageId);
                        if (ci.Name == languageId)
                        {
                            error = true;
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // An unknown culture leaves the flag false, so nothing is added.
                    error = false;
                }

                if (error)
                {
                    // Recursively walk the project directory and locate all the
                    // translation files
                    DirectoryInfo di = new DirectoryInfo(projectPath);
                    FileInfo[] subFiles = di.GetFiles(@"*" + translationFileName, SearchOption.AllDirectories);

                    // Now walk all the found translation files and add the new language to them
                    error = false;
                    foreach (FileInfo subFile in subFiles)
                    {
                        if (subFile.Name != translationFileName)
                        {
                            string pool = subFile.FullName.Remove(subFile.FullName.Length - translationFileName.Length, translationFileName.Length);

                            // Determine pool ID
                            ITranslationPool tp;
                            // Pools that cannot be opened are skipped without failing the add.
                            if (GetTranslationPool(pool, out tp))
                            {
                                if (((TranslationPool)tp).AddLanguage(requestedLanguage, baseLanguageId) == false)
                                {
                                    error = true;
                                    // Released before leaving the loop to keep the reference count
                                    // balanced; pools already changed keep the new language.
                                    CloseTranslationPool(pool);
                                    break;
                                }

                                CloseTranslationPool(pool);
                            }
                        }
                    }

                    if (!error)
                    {
                        // Add the language entry to the language document
                        Language l = new Language(requestedLanguage);
                        // No duplicate check is made; adding an existing id lists it twice.
                        doc.Languages.Add(l);

                        // Flag as dirty, so text is written to disk
                        isDirty = true;

                        // Try to save it
                        if (doc.Save())
                        {
                            rc = true;
                        }
                    }
                }
            }

            return rc;
        }

        // Private methods
        // ---------------
        private String ExtractPoolName( String pool )
        {
            String poolName = "";

            // Check name
            if (String.IsNullOrEmpty(pool) == false)
            {
                // First transform name to uppercase characters
                poolName = pool.ToUpper(CultureInfo.InvariantCulture);

                // Strip files extension
                if (poolName.Contains(translationFileName.ToUpper(CultureInfo.InvariantCulture)))
                {
                    // The last occurrence is cut together with everything after it.
                    int pos = poolName.LastIndexOf(translationFileName.ToUpper(CultureInfo.InvariantCulture), StringComparison.Ordinal);
                    poolName = poolName.Substring(0, pos);
                }
                else if (Path.HasExtension(poolName))
                {
                    // Other extensions are dropped at the last dot, so Dlg\Main.cs gives DLG\MAIN.
                    int pos = poolName.LastIndexOf( '.' );
                    poolName = poolName.Substring(0, pos);
                }

                // Tested on the original string; the project path is removed wherever it appears,
                // not just at the start.
                if (Path.IsPathRooted(pool))
                {
                    // Remove the project path
                    poolName = poolName.Replace(projectPath.ToUpper(CultureInfo.InvariantCulture), "");
                }

                // Remove leading slash 
                if (poolName.StartsWith(@"\", StringComparison.Ordinal))
                {
                    // Only one leading backslash is removed.
                    poolName = poolName.Remove(0, 1);
                }
            }

            // Done, return
            return poolName;
        }
    } // class
} // namespace
