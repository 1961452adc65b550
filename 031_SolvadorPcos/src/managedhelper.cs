/*
 * Bridges to the native win32io.dll by turning the runtime's I/O group descriptions into 32-byte
 * PlcIODef records, giving each record an unmanaged data buffer, and calling the library through
 * delegates that wrap its exports. setup must run first and leaves both group lists empty; Init
 * then builds the records and installs, initializes and opens the library. After that, ReadAll and
 * WriteAll each pass every input or output group in one native call, and GetData hands out the
 * buffer pointers that DemoIO reads and writes at byte offsets. All state is static, so every
 * instance shares one set of groups.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Solvador.Pcos
{
	[ManagedAttribute]
	class ManagedHelper
	{
		/// <summary>
		/// Records passed to the native calls, in the same order as the group indices DemoIO uses.
		/// </summary>
		private static PlcIODef []in_arr;
		private static PlcIODef []out_arr;
	    private static IOinstall io_install;
		private static IOinit io_init;
	    private static IOopen io_open;
		private static IOread io_read;
	    private static IOwrite io_write;
	    
		/// <summary>
		/// Explicit layout puts each field at a fixed byte offset; data gets a four-byte slot at
		/// bytes 8 to 11, so drvPar1 follows at 12 and the record totals 32 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 32)]
		[ManagedAttribute]
		public struct PlcIODef
		{
			[FieldOffset(0)] public ushort     descId;
			[FieldOffset(2)] public ushort     size;
			[FieldOffset(4)] public ushort     typ;
			[FieldOffset(6)] public ushort     mode;
			[FieldOffset(8)] public unsafe Byte* data;
			[FieldOffset(12)] public uint       drvPar1;
			[FieldOffset(16)] public uint       drvPar2;
			[FieldOffset(20)] public ushort     drvPar3;
			[FieldOffset(22)] public ushort     userPar1;
			[FieldOffset(24)] public ushort     userPar2;
			[FieldOffset(26)] public ushort     userPar3;
			[FieldOffset(28)] public ushort     userPar4;
			[FieldOffset(30)] public ushort     task;
		}
		[StructLayout(LayoutKind.Explicit, Size = 32)]
		[ManagedAttribute]
		public struct FixedBuffer32
		{
			[FieldOffset(0)] public Byte first;
		}
		public static FixedBuffer32 input32;
		public static FixedBuffer32 output32;



		public static unsafe void setup()
		{
			// With empty arrays, ReadAll and WriteAll make zero-group calls before Init, while
			// GetData throws an IndexOutOfRangeException because no index is valid.
			in_arr = new PlcIODef[0];
			out_arr = new PlcIODef[0];

			io_install = new IOinstall(install);
			io_init = new IOinit(init);
			io_open = new IOopen(open);
			io_read = new IOread(read);
			io_write = new IOwrite(write);
		}

		/// <summary>
		/// Describes the groups to win32io.dll, each with a data buffer of its size, and opens them.
		/// </summary>
		public static unsafe void Init(IOGroup[] in_array, IOGroup[] out_array)
		{
			in_arr = ToIODefs(in_array);
			out_arr = ToIODefs(out_array);
			// Install runs before init, and init before open; init and open receive the same
			// pinned arrays and counts.
			io_install(0);
			// fixed pins both arrays so the native calls see stable record addresses for the
			// length of the block.
			fixed (PlcIODef* pin = in_arr, pout = out_arr)
			{
				io_init(pin, (UInt16)in_arr.Length, pout, (UInt16)out_arr.Length);
				io_open(pin, (UInt16)in_arr.Length, pout, (UInt16)out_arr.Length);
			}
		}

		private static unsafe PlcIODef[] ToIODefs(IOGroup[] groups)
		{
			PlcIODef[] defs = new PlcIODef[groups.Length];
			for (int i = 0; i < groups.Length; i++)
			{
				// descId is the array index, so group i here is group i for BeginReadGroup and
				// BeginWriteGroup.
				defs[i].descId = (ushort)i;
				defs[i].size = groups[i].Size;
				defs[i].typ = groups[i].Type;
				defs[i].mode = groups[i].Mode;
				defs[i].task = groups[i].Task;
				// Each buffer is unmanaged memory of the group's Size in bytes, so its address
				// does not move and GetData's pointers stay valid after the fixed blocks end; for
				// a group of Size 8, DemoIO can use offsets 0 to 7.
				defs[i].data = (Byte*)Marshal.AllocHGlobal(groups[i].Size);
			}
			return defs;
		}

		/// <summary>
		/// Fills the data buffers of all input groups.
		/// </summary>
		public static unsafe void ReadAll()
		{
			fixed (PlcIODef* pin = in_arr)
			{
				// One call hands the native side every input record, so all input groups are read
				// together.
				io_read(null, pin, (UInt16)in_arr.Length);
			}
		}

		/// <summary>
		/// Hands the data buffers of all output groups to the outputs.
		/// </summary>
		public static unsafe void WriteAll()
		{
			fixed (PlcIODef* pout = out_arr)
			{
				// Likewise passes every output record at once, after DemoIO's writes have filled
				// the buffers.
				io_write(null, pout, (UInt16)out_arr.Length);
			}
		}

		/// <summary>
		/// The data buffer of an input or output group.
		/// </summary>
		public static unsafe Byte* GetData(bool input, int group)
		{
			// An index outside the chosen list throws through the array's bounds check; the
			// returned pointer itself carries no size.
			return input ? in_arr[group].data : out_arr[group].data;
		}

		[DllImport("win32io.dll", EntryPoint = "io_install")]
		static extern int install(int hWnd);
		[DllImport("win32io.dll", EntryPoint = "io_init")]
		unsafe static extern int init(PlcIODef* pin, UInt16 n_in, PlcIODef* pout, UInt16 n_out);
		[DllImport("win32io.dll", EntryPoint = "io_open")]
		unsafe static extern int open(PlcIODef* pin, UInt16 n_in, PlcIODef* pout, UInt16 n_out);
		[DllImport("win32io.dll", EntryPoint = "io_read")]
		unsafe static extern int read(void* task, PlcIODef* pin, UInt16 n_in);
		[DllImport("win32io.dll", EntryPoint = "io_write")]
		unsafe static extern int write(void* task, PlcIODef* pout, UInt16 n_out);
        

		[ManagedAttribute] private delegate int IOinstall(int hWnd);
		[ManagedAttribute] unsafe private delegate int IOinit(PlcIODef* pin, UInt16 n_in, PlcIODef* pout, UInt16 n_out);
		[ManagedAttribute] unsafe private delegate int IOopen(PlcIODef* pin, UInt16 n_in, PlcIODef* pout, UInt16 n_out);
		[ManagedAttribute] unsafe private delegate int IOread(void* task, PlcIODef* pin, UInt16 n_in);
		[ManagedAttribute] unsafe private delegate int IOwrite(void* task, PlcIODef* pout, UInt16 n_out);

	}
}
