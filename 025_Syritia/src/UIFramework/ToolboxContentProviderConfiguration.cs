using Syritia.Components;

using System.Xml.Serialization;
using System.ComponentModel;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for Toolbox content providers
    /// </summary>
    [XmlRoot("ToolboxContentProvider")]
    public class ToolboxContentProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields

        private string documentType = "";
        private string componentName     = "";

        #endregion Private fields

        #region Constructors
        /// <summary>
        /// Ctor
        /// </summary>
        public ToolboxContentProviderConfiguration() : base()
        {
        }
        #endregion Constructors



        #region Properties

        /// <summary>
        /// The DocumentType of this this content provider.
        /// </summary>
        [XmlAttribute()]
        [Description("A document type that the initializer can handle e.g. '.fbd' or '.var'.")]
        [SyritiaConfigurationKey()]
        public string DocumentType
        {
            get { return this.documentType; }
            set { this.documentType = value; }
        }

        /// <summary>
        /// The full qualified Classname of this editor initializer.
        /// </summary>
        [XmlAttribute()]
        [Description("Class that implements the content provider (IToolboxContentProvider).")]
        [SyritiaConfigurationKey()]
        public string ClassName
        {
            // The backing field is named componentName, but this property holds the class name.
            get { return this.componentName; }
            set { this.componentName = value; }
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Gets the string representation of the content provider.
        /// </summary>
        /// <returns>sring representation</returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(ClassName))
            {
                return base.ToString();
            }
            else
            {
                return (ClassName);
            }
        }
        #endregion Public Methods
    }
}
