/*
 * Logo control showing the LogoGross resource unless another image is given.
 */
using System.Drawing;

namespace ALROTRA.UIControlLibrary
{
	public class IdentLogo : IdentLogoBase
	{
		public IdentLogo(Image image) : base(image) { }

		public IdentLogo()
            : this(Properties.Resources.LogoGross)
        {
        }
	}
}
