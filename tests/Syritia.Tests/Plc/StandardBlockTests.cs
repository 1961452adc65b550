/*
 * Calls IEC 61131-3 standard function blocks directly, as the runtime would on each cycle. Each
 * test calls __Init once, then sets inputs and calls __Process for each simulated cycle before
 * checking the outputs. The timer test sleeps in real time, so its result depends on elapsed
 * milliseconds.
 */
using System.Iec61131Lib;
using System.Threading;
using Xunit;

namespace Syritia.Tests.Plc
{
    public class StandardBlockTests
    {
        [Fact]
        public void TonDelaysQByPtAndResetsWithIn()
        {
            var ton = new TON();
            ton.__Init();
            ton.IN = true;
            // PT is in milliseconds; after 80 ms ET stops at PT (50) and Q is set, and dropping IN
            // clears both.
            ton.PT = 50;
            ton.__Process();
            Assert.False(ton.Q);
            Thread.Sleep(80);
            ton.__Process();
            Assert.True(ton.Q);
            Assert.Equal(50u, ton.ET);
            ton.IN = false;
            ton.__Process();
            Assert.False(ton.Q);
            Assert.Equal(0u, ton.ET);
        }

        [Fact]
        public void CtuCountsRisingEdgesUntilReset()
        {
            var ctu = new CTU();
            ctu.__Init();
            ctu.PV = 2;
            // Only rising edges count: the first and fourth calls, so CV reaches 2 = PV and Q
            // turns true; the second true is held, not counted.
            foreach (bool cu in new[] { true, true, false, true })
            {
                ctu.CU = cu;
                ctu.__Process();
            }
            Assert.Equal(2, ctu.CV);
            Assert.True(ctu.Q);
            ctu.RESET = true;
            ctu.__Process();
            Assert.Equal(0, ctu.CV);
            Assert.False(ctu.Q);
        }

        [Fact]
        public void CtudCountsBothWaysLoadsAndResets()
        {
            var ctud = new CTUD();
            ctud.__Init();
            ctud.PV = 3;
            ctud.LOAD = true;
            ctud.__Process();
            Assert.Equal(3, ctud.CV);
            Assert.True(ctud.QU);
            ctud.LOAD = false;
            // CD's edge takes CV from 3 to 2; the later rising edges of CU and CD in the same call
            // cancel out, so CV stays 2.
            ctud.CD = true;
            ctud.__Process();
            Assert.Equal(2, ctud.CV);
            ctud.CD = false;
            ctud.__Process();
            ctud.CU = true;
            ctud.CD = true;
            ctud.__Process();
            Assert.Equal(2, ctud.CV);
            // With RESET and LOAD both set, RESET wins, so CV becomes 0 and QD is true.
            ctud.RESET = true;
            ctud.LOAD = true;
            ctud.__Process();
            Assert.Equal(0, ctud.CV);
            Assert.True(ctud.QD);
        }

        [Fact]
        public void RsHoldsItsStateAndResetWins()
        {
            var rs = new RS();
            rs.__Init();
            // Q1 stays set after SET drops; with SET and RESET1 both true, reset wins.
            rs.SET = true;
            rs.__Process();
            rs.SET = false;
            rs.__Process();
            Assert.True(rs.Q1);
            rs.SET = true;
            rs.RESET1 = true;
            rs.__Process();
            Assert.False(rs.Q1);
        }
    }
}
