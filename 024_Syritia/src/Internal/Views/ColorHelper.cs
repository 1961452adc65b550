using System.Drawing;

namespace Syritia.Internal.Views
{
	/// <summary>
	/// A helper class for common color calculation methods.
	/// </summary>
	internal static class ColorHelper
	{
		/// <summary>
		/// Calculates a merge of two given colors with the given transparency.
		/// </summary>
		/// <param name="front">Color with a transparency.</param>
		/// <param name="back">Pure back color.</param>
		/// <param name="alpha">Transparency of the front color.</param>
		public static Color CalculateColor(Color front, Color back, int alpha)
		{
			// The alpha of both input colours is dropped, so only the alpha argument weights the
			// blend. For example, alpha 128 over red 255 and back red 0 gives 255*128/255 = 128.
			Color frontColor = Color.FromArgb(255, front);
			Color backColor = Color.FromArgb(255, back);

			float frontRed = frontColor.R;
			float frontGreen = frontColor.G;
			float frontBlue = frontColor.B;

			float backRed = backColor.R;
			float backGreen = backColor.G;
			float backBlue = backColor.B;

			float fRed = frontRed * alpha / 255f + backRed * ((255 - alpha) / 255f);
			float fGreen = frontGreen * alpha / 255f + backGreen * ((255 - alpha) / 255f);
			float fBlue = frontBlue * alpha / 255f + backBlue * ((255 - alpha) / 255f);

			// Casting truncates rather than rounds, so 127.9 becomes 127.
			byte nRed = (byte)fRed;
			byte nGreen = (byte)fGreen;
			byte nBlue = (byte)fBlue;

			return Color.FromArgb(255, nRed, nGreen, nBlue);
		}
	}
}
