using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;


namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for EditorInitializers
    /// </summary>
    [XmlRoot("EditorInitializer")]
    public class EditorInitializerConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields

        private string  documentType     = "";
        private string  componentName    = "";
        /// <summary>
        /// The default of 500 sits in the middle of the documented 1..1000 range. The setter does
        /// not enforce that range.
        /// </summary>
        private int     priority         = 500;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public EditorInitializerConfiguration() : base()
        {
        }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// The DocumentType of this editor initializer.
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
        [Description("Component that implements the initializer (IEditorInitializer).")]
        [SyritiaConfigurationKey()]
        public string ComponentName
        {
            get { return this.componentName; }
            set { this.componentName = value; }
        }


        /// <summary>
        /// Priority (1..1000) for the order of initialization
        /// </summary>
        [XmlAttribute()]
        [Description("Gets or set the priority (1..1000) for the order of initialization.")]
        public int Priority
        {
            get { return this.priority; }
            set { this.priority = value; }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Gets the string representation of the editor initializer.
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
