/*
 * Runs a five-step sequential function chart as a cyclic program. Each call to __Process first
 * evaluates transitions against the step flags frozen at the end of the previous call, then
 * snapshots the new step state, works out which actions are active, and runs their bodies. The
 * steps cycle INIT_STEP (1), then STEP2 (2), then ST_S1 (3) and ST_S2 (4) in parallel, then ST_3
 * (5), and back to INIT_STEP. TON timers, the count/Compare test and a global input gate each
 * move. __Init must run before the first __Process so that INIT_STEP is active and the timers are
 * initialised.
 */
namespace ProConOS_solvaDor
{
    using System.Iec61131Lib;

    [PROGRAM]
    public class SFC
    {
        /// <summary>
        /// Set on every scan while STEP2 is active and cleared on every scan while ST_3 is active,
        /// so it reads true from entering STEP2 until ST_3 is reached.
        /// </summary>
        public bool Branch_flag;

        public bool A_ST_S1;

        public bool A_ST_S2;

        public bool LD_VAR2;

        public bool Branch2_aktive;

        public bool Branch1_aktive;

        public bool V000;

        public bool V002;

        public bool V003;

        public bool V004;

        public bool V005;

        public bool V006;

        public bool Output2;

        public bool Output1;

        public bool Action_result;

        public bool VAR1;

        public bool VAR2;

        public bool VAR3;

        public bool VAR4;

        public bool LD_VAR1;

        public bool ACTIO_FBD_1;

        public bool ACTIO_FBD_2;

        /// <summary>
        /// Incremented by the COUNTER_1 action and reset to 0 by ACTION_BLOCK_ST; the ST_3 exit
        /// transition compares it with Compare, which __Init sets to 100.
        /// </summary>
        public short count = 0;

        public short Compare;

        public uint Out = 0U;

        public uint ET1 = 0U;

        public uint ET2 = 0U;

        [FUNCTION_BLOCK]
        public TON TON_1;

        [FUNCTION_BLOCK]
        public TON TON_3;

        [FUNCTION_BLOCK]
        public TON TON_SFC;

        public short INIT_STEP__ID;

        public short STEP2__ID;

        public short ST_S1__ID;

        public short ST_S2__ID;

        public short ST_3__ID;

        /// <summary>
        /// Number of the active step. While ST_S1 and ST_S2 are both active it holds 3, because
        /// only ST_S1 writes it.
        /// </summary>
        [Solvador.OPC]
        public short SFC_AS;

        /// <summary>
        /// Value SFC_AS had at the end of the previous scan; used only to detect a step change.
        /// </summary>
        public short SFC_ASO;

        /// <summary>
        /// Step number before the last change: a move from INIT_STEP to STEP2 sets SFC_AS to 2
        /// while SFC_ASO is still 1, so this becomes 1.
        /// </summary>
        [Solvador.OPC]
        public short SFC_PS;

        /// <summary>
        /// For each step, XS is the live active flag, OLD is a copy taken after the previous scan's
        /// transitions, and FLAG marks a step left during the current scan. Transitions require OLD
        /// and not FLAG, so a step entered in this scan cannot be passed on in the same scan, and a
        /// step is left at most once per scan.
        /// </summary>
        public bool INIT_STEP__XS;

        public bool INIT_STEP__OLD;

        public bool INIT_STEP__FLAG;

        public bool STEP2__XS;

        public bool STEP2__OLD;

        public bool STEP2__FLAG;

        public bool ST_S1__XS;

        public bool ST_S1__OLD;

        public bool ST_S1__FLAG;

        public bool ST_S2__XS;

        public bool ST_S2__OLD;

        public bool ST_S2__FLAG;

        public bool ST_3__XS;

        public bool ST_3__OLD;

        public bool ST_3__FLAG;

        public bool TRANSITION2_FBD;

        public bool TRANSITION1_ST;

        /// <summary>
        /// SET latches an action independently of its step, because XA starts from SET. Of these,
        /// only BRANCH_FLAG__SET is written here: it is set in STEP2 and cleared in ST_3.
        /// </summary>
        public bool ACTION_BLOCK_FBD__SET;

        public bool ACTION_BLOCK_FBD__TS;

        public bool ACTION_BLOCK_IL__SET;

        public bool ACTION_BLOCK_IL__TS;

        public bool ACTION_BLOCK_LD__SET;

        public bool ACTION_BLOCK_LD__TS;

        public bool ACTION_BLOCK_ST__SET;

        public bool ACTION_BLOCK_ST__TS;

        public bool A_ST_S1__SET;

        public bool A_ST_S1__TS;

        public bool BRANCH_FLAG__SET;

        public bool BRANCH_FLAG__TS;

        public bool COUNTER_1__SET;

        public bool COUNTER_1__TS;

        /// <summary>
        /// On-delay timer whose input is ST_3 being active; its Q drives the COUNTER_1 action.
        /// </summary>
        [FUNCTION_BLOCK]
        public TON SFC_5;

        public bool Action_block_FBD_0;

        public bool Action_block_FBD_1;

        public bool __FIRST_CYCLE;

        /// <summary>
        /// XA means the action is active this scan, OLD is XA as of the last run of the body, and
        /// STATE records whether the body runs. The body runs while XA or OLD is true, so it runs
        /// one final time on the scan after its step ends, then OLD turns false and it stops.
        /// </summary>
        public bool ACTION_BLOCK_ST__XA;

        public bool ACTION_BLOCK_ST__OLD;

        public bool ACTION_BLOCK_ST__STATE;

        public bool ACTION_BLOCK_FBD__XA;

        public bool ACTION_BLOCK_FBD__OLD;

        public bool ACTION_BLOCK_FBD__STATE;

        public bool ACTION_BLOCK_LD__XA;

        public bool ACTION_BLOCK_LD__OLD;

        public bool ACTION_BLOCK_LD__STATE;

        public bool COUNTER_1__XA;

        public bool COUNTER_1__OLD;

        public bool COUNTER_1__STATE;

        public bool ACTION_BLOCK_IL__XA;

        public bool ACTION_BLOCK_IL__OLD;

        public bool ACTION_BLOCK_IL__STATE;

        public bool __temp_1;

        public bool __temp_2;

        public bool __temp_3;

        public bool __temp_4;

        public bool __temp_5;

        public bool __temp_6;

        public bool __temp_7;

        public bool __temp_8;

        public bool __temp_9;

        public bool __temp_10;

        public bool __temp_11;

        /// <summary>
        /// Makes INIT_STEP the initial step with SFC_AS 1, sets Compare to 100, and gives the
        /// listed contacts their start values.
        /// </summary>
        public void __Init()
        {
            this.LD_VAR2 = true;
            this.Branch2_aktive = true;
            this.Branch1_aktive = true;
            this.V000 = true;
            this.V004 = true;
            this.V005 = true;
            this.VAR1 = true;
            this.VAR3 = true;
            this.VAR4 = true;
            this.LD_VAR1 = true;
            this.Compare = 100;
            this.TON_1.__Init();
            this.TON_3.__Init();
            this.TON_SFC.__Init();
            this.SFC_AS = 1;
            this.SFC_ASO = 1;
            this.SFC_PS = 0;
            this.INIT_STEP__XS = true;
            this.INIT_STEP__OLD = true;
            this.SFC_5.__Init();
        }

        public void __RInit()
        {
        }

        public void rctor()
        {
        }

        /// <summary>
        /// One scan. Its order is fixed: transitions, then the snapshot, then the action bodies.
        /// </summary>
        public void __Process()
        {
            // False on the first call, so no transition is tested and TON_1 and TON_SFC are not
            // processed; the first scan only snapshots state and runs the actions.
            if (this.__FIRST_CYCLE)
            {
                // Divergence from STEP2 into ST_S1 and ST_S2 once TON_1 has seen STEP2 active for
                // its 10000 preset. TON_1 is fed only here, so its input drops once STEP2 is left.
                this.TON_1.IN = this.STEP2__XS;
                this.TON_1.PT = 10000U;
                this.TON_1.__Process();
                this.TRANSITION2_FBD = this.TON_1.Q;
                this.ET1 = this.TON_1.ET;
                this.__temp_1 = (this.TRANSITION2_FBD && this.STEP2__OLD) && !this.STEP2__FLAG;
                if (this.__temp_1)
                {
                    this.STEP2__XS = false;
                    this.STEP2__FLAG = true;
                    this.ST_S1__XS = true;
                    this.ST_S2__XS = true;
                }

                // Each active step writes its number. Later writes win because the transitions are
                // evaluated in this order.
                if (this.ST_S1__XS)
                {
                    this.SFC_AS = 3;
                }

                // Convergence: both ST_S1 and ST_S2 must have been active since the last scan, and
                // LD_VAR1, LD_VAR2 and A_ST_S2 must hold. A_ST_S2 is TON_3's output from ST_S2's
                // FBD action.
                this.__temp_2 = (((((this.LD_VAR1 && this.LD_VAR2) && this.A_ST_S2) && this.ST_S1__OLD) && !this.ST_S1__FLAG) && this.ST_S2__OLD) && !this.ST_S2__FLAG;
                if (this.__temp_2)
                {
                    this.ST_S1__XS = false;
                    this.ST_S1__FLAG = true;
                    this.ST_S2__XS = false;
                    this.ST_S2__FLAG = true;
                    this.ST_3__XS = true;
                }

                if (this.ST_3__XS)
                {
                    this.SFC_AS = 5;
                }

                // Returns from ST_3 to INIT_STEP when count reaches Compare or the global input
                // Input_IX0_0 is true.
                this.__temp_3 = (((this.count >= this.Compare) || ResGlobalVars.Input_IX0_0) && this.ST_3__OLD) && !this.ST_3__FLAG;
                if (this.__temp_3)
                {
                    this.ST_3__XS = false;
                    this.ST_3__FLAG = true;
                    this.INIT_STEP__XS = true;
                }

                if (this.INIT_STEP__XS)
                {
                    this.SFC_AS = 1;
                }

                // TON_SFC times INIT_STEP; its Q is the transition condition and its elapsed time
                // is copied to Out.
                this.TON_SFC.IN = this.INIT_STEP__XS;
                this.TON_SFC.PT = 10000U;
                this.TON_SFC.__Process();
                this.Out = this.TON_SFC.ET;
                this.TRANSITION1_ST = this.TON_SFC.Q;
                // This test comes after ST_3's, so an INIT_STEP entered in this scan still has OLD
                // false and must wait at least one more scan.
                this.__temp_4 = (this.TRANSITION1_ST && this.INIT_STEP__OLD) && !this.INIT_STEP__FLAG;
                if (this.__temp_4)
                {
                    this.INIT_STEP__XS = false;
                    this.INIT_STEP__FLAG = true;
                    this.STEP2__XS = true;
                }

                if (this.STEP2__XS)
                {
                    this.SFC_AS = 2;
                }

                // Records the previous step only when the active step number changed during this
                // scan.
                if (this.SFC_AS != this.SFC_ASO)
                {
                    this.SFC_PS = this.SFC_ASO;
                }

                this.SFC_ASO = this.SFC_AS;
            }

            // After this point, transitions are tested on the next call. Each OLD receives the
            // post-transition state and each FLAG is cleared for that call.
            this.__FIRST_CYCLE = true;
            this.INIT_STEP__ID = 1;
            this.STEP2__ID = 2;
            this.ST_S1__ID = 3;
            this.ST_S2__ID = 4;
            this.ST_3__ID = 5;
            this.INIT_STEP__OLD = this.INIT_STEP__XS;
            this.INIT_STEP__FLAG = false;
            this.STEP2__OLD = this.STEP2__XS;
            this.STEP2__FLAG = false;
            this.ST_S1__OLD = this.ST_S1__XS;
            this.ST_S1__FLAG = false;
            this.ST_S2__OLD = this.ST_S2__XS;
            this.ST_S2__FLAG = false;
            this.ST_3__OLD = this.ST_3__XS;
            this.ST_3__FLAG = false;
            // Each action's activity starts from its SET latch and is then ORed with its
            // associated step's flag.
            this.ACTION_BLOCK_FBD__XA = this.ACTION_BLOCK_FBD__SET;
            this.ACTION_BLOCK_IL__XA = this.ACTION_BLOCK_IL__SET;
            this.ACTION_BLOCK_LD__XA = this.ACTION_BLOCK_LD__SET;
            this.ACTION_BLOCK_ST__XA = this.ACTION_BLOCK_ST__SET;
            this.A_ST_S1 = this.A_ST_S1__SET;
            this.COUNTER_1__XA = this.COUNTER_1__SET;
            // SFC_5 is processed on every scan, so its timing restarts whenever ST_3 is inactive.
            this.SFC_5.IN = this.ST_3__XS;
            this.SFC_5.PT = 3000U;
            this.SFC_5.__Process();
            // FBD and LD belong to ST_S2, IL to ST_3, ST to INIT_STEP, and A_ST_S1 to ST_S1.
            // COUNTER_1 depends on SFC_5's Q.
            this.ACTION_BLOCK_FBD__XA = this.ACTION_BLOCK_FBD__XA || this.ST_S2__XS;
            this.ACTION_BLOCK_IL__XA = this.ACTION_BLOCK_IL__XA || this.ST_3__XS;
            this.ACTION_BLOCK_LD__XA = this.ACTION_BLOCK_LD__XA || this.ST_S2__XS;
            this.ACTION_BLOCK_ST__XA = this.ACTION_BLOCK_ST__XA || this.INIT_STEP__XS;
            this.A_ST_S1 = this.A_ST_S1 || this.ST_S1__XS;
            this.COUNTER_1__XA = this.COUNTER_1__XA || this.SFC_5.Q;
            this.__temp_5 = this.STEP2__XS;
            if (this.__temp_5)
            {
                this.BRANCH_FLAG__SET = true;
                this.Branch_flag = true;
            }

            this.__temp_6 = this.ST_3__XS;
            if (this.__temp_6)
            {
                this.BRANCH_FLAG__SET = false;
                this.BRANCH_FLAG__TS = false;
                this.Branch_flag = false;
            }

            // Computes Action_result and holds count at 0 on each scan while INIT_STEP is active.
            this.__temp_7 = this.ACTION_BLOCK_ST__XA || this.ACTION_BLOCK_ST__OLD;
            this.ACTION_BLOCK_ST__STATE = this.__temp_7;
            if (this.__temp_7)
            {
                this.ACTION_BLOCK_ST__OLD = this.ACTION_BLOCK_ST__XA;
                this.Action_result = (this.VAR1 && this.VAR2) || this.VAR3;
                this.count = 0;
            }

            // With the __Init values VAR1 true, VAR2 false, VAR3 true and VAR4 true, FBD_0 is
            // false and FBD_1 true, so the XOR and the OR are both true. TON_3 is processed only
            // while this body runs; its final run passes IN false, which clears A_ST_S2.
            this.__temp_8 =
                this.ACTION_BLOCK_FBD__XA || this.ACTION_BLOCK_FBD__OLD;
            this.ACTION_BLOCK_FBD__STATE = this.__temp_8;
            if (this.__temp_8)
            {
                this.ACTION_BLOCK_FBD__OLD = this.ACTION_BLOCK_FBD__XA;
                this.Action_block_FBD_0 = this.VAR1 && this.VAR2;
                this.Action_block_FBD_1 = this.VAR3 && this.VAR4;
                this.ACTIO_FBD_2 = this.Action_block_FBD_1 ^ this.Action_block_FBD_0;
                this.ACTIO_FBD_1 = this.Action_block_FBD_0 || this.Action_block_FBD_1;
                this.TON_3.IN = this.ST_S2__XS;
                this.TON_3.PT = 10000U;
                this.TON_3.__Process();
                this.A_ST_S2 = this.TON_3.Q;
                this.ET2 = this.TON_3.ET;
            }

            this.__temp_9 = this.ACTION_BLOCK_LD__XA || this.ACTION_BLOCK_LD__OLD;
            this.ACTION_BLOCK_LD__STATE = this.__temp_9;
            if (this.__temp_9)
            {
                this.ACTION_BLOCK_LD__OLD = this.ACTION_BLOCK_LD__XA;
                // With the __Init values (V000, V004 and V005 true, the rest false), Output1 is
                // true and Output2 is the negation of true, so false.
                this.Output1 = (this.V000 && (!this.V002 && !this.V003)) && this.V004;
                this.Output2 = !(this.V005 && !this.V006);
            }

            // Adds one to count on each scan while SFC_5's Q keeps the action active, so the ST_3
            // exit via Compare comes only after SFC_5 has timed out.
            this.__temp_10 = this.COUNTER_1__XA || this.COUNTER_1__OLD;
            this.COUNTER_1__STATE = this.__temp_10;
            if (this.__temp_10)
            {
                this.COUNTER_1__OLD = this.COUNTER_1__XA;
                this.count++;
            }

            // Runs while ST_3 is active. Apart from __Init, nothing here sets these two flags
            // back.
            this.__temp_11 = this.ACTION_BLOCK_IL__XA || this.ACTION_BLOCK_IL__OLD;
            this.ACTION_BLOCK_IL__STATE = this.__temp_11;
            if (this.__temp_11)
            {
                this.ACTION_BLOCK_IL__OLD = this.ACTION_BLOCK_IL__XA;
                this.Branch1_aktive = true;
                this.Branch2_aktive = false;
            }
        }
    }
}
