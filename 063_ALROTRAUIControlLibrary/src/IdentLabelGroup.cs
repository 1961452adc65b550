/*
 * Shows three identification lines (device name, description, specific text) stacked top to bottom
 * in a transparent panel that sizes itself to fit. Each string property reads and writes the Text
 * of one child label, so callers change the lines only through these properties. The constructor
 * sets up the panel first, then creates the labels with placeholder text and adds them inside a
 * suspended layout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ALROTRA.UIControlLibrary
{
	public class IdentLabelGroup : FlowLayoutPanel
	{
		public string DeviceName
		{
			get { return m_deviceName.Text; }
			set { m_deviceName.Text = value; }
		}
		public string DeviceDesc
		{
			get { return m_deviceDesc.Text; }
			set { m_deviceDesc.Text = value; }
		}
		public string SpecText
		{
			get { return m_specText.Text; }
			set { m_specText.Text = value; }
		}
		private IdentLabel m_deviceName;
		private IdentLabel m_deviceDesc;
		private IdentLabel m_specText;
        public IdentLabelGroup() : base()
		{
			Dock = DockStyle.Fill;
			// Without wrapping, the top-down flow keeps all three labels in a single column.
			WrapContents = false;
			DoubleBuffered = true;
			// SupportsTransparentBackColor must be set here for the later Transparent BackColor to
			// be accepted.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
			BackColor = Color.Transparent;
			FlowDirection = FlowDirection.TopDown;
			Margin = Padding.Empty;
			Padding = new Padding(0,0,0,5);
			BorderStyle = BorderStyle.None;
			RightToLeft = RightToLeft.No;
			AutoSize = true;



			// The labels appear in the order they are added: name, description, then specific
			// text.
			SuspendLayout();

			m_deviceName = new IdentLabel("DeviceName");
			Controls.Add(m_deviceName);

			m_deviceDesc = new IdentLabel("DeviceDescription");
			Controls.Add(m_deviceDesc);

			m_specText =new IdentLabel("Device specific Text");
			Controls.Add(m_specText);


			ResumeLayout(false);
            // Layout is not run while the labels are added; PerformLayout then does a single pass
            // once all three are in place.
            PerformLayout();
			
		}
	}
}
