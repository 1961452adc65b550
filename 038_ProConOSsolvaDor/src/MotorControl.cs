using System.Iec61131Lib;

namespace ProConOS_solvaDor
{
    /// <summary>
    /// The class containing the body of the MotorControl program. The data is
    /// described in the IEC 61131-3 source code and is fix during the projects lifetime.
    /// </summary>
    [PROGRAM]
    public class MotorControl
    {
        [FUNCTION_BLOCK]
        public CTU Motor_Count;

        [FUNCTION_BLOCK]
        public TON M_Time;

        /// <summary>
        /// Initializes the MotorControl program.
        /// </summary>
        public void __Init()
        {
            this.Motor_Count.__Init();
            this.M_Time.__Init();
        }

        /// <summary>
        /// Resets the MotorControl program.
        /// </summary>
        public void __RInit()
        {
        }

        /// <summary>
        /// The partial constructor of the MotorControl class.
        /// </summary>
        public void rctor()
        {
        }

        /// <summary>
        /// The body of the IEC 61131-3 MotorControl program.
        /// </summary>
        public void __Process()
        {
            this.Motor_Count.CU = ResGlobalVars.Motor_Start;
            // Motor is reset-input from the previous scan, so while the motor runs the counter is
            // held at zero; once the motor switches off it counts presses again.
            this.Motor_Count.RESET = ResGlobalVars.Motor;
            this.Motor_Count.PV = (short)3;
            this.Motor_Count.__Process();
            ResGlobalVars.Pressed = this.Motor_Count.CV;
            if (this.Motor_Count.Q)
            {
                // Latched on; only the timer or emergency stop clears it.
                ResGlobalVars.Motor = true;
            }
            this.M_Time.IN = ResGlobalVars.Motor;
            this.M_Time.PT = (uint)20000;
            this.M_Time.__Process();
            ResGlobalVars.Actual_Time = this.M_Time.ET;
            // After PT = 20000 ms of Motor true, Q switches the motor off; IN then goes false next
            // scan, resetting ET.
            if (this.M_Time.Q)
            {
                ResGlobalVars.Motor = false;
            }
            // Checked last so an emergency stop overrides any switch-on made earlier in the same
            // scan.
            if (ResGlobalVars.Emergency_Stop)
            {
                ResGlobalVars.Motor = false;
            }
        }
    }
}
