using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Text;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// A class that is able to load/create/save languages
    /// </summary>
    /// <remarks>
    /// <para>Is able to load/create/save a XML language file.</para>
    /// <para>Uses an XmlWriter to write out the data, an XmlReader to read the data in.</para>
    /// </remarks>
    class LanguageDocument
    {
        // Variables
        private string fileName;
        /// <summary>
        /// Always holds at least the entry created by the constructor until a loaded document
        /// replaces the whole list.
        /// </summary>
        private LanguageList languages;
        private CurrentLanguage currentLanguage;

        // Properties
        // ----------

        /// <summary>
        /// This property holds the languages of the translation XML document.
        /// </summary>
        internal LanguageList Languages
        {
            get
            {
                return this.languages;
            }
        }

        /// <summary>
        /// This property holds the current language of the translation XML document.
        /// </summary>
        internal string CurrentLanguage
        {
            get
            {
                // Just passes through to the CurrentLanguage object; a fresh instance holds
                // whatever that class gives by default.
                return this.currentLanguage.Id;
            }
            set
            {
                this.currentLanguage.Id = value;
            }
        }

        // Constructor and destructor
        // --------------------------

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <b>null</b></exception>
        /// <remarks>Creates undefined languages and current language if <paramref name="fileName"/> not found on disk</remarks>
        internal LanguageDocument(string fileName)
        {
            // Check the parameters
            if (String.IsNullOrEmpty(fileName))
            {
                // An empty string is rejected here too, with the same exception type as null.
                throw new ArgumentNullException("fileName");
            }

            // Set the member variables
            this.fileName = fileName;

            // Create the undefined language
            // This is needed for compatibility with former language document.
            this.languages = new LanguageList();
            // A new document starts with exactly one language, "undefined"; TranslationManager
            // checks for this id to tell whether an initial language was set.
            this.languages.Add( new Language( Constants.UndefinedLanguage ));

            // Create an undefined current language.
            this.currentLanguage = new CurrentLanguage();
        }

        /// <summary>
        /// Loads the language document file from the given file name
        /// </summary>
        /// <returns>Returns a boolean value indicating whether the loading was performed correctly.</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        internal bool Load()
        {
            // A missing file counts as success, so the defaults from the constructor are kept.
            bool returnCode = false;

            // Check if file exists
            if (File.Exists(fileName))
            {
                // We allocate an XmlReader
                XmlReader reader = null;
                try
                {
                    // Read the language XML file
                    reader = XmlReader.Create(fileName);

                    // We loop through the individual nodes
                    while (reader.Read())
                    {
                        // We need to parse elements
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Elements other than these three are ignored; the sub-readers are
                            // handed the reader positioned on their start element.
                            switch (reader.Name)
                            {
                                // The document itself is empty, it just contains both sub nodes
                                case "LanguageDocument":
                                    {
                                        break;
                                    }

                                // Container for all the languages.
                                // This has its own subclass that takes care for all this compilcated XML stuff
                                case "LanguageList":
                                    {
                                        // Replaces the default list, so the "undefined" entry only
                                        // stays if the file itself contains it.
                                        this.languages = new LanguageList(reader);
                                        break;
                                    }

                                // Container for the current language.
                                // This has its own subclass that takes care for all this compilcated XML stuff
                                case "CurrentLanguage":
                                    {
                                        this.currentLanguage = new CurrentLanguage(reader);
                                        break;
                                    }
                            }
                        }
                    }

                    // Both fields are set by the constructor and never set to null here, so
                    // reaching this point without an exception means success.
                    if (this.languages != null && this.currentLanguage != null)
                    {
                        // All read and ready - no syntax error in XML or similar
                        returnCode = true;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Close the reader (in any case - if it has already been allocated)
                    if (reader != null)
                        reader.Close();
                }
            }
            else
            {
                // A missing file is not an error; the in-memory defaults stay in place until Save
                // writes them.
                returnCode = true;
            }

            // Return true or false, depending on success of reading
            return returnCode;
        }

        /// <summary>
        /// Saves the language document file to the given file name
        /// </summary>
        /// <returns>Returns a boolean value indicating whether the saving was performed correctly.</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        internal bool Save()
        {
            // Any exception, including an unwritable path, gives false; the file may then be left
            // partly written.
            bool returnCode = false;
            XmlWriter writer = null;

            try
            {
                // We allocate an XmlWriter in UTF-16
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // Encoding.Unicode writes UTF-16 little endian with a byte order mark, which
                // XmlReader detects on Load.
                settings.Encoding = Encoding.Unicode;
                // Creating the writer overwrites any existing file at fileName straight away.
                writer = XmlWriter.Create(fileName, settings);

                // Document start element
                writer.WriteStartDocument();
                // The element names written here must match the case labels that Load switches on.
                writer.WriteStartElement("LanguageDocument");

                // Save all languages
                this.languages.WriteInstanceToXml(writer);

                // Save current languages
                this.currentLanguage.WriteInstanceToXml(writer);

                // Document end element
                writer.WriteEndElement();
                writer.WriteEndDocument();

                // Set a positive return code
                returnCode = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Close the writer (in any case - if it has already been allocated)
                if (writer != null)
                    writer.Close();
            }

            // Return true or false
            return returnCode;
        }
    }
}
