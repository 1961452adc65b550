/*
 * Drives four blinking flags in M1_5.m1_5 (1 s, 2 s, 5 s and 10 s) from the elapsed-time steps
 * passed to Maintain. Start sets all four flags to 1 and arms a reload. The next Maintain call,
 * made while M2_1.m2_1.DisableClockPulse is 0, only loads the four counters. Later calls subtract
 * the elapsed time and flip a flag each time its half-period runs out. Stop disarms the reload and
 * clears all flags. While DisableClockPulse is nonzero, the counters and flags stay frozen.
 */
namespace Solvador.Pcos
{
    public static class ClockPulse
    {
        /// <summary>
        /// This is a half-period: a flag flips each time its counter expires, so one full on/off
        /// cycle takes twice this value, and elapsedTime must use the same units.
        /// </summary>
        private const uint Timer1sPeriod = 500000;//500ms = 50% Duty cycle
        private const uint Timer2sPeriod = Timer1sPeriod + Timer1sPeriod;
        private const uint Timer5sPeriod = Timer2sPeriod + Timer2sPeriod + Timer1sPeriod;
        private const uint Timer10sPeriod = Timer5sPeriod + Timer5sPeriod;
        private static bool isStarting;
        private static uint counter1s;
        private static uint counter2s;
        private static uint counter5s;
        private static uint counter10s;

        public static void Start()
        {
            M1_5.m1_5.ClockPulse1s = 1;
            M1_5.m1_5.ClockPulse2s = 1;
            M1_5.m1_5.ClockPulse5s = 1;
            M1_5.m1_5.ClockPulse10s = 1;
            isStarting = true;
        }

        public static void Stop()
        {
            isStarting = false;
            M1_5.m1_5.ClockPulse1s = 0;
            M1_5.m1_5.ClockPulse2s = 0;
            M1_5.m1_5.ClockPulse5s = 0;
            M1_5.m1_5.ClockPulse10s = 0;
        }

        public static void Maintain(uint elapedTime)
        {
            //Ref M1_5
            if (M2_1.m2_1.DisableClockPulse == 0)
            {
                if (isStarting)
                {
                    counter1s = Timer1sPeriod;
                    counter2s = Timer2sPeriod;
                    counter5s = Timer5sPeriod;
                    counter10s = Timer10sPeriod;
                    isStarting = false;
                }
                else
                {
                    Maintain(ref M1_5.m1_5.ClockPulse1s, ref counter1s, Timer1sPeriod, elapedTime);
                    Maintain(ref M1_5.m1_5.ClockPulse2s, ref counter2s, Timer2sPeriod, elapedTime);
                    Maintain(ref M1_5.m1_5.ClockPulse5s, ref counter5s, Timer5sPeriod, elapedTime);
                    Maintain(ref M1_5.m1_5.ClockPulse10s, ref counter10s, Timer10sPeriod, elapedTime);
                }
            }
        }

        /// <summary>
        /// Example with period 500000: counter 300000 minus elapsedTime 800000 gives -500000. The
        /// loop toggles once and reaches 0, toggles again and ends at 500000, so the flag is back
        /// where it started.
        /// </summary>
        private static void Maintain(ref byte clockPulse, ref uint counterValue, uint period, uint elapsedTime)
        {
            int newValue = (int)counterValue;
            newValue -= (int)elapsedTime;
            while (newValue <= 0)
            {
                clockPulse = Toggle(clockPulse);
                // A single step longer than a whole period toggles once per period passed, so the
                // remaining count is always positive.
                newValue += (int)period;
            }
            counterValue = (uint)newValue;
        }

        private static byte Toggle(byte value)
        {
            if (value == 0)
            {
                return 1;
            }
            return 0;
        }

    }
}
