/*
 * Holds the XML-serialized settings of a control bar, adding a fixed-layout flag and a docking
 * side on top of the base configuration. Docking defaults to Left and layout defaults to movable.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;

using Syritia.UIFramework;

namespace Syritia.StandardUI
{
	[XmlRoot("ControlBar")]
	public class StandardUIControlBarConfiguration : ControlBarConfiguration
	{
		private bool fixedLayout = false;
		private DockStyle dock = DockStyle.Left;

    public StandardUIControlBarConfiguration()
		{
		}
		
		/// <summary>
		/// Builds the new form from an older configuration object; the two new settings keep their
		/// defaults.
		/// </summary>
		internal StandardUIControlBarConfiguration(ControlBarConfiguration obsoleteConfiguration) : base(obsoleteConfiguration)
		{
		}
		
		[XmlAttribute()]
		[DefaultValue(DockStyle.Left)]
		[Description("The docking position of the control bar in fixed layout.")]
		public DockStyle DockStyle
		{
			get
			{
				return this.dock;
			}
			set
			{
				// A control bar must always dock to a side, so None is rejected, including when it
				// is read from an XML attribute.
				if (value==DockStyle.None)
				{
					throw new System.NotSupportedException("The DockStyle of a control bar must not be 'None'.");
				}

				this.dock = value;
			}
		}
		
		[XmlAttribute()]
		[DefaultValue(false)]
		[Description("Determines whether the control bars layout is fixed or the control bar is resizable and moveable.")]
		public bool FixedLayout
		{
			get
			{
				return this.fixedLayout;
			}
			set
			{
				this.fixedLayout = value;
			}
		}
	}
}
