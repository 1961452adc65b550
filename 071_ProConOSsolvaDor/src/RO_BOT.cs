/*
 * Runs two separate ROBOT instances each cycle, feeding each its own range and claw globals and
 * publishing its X, Y and Z results back to matching globals.
 */
namespace ProConOS_solvaDor
{
    [System.Iec61131Lib.PROGRAM]
    public class RO_BOT
    {
        [System.Iec61131Lib.FUNCTION_BLOCK]
        public ROBOT ROBOT_1 = new ROBOT();

        [System.Iec61131Lib.FUNCTION_BLOCK]
        public ROBOT ROBOT_2 = new ROBOT();

        /// <summary>
        /// Each lifecycle method forwards to ROBOT_1, then ROBOT_2.
        /// </summary>
        public void __Init()
        {
            ROBOT_1.__Init();
            ROBOT_2.__Init();
        }

        public void __RInit()
        {
            ROBOT_1.__RInit();
            ROBOT_2.__RInit();
        }

        public void rctor()
        {
            ROBOT_1.rctor();
            ROBOT_2.rctor();
        }

        public void __Process()
        {
            // Inputs are set before the instance runs and outputs read after, so the published
            // coordinates reflect this cycle's inputs.
            ROBOT_1.ROBOT_RANGE_POS_1 = ResGlobalVars.R_R_POS_1;
            ROBOT_1.ROBOT_RANGE_NEG_1 = ResGlobalVars.R_R_NEg_1;
            ROBOT_1.ADD_ARM = ResGlobalVars.CLAW_1;
            ROBOT_1.__Process();
            ResGlobalVars.R_X_1 = ROBOT_1.ROBOT_X;
            ResGlobalVars.R_Y_1 = ROBOT_1.ROBOT_Y;
            ResGlobalVars.R_Z_1 = ROBOT_1.ROBOT_Z;
            // ROBOT_2 repeats the same steps with the second set of globals.
            ROBOT_2.ROBOT_RANGE_POS_1 = ResGlobalVars.R_R_POS_2;
            ROBOT_2.ROBOT_RANGE_NEG_1 = ResGlobalVars.R_R_NEg_2;
            ROBOT_2.ADD_ARM = ResGlobalVars.CLAW_2;
            ROBOT_2.__Process();
            ResGlobalVars.R_X_2 = ROBOT_2.ROBOT_X;
            ResGlobalVars.R_Y_2 = ROBOT_2.ROBOT_Y;
            ResGlobalVars.R_Z_2 = ROBOT_2.ROBOT_Z;
        }
    }
}
