/*
 * Sets up the runtime resource of an IEC 61131 application: 80-character name strings, an empty
 * string-constant layout, and a resource class with two task handlers. Each handler runs its task
 * between Resource.PreCycle and Resource.PostCycle. The 100 ms handler also reads inputs from
 * simulation IO group 0 into global variables before its cycle and writes outputs back afterward.
 */
using System.Iec61131Lib;
using System.Runtime;
using System.Runtime.CompilerServices;
using Solvador.Pcos;

namespace ProConOS_solvaDor
{
    public struct ApplicationName
    {
        public static IecString80 ProjectName;
        public static IecString80 ConfigurationName;
        public static IecString80 ResourceName;
        static ApplicationName()
        {
            // Caps each name at 80 characters, set once in the static constructor.
            ProjectName.s.maximumLength = 80;
            ConfigurationName.s.maximumLength = 80;
            ResourceName.s.maximumLength = 80;
        }
    }

    public class __StringConstants
    {
        public static __StringConstantLayout scl;
    }

    /// <summary>
    /// Layout of the application's string constants; this application keeps none there.
    /// </summary>
    public struct __StringConstantLayout
    {
    }

    [RESOURCE]
    public class __Ressource
    {
        private static Solvador.Pcos.SimulationIO __SIMIO;

        [TASK]
        private static __DANCE_R DANCE_R;

        [TASK]
        private static __T_100ms T_100ms;

        private static void __Process_DANCE_R()
        {
            Resource.PreCycle();
            DANCE_R.__Process();
            Resource.PostCycle();
        }

        private static void __Process_T_100ms()
        {
            __SIMIO.BeginReadAll();

            __SIMIO.BeginReadGroup(0);
            // Byte 0 packs the inputs: bit 0 is Motor_Start and bit 1 is Emergency_Stop, so 0x02
            // gives false and true.
            byte tmp2 = __SIMIO.ReadByte(0);
            ResGlobalVars.Motor_Start = ((tmp2 >> 0) & 1) != 0;
            ResGlobalVars.Emergency_Stop = ((tmp2 >> 1) & 1) != 0;
            __SIMIO.EndReadGroup();

            __SIMIO.EndReadAll();

            // Inputs are already copied, so the task logic sees this period's values.
            Resource.PreCycle();
            T_100ms.__Process();
            Resource.PostCycle();

            __SIMIO.BeginWriteAll();

            __SIMIO.BeginWriteGroup(0);
            // Replaces only bit 0 of byte 0 with Motor and keeps the other bits read back from it,
            // so 0x06 with Motor true becomes 0x07.
            __SIMIO.WriteByte(0, (byte)((((0 | (((uint)((byte)((ResGlobalVars.Motor) ? 1 : 0))) << 0)) | ((__SIMIO.ReadByte(0) & (~(1 << 0))))))));
            // Pressed and COUNTER_1 go out as 16-bit values at byte offsets 2 and 4, after the
            // output byte at 0.
            __SIMIO.WriteInt16(2, ResGlobalVars.Pressed);
            __SIMIO.WriteInt16(4, ResGlobalVars.COUNTER_1);
            __SIMIO.EndWriteGroup();

            __SIMIO.EndWriteAll();
        }

        public static void __PreInitializeIOs()
        {
        }
    }

    public class __ApplicationEvents
    {
    }
}
