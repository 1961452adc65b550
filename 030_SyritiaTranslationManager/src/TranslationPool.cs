/*
 * Implements one translation pool through the ITranslationPool interface, backed by an XML file
 * under the project path. Load must run first, because the methods that use the document do
 * nothing without it and return false where they return a value. Texts are looked up by item id
 * and language: a positive short language argument is a culture identifier (LCID), and 0 means the
 * current language of the shared language document. BeginSave and EndSave bracket a save session;
 * items touched in between get their save flag, and EndSave drops every unflagged item before
 * writing.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Syritia.TranslationManager
{
    internal class TranslationPool : ITranslationPool
    {
        #region Fields

        private const string BeginDelimiter = "|@B|";
        private const string EndDelimiter = "|@E|";
        
        private string xmlFileName;
        private TranslationDocument doc;
        private LanguageDocument languageDocument;

        /// <summary>
        /// True between BeginSave and EndSave; only then do the set and add methods flag items to
        /// be kept.
        /// </summary>
        private bool savingState;

        #endregion

        #region Constructors

        internal TranslationPool(string poolName, string projectPath, LanguageDocument languageDocument,
                                 string filenameSuffix)
        {
            if (string.IsNullOrEmpty(poolName))
            {
                throw new ArgumentNullException("poolName");
            }

            if (string.IsNullOrEmpty(projectPath))
            {
                throw new ArgumentNullException("projectPath");
            }

            if (languageDocument == null)
            {
                throw new ArgumentNullException("languageDocument");
            }

            this.languageDocument = languageDocument;

            // Builds the file path with a backslash separator, so C:\proj, Main and .xml give
            // C:\proj\Main.xml.
            this.xmlFileName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}{2}",
                                             projectPath, poolName, filenameSuffix);
        }

        #endregion

        #region Methods

        internal bool Load()
        {
            var result = false;

            // The document is kept even when its Load fails, so the other methods no longer treat
            // the pool as unloaded.
            this.doc = new TranslationDocument(this.xmlFileName);
            if (this.doc.Load())
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Moves the translation stored under the undefined-language key of each item to the given
        /// language. If the item already has a translation for that language, the existing one is
        /// kept. Afterwards the document is saved with forcing.
        /// </summary>
        internal void SetInitialLanguage(string language)
        {
            if (this.doc != null)
            {
                foreach (var item in this.doc.Items.Values)
                {
                    foreach (var tr in item.Values)
                    {
                        if (tr.Language == Constants.UndefinedLanguage)
                        {
                            tr.Language = language;
                            this.doc.Items[item.Id].Remove(Constants.UndefinedLanguage);

                            if (!this.doc.Items[item.Id].ContainsKey(tr.Language))
                            {
                                this.doc.Items[item.Id].Add(tr.Language, tr);
                            }

                            // Leaving the loop at once means item.Values is not enumerated further
                            // after the dictionary has changed, which would throw.
                            break;
                        }
                    }
                }

                this.doc.Save(true);
            }
        }

        /// <summary>
        /// Gives each item that lacks languageId a translation copied from baseLanguageId, or an
        /// empty one when the item has no base text, then force-saves and returns the save result.
        /// </summary>
        internal bool AddLanguage(string languageId, string baseLanguageId)
        {
            var result = false;

            if (this.doc != null)
            {
                foreach (var item in this.doc.Items.Values)
                {
                    if (!item.ContainsKey(languageId))
                    {
                        if (item.ContainsKey(baseLanguageId))
                        {
                            item.Add(languageId, new Translation(languageId, item[baseLanguageId].Text));
                        }
                        else
                        {
                            item.Add(languageId, new Translation(languageId, string.Empty));
                        }
                    }
                }

                result = this.doc.Save(true);
            }

            return result;
        }

        /// <summary>
        /// Removes languageId from every item and force-saves. removalOk is set when a removal or
        /// the save fails, and the method then returns false; a missing document also returns
        /// false.
        /// </summary>
        internal bool RemoveLanguage(string languageId)
        {
            var result = false;

            if (this.doc != null)
            {
                var removalOk = false;
                foreach (var item in this.doc.Items.Values)
                {
                    if (item.ContainsKey(languageId))
                    {
                        if (!item.Remove(languageId))
                        {
                            removalOk = true;
                            break;
                        }
                    }
                }

                if (!removalOk)
                {
                    if (!this.doc.Save(true))
                    {
                        removalOk = true;
                    }
                }

                if (!removalOk)
                {
                    result = true;
                }
            }

            return result;
        }

        #endregion

        #region ITranslationPool Members

        public bool GetItemText(uint itemId, out string itemText, short languageId)
        {
            var result = false;
            itemText = string.Empty;

            var language = string.Empty;

            // Negative ids and LCIDs that CultureInfo rejects leave language empty, so the lookup
            // below is skipped and false is returned.
            if (languageId > 0)
            {
                try
                {
                    var culture = new CultureInfo(languageId);
                    language = culture.Name;
                }
                catch (ArgumentException)
                {
                    result = false;
                }
            }
            else if (languageId == 0)
            {
                language = this.languageDocument.CurrentLanguage;
            }

            
            if (!string.IsNullOrEmpty(language) && this.doc != null && this.doc.Items.ContainsKey(itemId))
            {
                if (this.doc.Items[itemId].ContainsKey(language))
                {
                    itemText = this.doc.Items[itemId][language].Text;

                    // An empty text becomes N/A when another language of the item has text: with
                    // en=Hello and an empty de, asking for de gives N/A. If all texts are empty,
                    // the result stays empty.
                    if (string.IsNullOrEmpty(itemText))
                    {
                        bool hasEmptyTranslations = true;
                        foreach (var tr in this.doc.Items[itemId].Values)
                        {
                            if (!string.IsNullOrEmpty(tr.Text))
                            {
                                hasEmptyTranslations = false;
                                break;
                            }
                        }

                        if (hasEmptyTranslations)
                        {
                            itemText = string.Empty;
                        }
                        else
                        {
                            itemText = Constants.TextNotAvailable;
                        }
                    }
                }
                else
                {
                    // A known item without this language also yields N/A and still returns true;
                    // only a missing item or language id makes the call fail.
                    itemText = Constants.TextNotAvailable;
                }

                result = true;
            }

            return result;
        }

        public bool GetAllItemTexts(uint itemId, out string itemText)
        {
            var result = false;
            itemText = string.Empty;
            
            if (this.doc != null && this.doc.Items.ContainsKey(itemId))
            {
                StringBuilder sb = new StringBuilder();
                foreach (Translation tr in this.doc.Items[itemId].Values)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(";");
                    }
                    sb.Append(tr.Language);
                    sb.Append("=" + BeginDelimiter);
                    sb.Append(tr.Text);
                    sb.Append(EndDelimiter);
                }
                itemText = sb.ToString();
                result = true;
            }

            return result;
        }

        public bool SetItemText(uint itemId, string itemText, short languageId, bool isReadOnly)
        {
            bool result = false;

            string language = string.Empty;

            if (languageId > 0)
            {
                try
                {
                    var culture = new CultureInfo(languageId);
                    language = culture.Name;
                }
                catch (ArgumentException)
                {
                    result = false;
                }
            }
            else if (languageId == 0)
            {
                language = this.languageDocument.CurrentLanguage;
            }

            if (!string.IsNullOrEmpty(language))
            {
                // The N/A placeholder that GetItemText hands out is stored back as empty text, so
                // it never becomes a real translation.
                if (itemText == Constants.TextNotAvailable)
                {
                    itemText = string.Empty;
                }

                if (this.doc != null)
                {
                    if (!this.doc.Items.ContainsKey(itemId))
                    {
                        // An unknown id gets a new empty item, so setting a text also creates the
                        // item.
                        this.doc.Items[itemId] = new Item(itemId);
                    }

                    if (this.doc.Items[itemId].ContainsKey(language))
                    {
                        this.doc.Items[itemId][language].Text = itemText;
                    }
                    else
                    {
                        this.doc.Items[itemId].Add(language, new Translation(language, itemText));
                    }

                    // Each successful set overwrites the item's read-only marker, which decides
                    // whether CSV export skips the item.
                    this.doc.Items[itemId].ReadOnly = isReadOnly;

                    if (this.savingState)
                    {
                        this.doc.Items[itemId].SaveFlag = true;
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses text in the GetAllItemTexts format and updates only the languages the item
        /// already has. Without matching, non-zero delimiter counts, the whole string is written to
        /// every translation. Empty text changes nothing and succeeds, and an unknown item returns
        /// false.
        /// </summary>
        public bool SetAllItemTexts(uint itemId, string itemText, bool isReadOnly)
        {
            bool result = false;

            if (this.doc != null && this.doc.Items.ContainsKey(itemId))
            {
                if (itemText.Length > 0)
                {
                    uint beginCount = CountStrings(itemText, BeginDelimiter);
                    uint endCount = CountStrings(itemText, EndDelimiter);
                    if (beginCount == endCount && beginCount > 0)
                    {
                        // Splitting on the end marker plus semicolon leaves the last piece with
                        // its end marker, as in ["en=|@B|Hello", "de=|@B|Hallo|@E|"], and the
                        // Replace below strips it.
                        string[] transList = itemText.Split(new string[] { EndDelimiter + ";" }, StringSplitOptions.RemoveEmptyEntries);
                        bool splitFailed = false;
                        foreach (string tr in transList)
                        {
                            int startIndex = tr.IndexOf("=" + BeginDelimiter, StringComparison.Ordinal);
                            // Requiring an index above 0 rejects pieces with no language before
                            // the marker; a bad piece marks failure, but later pieces are still
                            // applied.
                            if (startIndex > 0)
                            {
                                string lang = tr.Substring(0, startIndex);
                                string txt = tr.Substring(startIndex + ("=" + BeginDelimiter).Length, tr.Length - startIndex - ("=" + BeginDelimiter).Length);
                                txt = txt.Replace(EndDelimiter, "");

                                if (this.doc.Items[itemId].ContainsKey(lang))
                                {
                                    this.doc.Items[itemId][lang].Text = txt;
                                }

                                this.doc.Items[itemId].ReadOnly = isReadOnly;
                                if (this.savingState)
                                {
                                    this.doc.Items[itemId].SaveFlag = true;
                                }
                            }
                            else
                            {
                                splitFailed = true;
                            }
                        }

                        result = !splitFailed;
                    }
                    else
                    {
                        foreach (Translation tr in this.doc.Items[itemId].Values)
                        {
                            tr.Text = itemText;
                        }
                        this.doc.Items[itemId].ReadOnly = isReadOnly;
                        if (this.savingState)
                        {
                            this.doc.Items[itemId].SaveFlag = true;
                        }
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the item through the document in the current language and returns its id. An id
        /// of 0, or an ArgumentNullException from the document, means failure with itemId left at
        /// 0.
        /// </summary>
        public bool AddItem(string itemText, out uint itemId, bool isReadOnly)
        {
            bool result = false;
            itemId = 0;

            if (this.doc != null && this.languageDocument != null)
            {
                try
                {
                    itemId = this.doc.AddItem(itemText, this.languageDocument.CurrentLanguage,
                                              this.languageDocument.Languages);

                    if (itemId > 0)
                    {
                        doc.Items[itemId].ReadOnly = isReadOnly;
                        if (this.savingState)
                        {
                            this.doc.Items[itemId].SaveFlag = true;
                        }
                        result = true;
                    }
                }
                catch (ArgumentNullException)
                {
                }
            }
            return result;
        }

        public bool BeginSave()
        {
            this.savingState = true;
            return true;
        }

        /// <summary>
        /// Ends a save session: each item not flagged since BeginSave is removed from memory, then
        /// the document is saved without forcing, and the session closes whether or not the save
        /// succeeded. Without an open session it returns false.
        /// </summary>
        public bool EndSave()
        {
            var result = false;
            if (this.savingState && this.doc != null)
            {
                // The keys are copied first because removing from the dictionary while enumerating
                // its keys would throw.
                var idList = doc.Items.Keys.ToList();
                foreach (var id in idList)
                {
                    if (!doc.Items[id].SaveFlag)
                    {
                        doc.Items.Remove(id);
                    }
                }

                if (this.doc.Save(false))
                {
                    result = true;
                }

                this.savingState = false;
            }

            return result;
        }

        /// <summary>
        /// Copies the CSV columns named after the item's languages into its translations.
        /// StringDictionary keys are case-insensitive, so the ID and language columns match in any
        /// case; a missing or non-numeric ID, or an unknown item, returns false. Flags are set
        /// whether or not a save session is open.
        /// </summary>
        public bool ImportRow(StringDictionary row)
        {
            bool result = false;

            uint parsedId = 0;
            if (uint.TryParse(row["ID"], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out parsedId) 
                && this.doc != null && this.doc.Items.ContainsKey(parsedId))
            {
                foreach (var tr in this.doc.Items[parsedId].Values)
                {
                    if (row.ContainsKey(tr.Language))
                    {
                        tr.Text = row[tr.Language];
                        this.doc.Items[parsedId].SaveFlag = true;
                    }
                }

                result = true;
            }

            return result;
        }

        public bool Save()
        {
            var result = false;
            if (this.doc != null)
            {
                result = this.doc.Save(true);
            }
            return result;
        }

        #endregion

        #region Private methods

        private static uint CountStrings(string text, string pattern)
        {
            uint cnt = 0;
            int pos = 0;
            while ((pos = text.IndexOf(pattern, pos, StringComparison.OrdinalIgnoreCase)) != -1)
            {
                pos += pattern.Length;
                ++cnt;
            }

            return cnt;
        }

        #endregion
    }
}
