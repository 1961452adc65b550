using System.Iec61131Lib;

namespace Solvador.Pcos {
  /// <summary>
  /// IO driver of the simulation: the process image is in memory, one byte array per IO group.
  /// The inputs are whatever the simulation puts into Inputs; the outputs stay in Outputs for it to
  /// read. Multi-byte values are little endian.
  /// </summary>
  [IODriver("SIMULATIONIO")]
  public class SimulationIO {
    public byte[][] Inputs = new byte[0][];
    public byte[][] Outputs = new byte[0][];

    private byte[] input;
    private byte[] output;

    public void Init(IOGroup[] zInputGroups, IOGroup[] zOutputGroups) {
      Inputs = Images(zInputGroups);
      Outputs = Images(zOutputGroups);
    }

    private static byte[][] Images(IOGroup[] groups) {
      byte[][] images = new byte[groups.Length][];
      for (int i = 0; i < groups.Length; i++) {
        images[i] = new byte[groups[i].Size];
      }
      return images;
    }

    public void Open() {
    }

    public void Close() {
    }

    public void BeginReadAll() {
    }

    public void BeginReadGroup(int zIndex) {
      input = Inputs[zIndex];
    }

    public byte ReadByte(int zOffset) {
      return input[zOffset];
    }

    public void EndReadGroup() {
    }

    public void EndReadAll() {
    }

    public void BeginWriteAll() {
    }

    public void BeginWriteGroup(int zIndex) {
      output = Outputs[zIndex];
    }

    public void WriteByte(int zOffset, byte zValue) {
      output[zOffset] = zValue;
    }

    public void WriteInt16(int zOffset, short zValue) {
      output[zOffset] = (byte)zValue;
      output[zOffset + 1] = (byte)(zValue >> 8);
    }

    public void EndWriteGroup() {
    }

    public void EndWriteAll() {
    }
  }
}
