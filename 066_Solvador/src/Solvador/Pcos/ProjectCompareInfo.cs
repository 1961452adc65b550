/*
 * Sets the shared project-compare availability flag from whether the image file "cocrc.zip"
 * exists, checking on construction and again in Epilog.
 */
using Nordetra.Common;
using Solvador.Common;

namespace Solvador.Pcos
{
	public class ProjectCompareInfo : NordetraNonGeneric
	{
		public ProjectCompareInfo() 
		{
			UpdateProjectCompareData();
		}

		private void UpdateProjectCompareData()
		{
			// Resetting to False first lets a later check clear the flag once the file is gone.
			Pcosm.PCOSAttribute.IsProjectCompareDataAvailable = PCOSFlags.False;
			if (Nordetra.Common.Helper.ImageFileExist("cocrc.zip"))
			{
				Pcosm.PCOSAttribute.IsProjectCompareDataAvailable = PCOSFlags.True;
			}
		}

		public override void Epilog(object o)
		{
			UpdateProjectCompareData();
		}
	}
}
