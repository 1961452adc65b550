using System.Configuration;
using System.IO;

namespace Syritia.Internal.Components
{
    /// <summary>
    ///   The configuration section containing the file information of merged configuration files.
    /// </summary>
    public sealed class MergeInfo : ConfigurationSection
    {
        /// <summary>
        ///   Specifies the semicolon-separated list of merged files.
        /// </summary>
        [ConfigurationProperty("mergeFiles", DefaultValue = "", IsRequired = true)]
        public string MergeFiles
        {
            get { return ((string)(base["mergeFiles"])); }
            set { base["mergeFiles"] = value; }
        }
        /// <summary>
        /// Stores only lower-cased file names, so moving files to another folder or changing case
        /// does not force a new merge. Overwrites the entries of the passed array.
        /// </summary>
        internal void SetMergeFiles(string[] files)
        {
            for (int index = 0; index < files.Length; index++)
                files[index] = Path.GetFileName(files[index]);
            MergeFiles = string.Join(";", files).ToLowerInvariant();
        }
        /// <summary>
        /// An empty MergeFiles yields one empty entry, not an empty array.
        /// </summary>
        internal string[] GetMergeFiles()
        {
            return MergeFiles.Split(';');
        }
    }


}
