using System;
using System.Threading;
using IecStringHead = System.Iec61131Lib.IecStringEx;

namespace Solvador.Pcos
{
    /// <summary>
    /// PcosDomain is a non generic NORDETRA and must provide the methods according solvaDor domain requirement.
    /// It provides some PCOS specific functions and calls in the NORDETRA processes.
    /// </summary>
    [NativeAttribute()]
    public static class PcosDomain
    {
        /// <summary>
        /// Called at startup. start PCOS
        /// </summary>
        public static void Start()
        {
            Resource.Run();
            // This loop never returns, so Start blocks the calling thread for the rest of the
            // runtime's life.
            while (true)
            {
                Resource.Schedule();
                Thread.Sleep(1);	// workaround. because we don´t know how long it takes to complete one cycle in the pcostools.
            }
        }
        public static void Stop()
        {
        }

        /// <summary>
        /// Causes AX to abort.
        /// </summary>
        /// <param name="ev">eventnr for the callback, a subsystemerror = screenshot and restart</param>
        [ManagedAttribute()]
        public static unsafe void Abort(ushort ev)
        {
            // No frame pointer is available here, so null is passed.
            Abort2(ev, null);
        }

        private static unsafe void Abort2(int ev, void* pFrame)
        {
        }

        /// <summary>
        /// Reset the PLC
        /// </summary>
        /// <param name="mode">Restart mode (COLD/WARM/LAST)</param>
        public static void Restart(ushort mode)
        {
        }

        /// <summary>
        /// Preprocess in NORDETRA. Has to be called at the beginning of the NORDETRA process
        /// </summary>
        public static void PreCycle()
        {
        }

        /// <summary>
        /// Postprocess in NORDETRA. Has to be called at the end of the NORDETRA process
        /// </summary>
        public static void PostCycle()
        {
        }


        /// <summary>
        /// Request for the current resource name. For PcosDomain the sample lib returns 0.
        /// </summary>
        /// <returns>Sample lib returns 0</returns>
        public static ushort GetHandle()
        {
            // Callers such as SetErrorOutputStringTooShort pass this handle to ErrorLog.
            return 0; // sample lib
        }

        /// <summary>
        /// Allows writing data to any IEC Program variable using the plcdd interface.
        /// </summary>
        /// <param name="pSym">Pointer to IEC string with variables name: <code>IecStringHead*</code>.</param>
        /// <param name="pVal">Pointer to <code>value</code> memory referenced by the variable.</param>
        /// <param name="len">Number of bytes to be copied.</param>
        /// <param name="type">Type of variable: input,output,...</param>
        /// <returns><code>short</code>: 1 signals successful transfer.</returns>
        public static unsafe short PddWrite(byte* pSym, void* pVal, int len, ushort type)
        {
            // Always reports success without copying anything.
            return 1;
        }

        /// <summary>
        /// Allows reading data from any IEC Program variable using the plcdd interface.
        /// </summary>
        /// <param name="pSym">Pointer to IEC string with variables name: <code>IecStringHead*</code>.</param>
        /// <param name="pVal">Pointer to <code>value</code> memory referenced by the variable.</param>
        /// <param name="len">Number of bytes to be copied.</param>
        /// <param name="type">Type of variable: input,output,...</param>
        /// <returns><code>short</code>: 1 signals successful transfer.</returns>
        public static unsafe short PddRead(byte* pSym, void* pVal, int len, ushort type)
        {
            return 1;
        }

        public static unsafe short PddGetSym(void* pVal, UIntPtr rtthndl, IecStringHead* pSym)
        {
            return 1;
        }

        public static void ProcessBegin(object plcTask)
        {
        }

        public static int GetNORDETRACounter()
        {
            return 0; // sample lib, support GetCounter() removed in runtime
        }
    }
}
