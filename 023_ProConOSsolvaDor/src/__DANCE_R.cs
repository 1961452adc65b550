using System.Iec61131Lib;

namespace ProConOS_solvaDor
{
    [TASK]
    public class __DANCE_R
    {
        public static Solvador.Pcos.Task __SolvadorObj;
        /// <summary>
        /// Static, so all task instances share this one program; it must be assigned before any
        /// method below runs.
        /// </summary>
        [PROGRAM]
        public static RO_BOT VISU;

        //initialization of every variable in every POU
        public void __Init()
        {
            VISU.__Init();
        }
        public void __RInit()
        {
            VISU.__RInit();
        }
        public void rctor()
        {
            VISU.rctor();
        }
        // process every POU in program (makes up one cycle)
        public void __Process()
        {
            VISU.__Process();
        }

    }

}
