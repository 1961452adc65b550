/*
 * Shared text and background colours and a base font for these controls.
 */
using System.Drawing;

namespace ALROTRA.UIControlLibrary
{
    public class Konstanten
    {
        public static readonly Color colorText = Color.FromArgb(65, 74, 84);
		public static readonly Color colorGroupBoxBack =Color.FromArgb(202, 205, 208);
		/// <summary>
		/// Follows the system default font; IdentLabel derives its bold font from this.
		/// </summary>
		public static readonly Font basisFont = SystemFonts.DefaultFont;
    }
}
