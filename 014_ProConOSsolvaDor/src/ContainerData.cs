using System.Iec61131Lib;

namespace ProConOS_solvaDor{
	/// <summary>
	/// Program holding one data block; each runtime call is forwarded to it unchanged.
	/// </summary>
	[PROGRAM]
	public class ContainerData {
		[FUNCTION_BLOCK]
		public CON_STRU CON_STRU_1;

		public void __Init() {
			CON_STRU_1.__Init();
		}

		public void __RInit() {
			CON_STRU_1.__RInit();
		}

		public void rctor() {
			CON_STRU_1.rctor();
		}
	}
}
