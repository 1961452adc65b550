using System;
using System.Xml.Serialization;


using Syritia.Components;

using System.ComponentModel;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for factories
    /// </summary>
    [XmlRoot("Factory")]
    public class EditorFactoryConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields

        private string  documentTypes = "";
        private static readonly char[] spaceDelim = new char[] { ' ' };
        private string  componentName    = "";

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public EditorFactoryConfiguration() : base()
        {
        }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// The DocumentType of this editor factory. (case insensitive)
        /// </summary>
        [XmlAttribute()]
        [Description("Space separated list of document types the factory can handle e.g. 'text/html .cs .st'.")]
        [SyritiaConfigurationKey()]
        public string DocumentTypes
        {
            get { return this.documentTypes; }
            set { this.documentTypes = value; }
        }

        /// <summary>
        /// The full qualified Classname of this editor factory.
        /// </summary>
        [XmlAttribute()]
        [Description("Component that implements the editor factory (IEditorFactory).")]
        [SyritiaConfigurationKey()]
        public string ComponentName
        {
            get { return this.componentName; }
            set { this.componentName = value; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Gets the array of document type strings
        /// </summary>
        public string[] GetDocumentTypeArray()
        {
            // Only single spaces separate types. Double spaces produce empty entries, and an empty
            // string gives one empty entry. For example, "a  b" gives {"a", "", "b"}.
            return documentTypes.Split(spaceDelim);
        }


        /// <summary>
        /// Gets the string representation of the editor factory.
        /// </summary>
        /// <returns>sring representation</returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(ComponentName))
            {
                return base.ToString();
            }
            else
            {
                return (ComponentName);
            }
        }
        #endregion Public Methods
    }
}
