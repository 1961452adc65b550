/*
 * Bold, transparent, auto-sizing label in the shared text colour, for the identification area; the
 * text constructor runs the styling constructor first.
 */
using System.Windows.Forms;
using System.Drawing;
namespace ALROTRA.UIControlLibrary
{
	public class IdentLabel : Label
	{
		public IdentLabel(string text)
            : this()
        {
            this.Text = text;
        }

        public IdentLabel()
        {
            Font = new Font(Konstanten.basisFont.FontFamily, Konstanten.basisFont.Size * 1.0F, FontStyle.Bold);
            // The transparent-background style must be enabled before BackColor is set to
            // Transparent, or WinForms rejects the colour.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();
            BackColor = Color.Transparent;
            ForeColor = Konstanten.colorText;
            AutoSize = true;
            this.UseCompatibleTextRendering = false;
            Margin = new Padding(0,5,0,0);

            // Height is capped at the preferred height for the bold font, so the label stays one
            // line tall while the width limit is unchanged.
            this.MaximumSize = new System.Drawing.Size(this.MaximumSize.Width, PreferredHeight);
        }
	}
}
