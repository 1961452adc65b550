/*
 * Holds the look of the engineering step bar as XML attributes: button flat style, icon and text
 * alignment, button size and indent, a background gradient and a background image with its layout.
 * Each property reads and writes one private field, and that field's initializer supplies the
 * default. The two gradient colors are not written directly; string proxy properties convert them
 * to and from text with the Color type converter, and only these proxies reach the XML.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRootAttribute("EngineeringStepControl")]
    public class SyritiaEngineeringStepBarConfiguration : SyritiaComponentConfiguration
    {
        #region member and properties

        /// <summary>Flat Style for the buttons.</summary>
        [XmlAttribute("FlatStyle")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Flat Style for the buttons.")]
        [DefaultValue(FlatStyle.Standard)]
        public FlatStyle FlatStyle
        {
            get { return flatStyle; }
            set { flatStyle = value; }
        }

        /// <summary>Alignment for the button icons.</summary>
        [XmlAttribute("IconAlignment")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Alignment for the button icons.")]
        [DefaultValue(ContentAlignment.TopCenter)]
        public ContentAlignment IconAlignment
        {
            get { return iconAlignment; }
            set { iconAlignment = value; }
        }


        /// <summary>Alignment for the text.</summary>
        [XmlAttribute("TextAlignment")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Alignment for the text.")]
        [DefaultValue(ContentAlignment.BottomCenter)]
        public ContentAlignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value; }
        }


        /// <summary>Width of the buttons.</summary>
        [XmlAttribute("Width")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Width of the buttons.")]
        [DefaultValue(64)]
        public int Width
        {
            get { return xSize; }
            set { xSize = value; }
        }


        /// <summary>Height of the buttons.</summary>
        [XmlAttribute("Height")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Height of the buttons.")]
        [DefaultValue(64)]
        public int Height
        {
            get { return ySize; }
            set { ySize = value; }
        }


        /// <summary>Indent width of the buttons.</summary>
        [XmlAttribute("IndentWidth")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Indent width of the buttons.")]
        [DefaultValue(2)]
        public int IndentWidth
        {
            // The indent values are stored in xIndent and yIndent and start at 2. Nothing here
            // limits their range, so negative values pass through unchanged.
            get { return xIndent; }
            set { xIndent = value; }
        }


        /// <summary>Indent Height of the buttons.</summary>
        [XmlAttribute("IndentHeight")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Indent Height of the buttons.")]
        [DefaultValue(2)]
        public int IndentHeight
        {
            get { return yIndent; }
            set { yIndent = value; }
        }


        /// <summary>Start Color of the background gradient.</summary>
        [XmlIgnore]
        public Color BackgroundGradientStartColor
        {
            // This property is marked XmlIgnore, so the XmlSerializer never writes the Color
            // struct itself; the Name property below carries its value.
            get { return backgroundGradientStartColor; }
            set { backgroundGradientStartColor = value; }
        }

        /// <summary>This property will be used to serialize and deserialize the color.</summary>
        [XmlAttribute("BackgroundGradientStartColor")]
        [Description("The name of the background gradient start color.")]
        [DefaultValue("0, 0, 0")]
        public string BackgroundGradientStartColorName
        {
            // The conversion uses the invariant culture, so the text in the XML does not depend on
            // regional settings. Reading and writing both go through the same converter instance.
            get { return colorTypeConverter.ConvertToInvariantString(backgroundGradientStartColor); }
            // If the converter cannot parse the string, its exception escapes this setter and the
            // element fails to load.
            set { backgroundGradientStartColor = (Color)colorTypeConverter.ConvertFromInvariantString(value); }
        }


        /// <summary>End Color of the background gradient.</summary>
        [XmlIgnore]
        public Color BackgroundGradientEndColor
        {
            get { return backgroundGradientEndColor; }
            set { backgroundGradientEndColor = value; }
        }

        /// <summary>This property will be used to serialize and deserialize the color.</summary>
        [XmlAttribute("BackgroundGradientEndColor")]
        [Description("The name of the background gradient end color.")]
        [DefaultValue("0, 0, 0")]
        public string BackgroundGradientEndColorName
        {
            // This is the same invariant-culture conversion as for the start color, applied to the
            // end color's field.
            get { return colorTypeConverter.ConvertToInvariantString(backgroundGradientEndColor); }
            set { backgroundGradientEndColor = (Color)colorTypeConverter.ConvertFromInvariantString(value); }
        }


        /// <summary>Background image name.</summary>
        [XmlAttribute]
        [Description("The name of the background image.")]
        [DefaultValue("")]
        public string BackgroundImageName
        {
            get { return backgroundImageName; }
            set { backgroundImageName = value; }
        }


        /// <summary>Layout of the background image.</summary>
        [XmlAttribute]
        [Description("The layout of the background image.")]
        [DefaultValue(ImageLayout.Tile)]
        public ImageLayout BackgroundImageLayout
        {
            get { return backgroundImageLayout; }
            set { backgroundImageLayout = value; }
        }
        #endregion member and properties

        /// <summary>
        /// This is a field initializer, so the converter exists before any setter runs, including
        /// setters the XmlSerializer calls while reading. Both Name proxies depend on it.
        /// </summary>
        private TypeConverter colorTypeConverter = TypeDescriptor.GetConverter(typeof(Color));
        private ContentAlignment iconAlignment = ContentAlignment.TopCenter;
        private ContentAlignment textAlignment = ContentAlignment.BottomCenter;
        private FlatStyle flatStyle = FlatStyle.Standard;
        /// <summary>
        /// These initializers must stay equal to the DefaultValue attributes above. The
        /// XmlSerializer skips a value equal to its attribute, and on reading the field keeps its
        /// initializer, so a mismatch would change the value after a round trip.
        /// </summary>
        private int xSize = 64;
        private int ySize = 64;
        private int xIndent = 2;
        private int yIndent = 2;
        /// <summary>
        /// Black is the starting value for both gradient ends, so the two colors begin equal until
        /// configured.
        /// </summary>
        private Color backgroundGradientStartColor = Color.Black;
        private Color backgroundGradientEndColor = Color.Black;
        private string backgroundImageName = "";
        private ImageLayout backgroundImageLayout = ImageLayout.Tile;
    }
}
