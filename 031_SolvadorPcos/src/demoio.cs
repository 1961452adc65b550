using System;
using System.Iec61131Lib;

namespace Solvador.Pcos
{
    [IODriver("DEMOIO")]
	public class DemoIO : NordetraNonGeneric
	{
        public DemoIO()
        {
            // Runs in the constructor so the arrays and delegates exist before Init is called.
            ManagedHelper.setup();
        }

        ~DemoIO()
        {
        }

        public void Init(IOGroup[] in_array, IOGroup[] out_array)
        {
        	ManagedHelper.Init(in_array, out_array);
        }

		public void Open()
		{
		}

		public void Close()
		{
		}

		public void BeginReadAll()
		{
			// All inputs are read in one pass here. The per-group and single-value read hooks
			// below do nothing.
			ManagedHelper.ReadAll();
		}

		public void BeginReadGroup(int zIndex)
		{
		}

		public float ReadSingle(int zOffset)
		{
			return 0.0F;
		}

		public double ReadDouble(int zOffset)
		{
			return 0.0;
		}

		public unsafe void ReadByteBuffer(int zOffset, Byte* pBuffer, int zCount)
		{
		}

		public void EndReadGroup()
		{
		}

		public void EndReadAll()
		{
		}

		public void BeginWriteAll()
		{
		}
		
		public void BeginWriteGroup(int zIndex)
		{
		}

		public void WriteSingle(int zOffset, float zValue)
		{
		}
		public void WriteDouble(int zOffset, double zValue)
		{
		}

		public unsafe void WriteByteBuffer(int zOffset, Byte* pBuffer, int zCount)
		{
		}

		public void EndWriteGroup()
		{
		}

		public void EndWriteAll()
		{
			// All outputs are written in one pass after the cycle. The per-group write hooks do
			// nothing.
			ManagedHelper.WriteAll();
		}

		public override bool Prolog(object o)
		{
			return true;
		}

		public override void Change(object o)
		{
		}

		public override void Epilog(object o)
		{
		}}
}
