using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// A class that is able to handle CSV files
    /// </summary>
    /// <remarks>
    /// <para>A class that is able to parse and create CSV files.</para>
    /// <para>Assume just a normal ASCII semicolon as the value seperator.</para>
    /// </remarks>
    public class CsvFile : ICsvFile, IDisposable
    {
        // Variables
        private StreamReader streamReader;
        private StreamWriter streamWriter;

        private FileMode fileMode;
        private StringCollection header;

        /// <summary>
        /// Counts characters consumed by ReadNextRow, not bytes, so it only approximates a progress
        /// fraction against FileSize.
        /// </summary>
        private long filePos;
        /// <summary>
        /// Byte length taken from FileInfo when Open runs; it is not updated afterwards.
        /// </summary>
        private long fileSize;

        // Properties
        // ----------

        /// <summary>
        /// A read only property containing the header row of the CSV file
        /// </summary>
        public StringCollection Header
        {
            get
            {
                return this.header;
            }
        }

        /// <summary>
        /// A read only property containing the current position within the input file
        /// </summary>
        public long FilePos
        {
            get
            {
                return this.filePos;
            }
        }

        /// <summary>
        /// A read only property containing the size of the input file
        /// </summary>
        public long FileSize
        {
            get
            {
                return this.fileSize;
            }
        }

        // Constructor and destructor
        // --------------------------

        /// <summary>
        /// Class constructor
        /// </summary>
        public CsvFile()
        {
            // Set default data
            this.header = new StringCollection();
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        public void Dispose()
        {
            // Releases the reader and writer at once; there is no finalizer, so callers must call
            // Dispose or Close to free the file handle.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed stream objects are held, so nothing needs releasing on the finalizer
            // path.
            if (disposing)
            {
                // Clean up
                if (null != streamReader)
                {
                    this.streamReader.Close();
                    this.streamReader.Dispose();
                }

                if (null != streamWriter)
                {
                    this.streamWriter.Close();
                    this.streamWriter.Dispose();
                }
            }
        }

        // Public methods
        // --------------

        /// <summary>
        /// Open <paramref name="fileName"/> with encoding of ISO-8859-15 for reading.
        /// </summary>
        /// <param name="fileName">The CSV file to open</param>
        /// <returns><b>true</b>, if the file could be opened successfully and the header could be read successfully; <b>false</b> otherwise</returns>
        /// <remarks>If the <paramref name="fileName"/> could be opened then the header row is read and put in <see cref="Header"/>.</remarks>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public bool Open(string fileName)
        {
            bool rc = false;

            // Set before ReadNextRow runs, because ReadNextRow only reads while fileMode is Open.
            fileMode = FileMode.Open;
            streamReader = null;

            try
            {
                // Set current file position
                filePos = 0;

                // Determine file size
                FileInfo info = new FileInfo(fileName);
                // A missing file throws here, before the reader exists, so Open returns false with
                // nothing left open.
                fileSize = info.Length;

                // Open the file for reading
                streamReader = new StreamReader(fileName, Encoding.GetEncoding("ISO-8859-15"), true);

                // Read the header row
                header = ReadNextRow();

                // All done
                rc = true;
            }
            catch (Exception)
            {
                // Close the input file
                if (null != streamReader)
                {
                    // Any failure, including an unknown encoding name, is swallowed and reported
                    // only through the false return.
                    streamReader.Close();
                }
            }

            // Done, return the result
            return rc;
        }

        /// <summary>
        /// Open <paramref name="fileName"/> with encoding of UTF8 for writing.
        /// </summary>
        /// <param name="fileName">The CSV file to create</param>
        /// <returns><b>true</b>, if the file could be created successfully; <b>false</b> otherwise</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public bool Create(string fileName)
        {
            bool rc = false;
            // Makes Close release the writer and lets WriteRow proceed; ReadNextRow returns null
            // while this mode is set.
            fileMode = FileMode.Create;

            try
            {
                // Create CSV file
                streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);

                // Done
                rc = true;
            }
            catch (Exception)
            {
            }

            return rc;
        }

        /// <summary>
        /// Close the CSV file
        /// </summary>
        public void Close()
        {
            // Only the stream matching the last Open or Create call is closed; the other one is
            // left to Dispose.
            if (fileMode == FileMode.Open)
            {
                if (null != streamReader)
                {
                    streamReader.Close();
                }
            }

            if (fileMode == FileMode.Create)
            {
                if (null != streamWriter)
                {
                    streamWriter.Close();
                }
            }
        }


        /// <summary>
        /// Read a row from the CSV file
        /// </summary>
        /// <returns>A <see cref="StringDictionary"/> containing all the columns of the next row</returns>
        /// <remarks>Calls <see cref="ReadRow(StringCollection)"/> using <see cref="Header"/> as parameters.</remarks>
        public StringDictionary ReadRow()
        {
            // Returns null when Open failed or the header row was empty, because the header is
            // then null.
            return ReadRow(this.header);
        }

        /// <summary>
        /// Read a row from the CSV file
        /// </summary>
        /// <param name="columns">A <see cref="StringCollection"/> of column names that should be used</param>
        /// <returns>A <see cref="StringDictionary"/> containing the columns <paramref name="columns"/> of the next row</returns>
        public StringDictionary ReadRow( StringCollection columns )
        {
            StringDictionary resultRow = null;

            // A null column list yields null without consuming a line, so the reader stays where
            // it was.
            if (null != columns)
            {
                StringCollection row = ReadNextRow();
                if (null != row)
                {
                    // Create output row
                    resultRow = new StringDictionary();

                    // Check columns and build index list
                    if (columns.Count <= row.Count)
                    {
                        // Set the index list
                        int[] indexList = new int[columns.Count];
                        // Maps each requested column to its position in the header, ignoring case.
                        // A name not found in the header keeps index 0, the first column.
                        for (int c = 0; c < columns.Count; c++)
                        {
                            // Locate column within header
                            for (int i = 0; i < header.Count; i++)
                            {
                                if (string.Compare( columns[c], header[i], StringComparison.OrdinalIgnoreCase) == 0 )
                                {
                                    indexList[c] = i;
                                    break;
                                }
                            }
                        }

                        // Now add all the columns
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Only insert when column name is valid
                            if(false == string.IsNullOrEmpty(columns[i]) )
                            {
                                // Insert with or without value, depending.
                                if (indexList[i] < row.Count && null != row[indexList[i]])
                                {
                                    // StringDictionary.Add throws on a duplicate key, and it
                                    // stores keys in lower case, so names that differ only by case
                                    // collide.
                                    resultRow.Add( columns[i], row[indexList[i]]);
                                }
                                else
                                {
                                    resultRow.Add( columns[i], String.Empty) ;
                                }
                            }
                        }
                    }
                }
            }

            return resultRow;
        }

        /// <summary>
        /// Writes a row to the CSV file
        /// </summary>
        /// <param name="row">A collection of strings containing all columns of the next row</param>
        /// <returns><b>true</b>, if the <paramref name="row"/> could be written successfully; <b>false</b> otherwise</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public bool WriteRow(StringCollection row)
        {
            bool completed = false;

            // Writing only works after a successful Create; after Open this returns false without
            // touching the file.
            if (fileMode == FileMode.Create && streamWriter != null)
            {
                if (row != null)
                {
                    try
                    {
                        // Create a single string to write out
                        StringBuilder value = new StringBuilder( row.Count );
                        // Values are written as given, with no quoting or escaping; callers must
                        // quote fields that hold semicolons or line breaks, as the export header
                        // does with ""Source"".
                        foreach (string s in row)
                        {
                            value.AppendFormat( "{0};", s );
                        }
                        // For an empty row the string is empty and Remove(-1) throws, so an empty
                        // collection is caught and returns false.
                        string save = value.ToString();

                        // Remove last trailing semicolon
                        save = save.Remove(save.Length - 1);

                        // Write it out
                        streamWriter.WriteLine(save);

                        // Done
                        completed = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return completed;
        }


        // Private methods
        // ---------------

        /// <summary>
        /// Read a row from the CSV file
        /// </summary>
        /// <returns>A <see cref="StringCollection"/> containing all the columns of the next row</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        private StringCollection ReadNextRow()
        {
            // Null is returned at end of file, on an empty line, and on any read error, so a blank
            // line stops ReadRow callers as if the file had ended.
            StringCollection currentRow = null;

            try
            {
                if (fileMode == FileMode.Open && streamReader != null)
                {
                    // Parse the next row
                    string row = streamReader.ReadLine();

                    // Check for valid data
                    if (false == String.IsNullOrEmpty(row))
                    {
                        // Create a new set of columns
                        currentRow = new StringCollection();

                        // Parse all the columns
                        for (int s = 0; s < row.Length; )
                        {
                            string newColumn;

                            // A field is quoted only when its very first character is a quote; a
                            // quote further into the field is kept as literal text.
                            if (row[s] == '\"')
                            {
                                // We have a quoted string terminated by a closing quote.
                                // Embedded quotes are encoded by using two qoutes.
                                // Like 123;"TESTS";456
                                int start = s + 1;
                                bool foundQuoteEnd = false;

                                // Scans for the closing quote; two quotes in a row are an escaped
                                // quote and are skipped as a pair. For "a""b";1 the field is a"b.
                                for (; s < row.Length;)
                                {
                                    s++;
                                    if (s < row.Length && row[s] == '\"')
                                    {
                                        if (((s + 1) >= row.Length) || (row[s + 1] != '\"'))
                                        {
                                            foundQuoteEnd = true;
                                            break;
                                        }
                                        s++;
                                    }

                                    // A line break inside a quoted field reads the next physical
                                    // line and rejoins it with CRLF, so one CSV row can span
                                    // several lines.
                                    if ((s == row.Length) && !foundQuoteEnd && !streamReader.EndOfStream)
                                    {
                                        row += "\r\n";
                                        row += streamReader.ReadLine();
                                    }
                                }

                                // When no closing quote is ever found, s ends at row.Length and
                                // the rest of the text becomes the field.
                                newColumn = row.Substring(start, s - start);
                                newColumn = newColumn.Replace("\"\"", "\"");
                            }
                            else
                            {
                                // Pure joy. Just a string.
                                int start = s;

                                // Now go to end of string or a semicolon
                                for (; ((s < row.Length) && (row[s] != ';')); s++);

                                // Insert range
                                newColumn = row.Substring(start, s - start);
                            }

                            // Insert into collection
                            currentRow.Add(newColumn);

                            // Detect new start, => next semicolon
                            for (; ((s < row.Length) && (row[s] != ';')); s++);

                            // Text between a closing quote and the next semicolon is dropped; for
                            // "ab"x;1 the first field is ab.
                            if (s < row.Length)
                            {
                                // Skip the semicolon
                                s++;
                            }
                        }

                        // Check if the last character was a semicolon, if so add an empty string
                        if (row[(row.Length - 1)] == ';')
                            currentRow.Add(String.Empty);

                        // Increment file pos pointer
                        filePos += row.Length;
                    }
                }
            }
            catch( Exception )
            {
            }

            // All done
            return currentRow;
        }
    }
}
