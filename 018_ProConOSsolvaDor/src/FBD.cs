using System.Iec61131Lib;
using Solvador;

namespace ProConOS_solvaDor
{
    [PROGRAM]
    public  class FBD
    {
        public bool Reset;
        public bool Load;
        #region OPCAttribute
        /// <summary>
        /// Exposed over OPC so remote monitoring can read the counter outputs.
        /// </summary>
        [OPC]
        public bool CD_output_temp;
        [OPC]
        public bool CU_output_level;
        [OPC]
        public bool CD_output_level;
        #endregion


        #region FB_Instance
        [FUNCTION_BLOCK]
        public CTUD CTUD_1;
        [FUNCTION_BLOCK]
        public CTUD CTUD_2;
        [FUNCTION_BLOCK]
        public DRAIN DRAIN_1;
        #endregion


        #region SIM_TLC
        [FUNCTION_BLOCK]
        public TLC TEMP_SIM;
        [FUNCTION_BLOCK]
        public TLC LEVEL_SIM;
        [FUNCTION_BLOCK]
        public TLC TLC_Level;
        [FUNCTION_BLOCK]
        public TLC TLC_Temp;
        #endregion
        [FUNCTION_BLOCK]
        public CON_TEXT CON_TEXT_1;
        [FUNCTION_BLOCK]
        public CON_STRU CON_STRU_1;

        /// <summary>
        /// Scratch flags for intermediate values between blocks; they are not initialised here.
        /// </summary>
        public bool __temp_1;
        public bool __temp_2;

        /// <summary>
        /// Initialises every function block instance, the two counters included, before the program
        /// body runs.
        /// </summary>
        public void __Init()
        {
            CTUD_1.__Init();
            CTUD_2.__Init();
            DRAIN_1.__Init();
            TEMP_SIM.__Init();
            LEVEL_SIM.__Init();
            TLC_Level.__Init();
            TLC_Temp.__Init();
            CON_TEXT_1.__Init();
            CON_STRU_1.__Init();
        }



        /// <summary>
        /// CTUD_1 and CTUD_2 are left out of this restart initialisation and out of rctor, so only
        /// the other seven blocks are re-initialised here; the counters get set up only through
        /// __Init.
        /// </summary>
        public void __RInit()
        {
            DRAIN_1.__RInit();
            TEMP_SIM.__RInit();
            LEVEL_SIM.__RInit();
            TLC_Level.__RInit();
            TLC_Temp.__RInit();
            CON_TEXT_1.__RInit();
            CON_STRU_1.__RInit();
        }


        public void rctor()
        {
            DRAIN_1.rctor();
            TEMP_SIM.rctor();
            LEVEL_SIM.rctor();
            TLC_Level.rctor();
            TLC_Temp.rctor();
            CON_TEXT_1.rctor();
            CON_STRU_1.rctor();
        }


        /// <summary>
        /// Simulates the container: the level counter CTUD_1 steps up while the intake is open and
        /// down while the drain is open, the temperature counter CTUD_2 steps up while the heater is
        /// on and down while it is off. A count input is true only every second cycle, so that the
        /// counter sees its edges. The level is the count times SIMLEVEL_MUL; Load fills the
        /// container to Level_Max at once and Reset empties it.
        /// </summary>
        public void __Process()
        {
            CU_output_level = ResGlobalVars.Intake_Q & !CU_output_level;
            CD_output_level = ResGlobalVars.Drain_Q & !CD_output_level;
            CTUD_1.CU = CU_output_level;
            CTUD_1.CD = CD_output_level;
            CTUD_1.RESET = Reset;
            CTUD_1.LOAD = Load;
            CTUD_1.PV = (short)(ResGlobalVars.Level_Max / ResGlobalVars.SIMLEVEL_MUL);
            CTUD_1.__Process();
            ResGlobalVars.Level = (short)(CTUD_1.CV * ResGlobalVars.SIMLEVEL_MUL);

            ResGlobalVars.CU_output_temp = ResGlobalVars.Heater_Q & !ResGlobalVars.CU_output_temp;
            CD_output_temp = !ResGlobalVars.Heater_Q & !CD_output_temp;
            CTUD_2.CU = ResGlobalVars.CU_output_temp;
            CTUD_2.CD = CD_output_temp;
            CTUD_2.RESET = Reset;
            CTUD_2.LOAD = Load;
            CTUD_2.PV = ResGlobalVars.SIMTEMP_MAX;
            CTUD_2.__Process();
            ResGlobalVars.Temp = CTUD_2.CV;
        }


    }
}
