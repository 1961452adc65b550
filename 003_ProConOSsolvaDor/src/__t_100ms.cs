/*
 * Groups eight program instances into one task and forwards each lifecycle call to all of them in
 * the same fixed order. The instances sit in static fields, so every object of this class drives
 * the same eight programs.
 */
using System.Iec61131Lib;

namespace ProConOS_solvaDor {
	[System.Iec61131Lib.TASKAttribute()]
	public class __T_100ms {
		public static Solvador.Pcos.Task __SolvadorObj;
		[System.Iec61131Lib.PROGRAM]
		public static MotorControl PRG_Motor;
		[System.Iec61131Lib.PROGRAM]
		public static LADDER PRG_LD;
		[System.Iec61131Lib.PROGRAM]
		public static FBD PRG_FBD;
		[System.Iec61131Lib.PROGRAM]
		public static InstructionList PRG_IL;
		[System.Iec61131Lib.PROGRAM]
		public static SFC PRG_SFC;
		[System.Iec61131Lib.PROGRAM]
		public static LOGIC_ANALYZER Logic_Analyzer_1;
		[System.Iec61131Lib.PROGRAM]
		public static ContainerData PRG_ContainerData;
		[System.Iec61131Lib.PROGRAM]
		public static ContainerController PRG_ContainerControl;
		/// <summary>
		/// Any new program field must be added here and in the other three forwarding methods, or
		/// that program misses this step.
		/// </summary>
		public void __Init() {
			PRG_Motor.__Init();
			PRG_LD.__Init();
			PRG_FBD.__Init();
			PRG_IL.__Init();
			PRG_SFC.__Init();
			Logic_Analyzer_1.__Init();
			PRG_ContainerData.__Init();
			PRG_ContainerControl.__Init();
		}

		public void __RInit() {
			PRG_Motor.__RInit();
			PRG_LD.__RInit();
			PRG_FBD.__RInit();
			PRG_IL.__RInit();
			PRG_SFC.__RInit();
			Logic_Analyzer_1.__RInit();
			PRG_ContainerData.__RInit();
			PRG_ContainerControl.__RInit();
		}

		public void rctor() {
			PRG_Motor.rctor();
			PRG_LD.rctor();
			PRG_FBD.rctor();
			PRG_IL.rctor();
			PRG_SFC.rctor();
			Logic_Analyzer_1.rctor();
			PRG_ContainerData.rctor();
			PRG_ContainerControl.rctor();
		}
		/// <summary>
		/// Runs one pass of each program in turn, so each later program starts only after the
		/// earlier ones finish their pass.
		/// </summary>
		public void __Process() {
			PRG_Motor.__Process();
			PRG_LD.__Process();
			PRG_FBD.__Process();
			PRG_IL.__Process();
			PRG_SFC.__Process();
			Logic_Analyzer_1.__Process();
			PRG_ContainerData.__Process();
			PRG_ContainerControl.__Process();
		}

	}

}
