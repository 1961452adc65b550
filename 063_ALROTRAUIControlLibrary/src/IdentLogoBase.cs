using System.Drawing;
using System.Windows.Forms;

namespace ALROTRA.UIControlLibrary
{
	/// <summary>
	/// The logo at the right edge of an identification panel; it takes the size of its image.
	/// </summary>
	public class IdentLogoBase : PictureBox
	{
		public IdentLogoBase(Image image)
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			UpdateStyles();
			BackColor = Color.Transparent;
			Margin = Padding.Empty;
			Dock = DockStyle.Right;
			SizeMode = PictureBoxSizeMode.AutoSize;
			Image = image;
		}
	}
}
