using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

namespace Syritia.StandardUI
{
	/// <summary>
	/// This configuration store several settings that are related to the layout.
	/// </summary>
	/// <seealso cref="StandardUIForm"/>
	[XmlRoot("LayoutSettings")]
	public class LayoutConfiguration : SyritiaComponentConfiguration
	{
		private bool showControlBarCaptions = true;
		private bool fixedToolbars = true;
		private const string defaultSelectedVisualStyle = "Default";
		private string selectedVisualStyle = defaultSelectedVisualStyle;
		private string backgroundImageFileName;
		private ImageLayout backgroundImageLayout = ImageLayout.Center;
		private System.Drawing.Color mdiBackgroundColor = System.Drawing.Color.Empty;

		/// <summary>
		/// Constructor for LayoutConfiguration.
		/// </summary>
		public LayoutConfiguration() :
			base()
		{
		}

		#region Properties
        /// <summary>
        /// Indicates whether to show control bar captions.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        [Description("Show caption for control bars.")]
        public bool ShowControlBarCaptions
        {
            get { return this.showControlBarCaptions; }
            set { this.showControlBarCaptions = value; }
        }

        /// <summary>
        /// Indicates whether toolbars are fixed to only given docking position.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        [Description("Fixed toolbars.")]
        public bool FixedToolbars
        {
            get { return this.fixedToolbars; }
            set { this.fixedToolbars = value; }
        }

		/// <summary>
		/// The name of the style we used
		/// </summary>
		[XmlAttribute]
		[DefaultValue(defaultSelectedVisualStyle)]
		[Description("Definition of the layout style of the user interface")]
		public string VisualStyle 
		{
			get { return this.selectedVisualStyle; }
			set { this.selectedVisualStyle = value; }
		}

		/// <summary>
		/// The file name of the background image.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[Description("The file name of the background image.")]
		public string BackgroundImageFileName
		{
			get { return this.backgroundImageFileName; }
			set { this.backgroundImageFileName = value; }
		}

		/// <summary>
		/// The layout of the background image.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(ImageLayout.Center)]
		[Description("The layout of the background image.")]
		public ImageLayout BackgroundImageLayout
		{
			get { return this.backgroundImageLayout; }
			set { this.backgroundImageLayout = value; }
		}

		/// <summary>
		/// The background color of the MDI area.
		/// </summary>
		[XmlAttribute("MdiBackgroundColor")]
		[Description("The background color of the MDI area.")]
		public string MdiBackgroundColorName
		{
			get 
			{
				TypeConverter converter = TypeDescriptor.GetConverter(
					typeof(System.Drawing.Color));
				// Invariant conversion keeps the stored text independent of the user's culture.
				// Color.Empty is written and read back as an empty string.
				return converter.ConvertToInvariantString(mdiBackgroundColor);
			}
			set 
			{
				string colorName = value;
				TypeConverter converter = TypeDescriptor.GetConverter(
					typeof(System.Drawing.Color));
				mdiBackgroundColor = (System.Drawing.Color)converter.ConvertFromInvariantString(colorName);
			}
		}

		/// <summary>
		/// The background color of the MDI area.
		/// </summary>
		[XmlIgnore]
		public System.Drawing.Color MdiBackgroundColor
		{
			get { return this.mdiBackgroundColor; }
			set { this.mdiBackgroundColor = value; }
		}
		#endregion
	}
}
