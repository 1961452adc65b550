using System;

namespace Solvador.Pcos
{
    public class ProjectInfo : NordetraNonGeneric
    {
        /*
             * M1_5 ProjectInfo - state information about project
             * 
             * Byte interpretation.
             * Bit 0: Proj compare data (CoCrc) available (project was loaded into NORDETRA via project.zip)
             * Bit 1: Proj source data (CO and TST files) available (project was loaded into NORDETRA via project.zip)
             */
        public ProjectInfo()
        {
            UpdateProjectInformation();
        }

        private void UpdateProjectInformation()
        {
            UpdateProjectCompareData();
            UpdateProjectSign();
        }

        private void UpdateProjectCompareData()
        {
            M1_5.m1_5.IsProjectCompareDataAvailable = 0;
            // Bit 0 is set only when the compare archive is present in the image; bit 1 is not set
            // here.
            if (Helper.ImageFileExist("cocrc.zip"))
            {
                M1_5.m1_5.IsProjectCompareDataAvailable = 1;
            }
        }

        private void UpdateProjectSign()
        {
            M1_6.m1_6.ProjectSign = 0;
            Environment.ImageHeader imgHeader = default(Environment.ImageHeader);
            Environment.GetImageHeader(out imgHeader);
            if (imgHeader.IsValid)
            {
                ulong codeSign = imgHeader.CodeSign;
                ulong metaSign = imgHeader.MetaSign;

                // The code signature goes in the high 32 bits; metaSign is ORed in without a mask,
                // so any bits above 32 would overlap it.
                M1_6.m1_6.ProjectSign = (codeSign << 32) | metaSign;
            }
        }

        public override void Epilog(object o)
        {
            // Refreshes the flags after each run so that a changed image is reported.
            UpdateProjectInformation();
        }
    }
}
