/*
 * Drives the clock pulses by hand with elapsed-time steps and checks the pulse flags in M1_5. The
 * steps act as microseconds, and each pulse toggles once per half period, carrying any overshoot
 * into the next step. The collection keeps these tests apart from other users of the runtime's
 * static state.
 */
using Solvador.Pcos;
using Xunit;

namespace Syritia.Tests.Plc
{
    [Collection("Plc runtime")]
    public class ClockPulseTests
    {
        [Fact]
        public void PulsesToggleEveryHalfPeriodAndCarryTheOvershoot()
        {
            ClockPulse.Start();
            ClockPulse.Maintain(0);
            Assert.Equal(1, M1_5.m1_5.ClockPulse1s);

            // 600000 passes one 500000 half period, so the 1 s pulse drops and 100000 carries
            // over; 399999 more makes 499999, so there is no toggle yet; 1 more reaches 500000 and
            // it toggles back.
            ClockPulse.Maintain(600000);
            Assert.Equal(0, M1_5.m1_5.ClockPulse1s);
            Assert.Equal(1, M1_5.m1_5.ClockPulse2s);
            ClockPulse.Maintain(399999);
            Assert.Equal(0, M1_5.m1_5.ClockPulse1s);
            ClockPulse.Maintain(1);
            Assert.Equal(1, M1_5.m1_5.ClockPulse1s);
            Assert.Equal(0, M1_5.m1_5.ClockPulse2s);

            // With DisableClockPulse set, even a 5 s step leaves the pulse unchanged.
            M2_1.m2_1.DisableClockPulse = 1;
            ClockPulse.Maintain(5000000);
            Assert.Equal(1, M1_5.m1_5.ClockPulse1s);
            M2_1.m2_1.DisableClockPulse = 0;

            ClockPulse.Stop();
            Assert.Equal(0, M1_5.m1_5.ClockPulse1s + M1_5.m1_5.ClockPulse10s);
        }

        [Fact]
        public void AStepOfSeveralHalfPeriodsTogglesOncePerHalfPeriod()
        {
            ClockPulse.Start();
            ClockPulse.Maintain(0);
            // 1200000 is two half periods plus 200000, so the pulse toggles twice back to 1;
            // 300000 more completes the next 500000.
            ClockPulse.Maintain(1200000);
            Assert.Equal(1, M1_5.m1_5.ClockPulse1s);
            ClockPulse.Maintain(300000);
            Assert.Equal(0, M1_5.m1_5.ClockPulse1s);
            ClockPulse.Stop();
        }
    }
}
