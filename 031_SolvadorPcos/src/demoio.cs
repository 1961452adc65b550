/*
 * Presents I/O groups to the runtime as typed reads and writes at byte offsets into per-group
 * buffers held by ManagedHelper. The constructor prepares ManagedHelper, and Init hands it the
 * input and output group descriptions, which must happen before any read or write. Each cycle,
 * BeginReadAll fills every input buffer in one pass, BeginReadGroup and BeginWriteGroup pick the
 * group that the following Read or Write calls use, and EndWriteAll sends every output buffer out
 * at once. Between those points, reads and writes touch only the buffers.
 */
using System;
using System.Iec61131Lib;

namespace Solvador.Pcos
{
    [IODriver("DEMOIO")]
	public class DemoIO : NordetraNonGeneric
	{
		/// <summary>
		/// Input group index that In resolves offsets against, kept until the next BeginReadGroup.
		/// </summary>
		private int readGroup;
		/// <summary>
		/// Output counterpart, set by BeginWriteGroup and used by Out.
		/// </summary>
		private int writeGroup;

        public DemoIO()
        {
            // Creates empty group lists and the native call delegates, so ManagedHelper holds no
            // groups until Init supplies them.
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
			// All inputs are read in one pass here. The per-group and single-value reads below
			// take their values from the group buffers.
			ManagedHelper.ReadAll();
		}

		public void BeginReadGroup(int zIndex)
		{
			readGroup = zIndex;
		}

		/// <summary>
		/// Adds a byte offset to the current read group's buffer, so zOffset plus the size of the
		/// value read must stay within that group's Size; for example, ReadInt32(4) takes bytes 4
		/// to 7 of the buffer in the machine's byte order.
		/// </summary>
		private unsafe Byte* In(int zOffset)
		{
			return ManagedHelper.GetData(true, readGroup) + zOffset;
		}

		public unsafe sbyte ReadSByte(int zOffset) { return *(sbyte*)In(zOffset); }
		public unsafe short ReadInt16(int zOffset) { return *(short*)In(zOffset); }
		public unsafe int ReadInt32(int zOffset) { return *(int*)In(zOffset); }
		public unsafe long ReadInt64(int zOffset) { return *(long*)In(zOffset); }
		public unsafe byte ReadByte(int zOffset) { return *In(zOffset); }
		public unsafe ushort ReadUInt16(int zOffset) { return *(ushort*)In(zOffset); }
		public unsafe uint ReadUInt32(int zOffset) { return *(uint*)In(zOffset); }
		public unsafe ulong ReadUInt64(int zOffset) { return *(ulong*)In(zOffset); }

		public unsafe float ReadSingle(int zOffset)
		{
			return *(float*)In(zOffset);
		}

		public unsafe double ReadDouble(int zOffset)
		{
			return *(double*)In(zOffset);
		}

		public unsafe void ReadByteBuffer(int zOffset, Byte* pBuffer, int zCount)
		{
			// Copies zCount bytes from the group buffer, starting at zOffset, into pBuffer; the
			// cast to uint means zCount must not be negative.
			Helper.Copy(pBuffer, In(zOffset), (uint)zCount);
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
			writeGroup = zIndex;
		}

		/// <summary>
		/// Same offset rule as In, against the buffer of the group chosen by BeginWriteGroup; a
		/// value written here stays in memory until EndWriteAll.
		/// </summary>
		private unsafe Byte* Out(int zOffset)
		{
			return ManagedHelper.GetData(false, writeGroup) + zOffset;
		}

		public unsafe void WriteSByte(int zOffset, sbyte zValue) { *(sbyte*)Out(zOffset) = zValue; }
		public unsafe void WriteInt16(int zOffset, short zValue) { *(short*)Out(zOffset) = zValue; }
		public unsafe void WriteInt32(int zOffset, int zValue) { *(int*)Out(zOffset) = zValue; }
		public unsafe void WriteInt64(int zOffset, long zValue) { *(long*)Out(zOffset) = zValue; }
		public unsafe void WriteByte(int zOffset, byte zValue) { *Out(zOffset) = zValue; }
		public unsafe void WriteUInt16(int zOffset, ushort zValue) { *(ushort*)Out(zOffset) = zValue; }
		public unsafe void WriteUInt32(int zOffset, uint zValue) { *(uint*)Out(zOffset) = zValue; }
		public unsafe void WriteUInt64(int zOffset, ulong zValue) { *(ulong*)Out(zOffset) = zValue; }

		public unsafe void WriteSingle(int zOffset, float zValue)
		{
			*(float*)Out(zOffset) = zValue;
		}
		public unsafe void WriteDouble(int zOffset, double zValue)
		{
			*(double*)Out(zOffset) = zValue;
		}

		public unsafe void WriteByteBuffer(int zOffset, Byte* pBuffer, int zCount)
		{
			// Copies in the opposite direction to ReadByteBuffer, from pBuffer into the output
			// group buffer.
			Helper.Copy(Out(zOffset), pBuffer, (uint)zCount);
		}

		public void EndWriteGroup()
		{
		}

		public void EndWriteAll()
		{
			// All outputs are written in one pass after the cycle, from the group buffers that the
			// writes below fill.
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
