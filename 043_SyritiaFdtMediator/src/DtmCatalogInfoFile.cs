/*
 * Reads and writes two text values, a modification comment and a modification flag, kept in an XML
 * file named DTMCatalogInfo.xml under the application data path. The constructor creates the file
 * with both elements empty when it does not exist, loads it, and looks up the two element nodes
 * once. The properties then read and write those cached nodes, and every property assignment saves
 * the whole document back to the file at once.
 */
using System.IO;
using System.Xml;
using Syritia.Components;
using System.Text;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// DtmCatalogInfoFile wraps a help file that reads and writes attributes
    /// </summary>
    class DtmCatalogInfoFile
    {
        #region Nested Properties

        /// <summary>
        /// Loaded once in the constructor and kept for the object's life; the setters change it in
        /// memory and then save it to filePath.
        /// </summary>
        XmlDocument xmlDoc;

        string filePath;

        /// <summary>
        /// Copies of the last value read or written; the properties always return the node text,
        /// not these fields.
        /// </summary>
        string modificationComment;
        string modificationFlag;

        /// <summary>
        /// Set by the constructor from the first matching element anywhere in the file; if the
        /// loaded file lacks that element, the field is null and using the matching property throws
        /// NullReferenceException.
        /// </summary>
        XmlNode modCommentNode;
        XmlNode modFlagNode;
        #endregion

        #region Public Properties
        /// <summary>
        /// Builds the same path the constructor uses, so callers can find the file without creating
        /// an instance; for example, a data path of X gives X\DTMCatalogInfo.xml.
        /// </summary>
        public static string DtmCatalogInfoFilePath
        {
            get
            {
                StringBuilder file = new StringBuilder(ApplicationPaths.ApplicationDataPath);
                file.Append("\\");
                file.Append("DTMCatalogInfo.xml");
                return file.ToString();
            }
        }

        /// <summary>
        /// Modification Comment
        /// </summary>
        public string ModificationComment
        {
            get
            {
                modificationComment = this.modCommentNode.InnerText;
                return modificationComment;
            }
            set
            {
                modificationComment = value;
                this.modCommentNode.InnerText = modificationComment;
                this.xmlDoc.Save(filePath);
            }
        }
        /// <summary>
        /// Modification Flag
        /// </summary>
        public string ModificationFlag
        {
            get
            {
                modificationFlag = this.modFlagNode.InnerText;
                return modificationFlag;
            }
            set
            {
                modificationFlag = value;
                this.modFlagNode.InnerText = modificationFlag;
                this.xmlDoc.Save(filePath);
            }
        }
        #endregion

        #region Constructor
        public DtmCatalogInfoFile()
        {
            StringBuilder file = new StringBuilder(ApplicationPaths.ApplicationDataPath);
            file.Append("\\");
            file.Append("DTMCatalogInfo.xml");
            this.filePath = file.ToString();

            // The file must exist before Load, which throws on a missing file; filePath has to be
            // set first because CreateDtmCatalogInfoFile saves to it.
            if (new FileInfo(filePath).Exists == false)
            {
                CreateDtmCatalogInfoFile();
            }

            this.xmlDoc = new XmlDocument();
            this.xmlDoc.Load(this.filePath);

         
            this.modCommentNode = this.xmlDoc.SelectSingleNode("//ModificationComment");
            this.modFlagNode = this.xmlDoc.SelectSingleNode("//ModificationFlag");
        }
        #endregion

        #region private methods
        private void CreateDtmCatalogInfoFile()
        {
            XmlDocument doc = new System.Xml.XmlDocument();

            // Create a empty xml node.
            doc.LoadXml("<Info></Info>");

            // Create and insert a XML declaration.
            XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", System.Text.Encoding.UTF8.WebName, null);
            XmlElement root = doc.DocumentElement;
            doc.InsertBefore(declaration, root);

            // Create and insert ModificationComment 
            XmlElement modCommentNode = doc.CreateElement("ModificationComment");
            root.AppendChild(modCommentNode);
            

            // Create and insert ModificationFlag
            XmlElement modFlagNode = doc.CreateElement("ModificationFlag");
            root.AppendChild(modFlagNode);

            // Save the document to a file.
            doc.Save(filePath);
        }
        #endregion
    }
}
