/*
 * Provides an IO driver that does no IO: setup, open, close and the begin/end calls around reads
 * and writes do nothing, every typed read returns zero, and every write discards its value. No
 * state is kept, so calls may come in any order and no group index or offset is checked.
 */
using System.Iec61131Lib;

namespace Solvador.Pcos {
  /// <summary>
  /// Dummy IO driver with do nothing action
  /// </summary>
  [IODriver("DUMMYIO")]
  public class DummyIO {
    public DummyIO() {
    }

    #region IODriverInterface Members

    /// <summary>
    /// The group arrays are neither stored nor inspected, so null or empty arrays are accepted.
    /// </summary>
    public void Init(IOGroup[] zInputGroups, IOGroup[] zOutputGroups) {
    }

    public void Open() {
    }

    public void Close() {
    }

    public void BeginReadAll() {
    }

    public void BeginReadGroup(int zIndex) {
    }

    public sbyte ReadSByte(int zOffset) {
      return 0;
    }

    public short ReadInt16(int zOffset) {
      return 0;
    }

    public int ReadInt32(int zOffset) {
      return 0;
    }

    public long ReadInt64(int zOffset) {
      return 0;
    }

    public byte ReadByte(int zOffset) {
      return 0;
    }

    public ushort ReadUInt16(int zOffset) {
      return 0;
    }

    public uint ReadUInt32(int zOffset) {
      return 0;
    }

    public ulong ReadUInt64(int zOffset) {
      return 0;
    }

    public float ReadSingle(int zOffset) {
      return 0;
    }

    public double ReadDouble(int zOffset){
      return 0;
    }

    /// <summary>
    /// The buffer is not written, so callers see whatever it already held.
    /// </summary>
    public unsafe void ReadByteBuffer(int zOffset, byte* pBuffer, int zCount) {
    }

    public void EndReadGroup() {
    }

    public void EndReadAll() {
    }

    public void BeginWriteAll() {
    }

    public void BeginWriteGroup(int zIndex) {
    }

    /// <summary>
    /// Written values are dropped, so a later read of the same offset still returns zero.
    /// </summary>
    public void WriteSByte(int zOffset, sbyte zValue) {
    }

    public void WriteInt16(int zOffset, short zValue) {
    }

    public void WriteInt32(int zOffset, int zValue) {
    }

    public void WriteInt64(int zOffset, long zValue) {
    }

    public void WriteByte(int zOffset, byte zValue) {
    }

    public void WriteUInt16(int zOffset, ushort zValue) {
    }

    public void WriteUInt32(int zOffset, uint zValue) {
    }

    public void WriteUInt64(int zOffset, ulong zValue) {
    }

    public void WriteSingle(int zOffset, float zValue) {
    }

    public void WriteDouble(int zOffset, double zValue) {
    }

    /// <summary>
    /// pBuffer is never dereferenced, so a null pointer or negative count raises nothing here.
    /// </summary>
    public unsafe void WriteByteBuffer(int zOffset, byte* pBuffer, int zCount) {
    }

    public void EndWriteGroup() {
    }

    public void EndWriteAll() {
    }

    #endregion
  }
}
