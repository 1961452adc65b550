using System.Xml.Serialization;

namespace Syritia.Solvador.Common.Sfc
{
	//Helper class for SFC file format
	class HelperClass
	{
		/// <summary>
		/// These are the seed and the multiplier used by every SFC GetHashCode. Changing either one
		/// changes every stored hash.
		/// </summary>
		public const int HashStart = 17;
		public const int HashMultiplier = 59;
	} //End of Class HelperClass
}
