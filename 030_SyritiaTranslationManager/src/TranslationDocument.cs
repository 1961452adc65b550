using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// A class that is able to load/create/save translations
    /// </summary>
    /// <remarks>
    /// <para>Is able to load/create/save a XML translation file.</para>
    /// <para>Uses an <see cref="XmlWriter"/> to write out the data, an <see cref="XmlReader"/> to read the data in.</para>
    /// </remarks>
    class TranslationDocument
    {
        // Variables
        private string fileName;

        /// <summary>
        /// This property holds the item list of the translation XML document.
        /// </summary>
        private ItemList itemList;

        // Properties
        // ----------

        /// <summary>
        /// This property holds the item list of the translation XML document.
        /// </summary>
        internal ItemList Items
        {
            get
            {
                // Load replaces this list, so a reference taken before Load points to the old,
                // empty list.
                return this.itemList;
            }
        }

        // Constructor and destructor
        // --------------------------

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <b>null</b></exception>
        /// <remarks>Creates an empty item list if <paramref name="fileName"/> not found on disk</remarks>
        internal TranslationDocument(string fileName)
        {
            // Check the parameters
            if (String.IsNullOrEmpty(fileName))
            {
                // An empty string is rejected too, with ArgumentNullException as for null.
                throw new ArgumentNullException("fileName");
            }

            // Set the file name
            this.fileName = fileName;

            // Allocate a new item list
            this.itemList = new ItemList();
        }

        /// <summary>
        /// Loads the translation document file from the given file name
        /// </summary>
        /// <returns>Returns a boolean value indicating whether the loading was performed correctly.</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        internal bool Load()
        {
            // Stays false if the file exists but has no ItemList element, even when the XML
            // parses.
            bool returnCode = false;

            // Check if file exists
            if (File.Exists(fileName))
            {

                // We allocate an XmlReader
                XmlReader reader = null;
                try
                {
                    // Read the translation XML file
                    reader = XmlReader.Create(fileName);

                    // We loop through the individual nodes
                    while (reader.Read())
                    {
                        // We need to parse elements
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case "TranslationDocument":
                                    {
                                        break;
                                    }

                                // Success is flagged as soon as an ItemList is read; a later
                                // element with the same name replaces the list.
                                case "ItemList":
                                    {
                                        itemList = new ItemList(reader);

                                        // All read and ready - no syntax error in XML or similar
                                        returnCode = true;

                                        break;
                                    }
                            }
                        }

                    }
                }
                catch (Exception)
                {
                    // Ok, we had an error while we read the file.
                    // We return false, aka default.
                    returnCode = false;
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
                // A missing translation file counts as an empty, successfully loaded document.
                returnCode = true;
            }

            // Return true or false, depending on success of reading
            return returnCode;
        }

        /// <summary>
        /// Saves the translation document file to the given file name
        /// </summary>
        /// <param name="forceSaving">Defines if saving should happen even if the item list is not flagged as dirty</param>
        /// <returns>Returns a boolean value indicating whether the saving was performed correctly.</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        internal bool Save(bool forceSaving)
        {
            // forceSaving is passed through to ItemList, which decides per item what gets written.
            bool returnCode = false;
            XmlWriter writer = null;

            try
            {
                // We allocate an XmlWriter in UTF-16
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.Unicode;
                // Overwrites fileName in UTF-16 as soon as the writer is created.
                writer = XmlWriter.Create(fileName, settings);

                // Document start element
                writer.WriteStartDocument();
                // Must stay in step with the "TranslationDocument" and "ItemList" names that Load
                // looks for.
                writer.WriteStartElement("TranslationDocument");

                // Save data as requested
                itemList.WriteInstanceToXml(writer, forceSaving);

                // Document end element
                writer.WriteEndElement();
                writer.WriteEndDocument();

                // Close the writer
                writer.Close();

                // Set a positive return code
                returnCode = true;
            }
            catch (Exception)
            {
                // Close the writer (in any case - if it has already been allocated)
                if (writer != null)
                    writer.Close();
            }

            // Return true or false
            return returnCode;
        }

        /// <summary>
        /// Returns the new item's id, or 0 when no item could be created or a translation could not
        /// be set.
        /// </summary>
        internal uint AddItem(string text, string currentLanguage, LanguageList languages)
        {
            uint id = 0;
            // The item is added to the list before its translations exist; if setting them fails
            // it is removed again.
            Item item = this.itemList.AddItem();

            // Check if that worked out
            if (item != null)
            {
                bool error = false;

                // Create all the new translation items
                if (languages != null)
                {
                    try
                    {
                        foreach (Language language in languages)
                        {
                            // Set the text (current language) or an empty string (other languages)
                            Translation translation;

                            // Compares ids exactly and case-sensitively; when no language matches,
                            // every translation is empty and the text is stored nowhere.
                            if (language.Id == currentLanguage)
                            {
                                translation = new Translation(language.Id, text);
                            }
                            else
                            {
                                translation = new Translation(language.Id, String.Empty);
                            }

                            // Each language gets exactly one slot, so the item has an entry for
                            // every project language.
                            item[language.Id] = translation;
                        }
                    }
                    catch (ArgumentNullException)
                    {
                        // Only ArgumentNullException is handled here; any other exception leaves
                        // the incomplete item in the list and reaches the caller.
                        error = true;

                        // Delete entry, it is incomplete
                        this.itemList.Remove(item.Id);
                    }
                }

                // Check if that worked out
                if (error == false)
                {
                    // All set, write out the ID
                    id = item.Id;
                }
            }

            return id;
        }
    }
}
