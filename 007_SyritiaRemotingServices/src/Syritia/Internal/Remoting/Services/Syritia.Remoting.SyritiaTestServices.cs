/*
 * Defines test contracts that pass each kind of value through the remoting layer: integers of
 * every width, floats, bools, an enum, a struct, arrays, Unicode and Ansi strings, boxed objects,
 * large byte payloads and mixed argument orders. Input and Send methods take values as parameters,
 * while Output and Receive methods return them through out parameters. IDummyTestService and
 * IDummyTestService2 list the same members and differ only in that the first carries
 * UseOldStylePadding. IEchoService is numbered and adds an echo call plus a handle-based file
 * sequence.
 */
using System;
using System.ComponentModel;
using Syritia.Remoting;

namespace Syritia.Internal.Remoting.Services
{
	/// <summary>
	/// The enum is short-backed, and Zwei and Drei take the implicit values 2 and 3. No member has
	/// the value 0, so default(MyDummyTestEnum) matches no named value.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum MyDummyTestEnum : short
	{
		Eins = 1,
		Zwei,
		Drei
	}

	/// <summary>
	/// As a C# struct it has the default sequential layout, so the declared field order (double
	/// before float) fixes the layout, not the order Init assigns them in.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public struct MyDummyTestStruct
	{
		public sbyte int8Value;
		public byte uint8Value;
		public short int16Value;
		public ushort uint16Value;
		public int int32Value;
		public uint uint32Value;
		public double doubleValue;
		public float floatValue;

		/// <summary>
		/// Sets every field: each signed integer to minus its bit width and each unsigned one to
		/// plus it (int16Value -16, uint16Value 16), and the floats to 4.4f and 8.8. A swapped or
		/// shifted field therefore shows up as a recognisably wrong value.
		/// </summary>
		public void Init()
		{
			int8Value = -8;
			uint8Value = 8;
			int16Value = -16;
			uint16Value = 16;
			int32Value = -32;
			uint32Value = 32;
			floatValue = 4.4f;
			doubleValue = 8.8;
		}
	}

	/// <summary>
	/// UseOldStylePaddingAttribute is the same attribute written elsewhere as UseOldStylePadding.
	/// No method here carries a RemotingMethod number.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	[UseOldStylePaddingAttribute]	// Make sure the server (s7) side uses the old padding algorithm, version < 3
	public interface IDummyTestService
	{
		void SimpleInput(int intInput);
		void BoolInputs(bool trueInput, bool falseInput);
		void AllIntegerTypesAsInputs(sbyte int8Input, byte uint8Input, short int16Input, ushort uint16Input, int int32Input, uint uint32Input);
		void AllFloatTypesAsInputs(double doubleInput, float floatInput);
		void StringInput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)]string stringInput);
		void ByteArrayInput(byte[] inputData);
		void ObjectInput([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] object obj);

		/// <summary>
		/// OnlyReturn and IntInputAsReturn are the only members here that return a value; every
		/// other member is void and uses out parameters.
		/// </summary>
		int OnlyReturn();
		void SimpleOutput(out int intOutput);
		void TrueOutput(out bool trueOutput);
		void FalseOutput(out bool falseOutput);
		void AllIntegerTypesAsOutput(out sbyte int8Output, out byte uint8Output, out short int16Output, out ushort uint16Output, out int int32Output, out uint uint32Output);
		void AllFloatTypesAsOutput(out double doubleOutput, out float floatOutput);
		void StringOutput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringOutput);
		void ByteArrayOutput(out byte[] outputData);
		void EnumOutput(out MyDummyTestEnum enumOutput);
		void EnumInput(MyDummyTestEnum enumInput);
		void StructOutput(out MyDummyTestStruct structOutput);
		void StructInput(MyDummyTestStruct structInput);
		void StructArrayOutput(out MyDummyTestStruct[] structArrOutput);

		/// <summary>
		/// Array variants for int, Unicode string and Ansi object, each with an input and an output
		/// form; structs have only an output array form.
		/// </summary>
		void IntArrayInput(int[] intArray);
		void IntArrayOutput(out int[] intArray);
		void StringArrayInput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string[] stringArray);
		void StringArrayOutput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string[] stringArray);
		void ObjectArrayInput([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] object[] objectArray);
		void ObjectArrayOutput([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] out object[] objectArray);

		/// <summary>
		/// SendNoData covers the call with no arguments at all. SendLargeData and ReadLargeData
		/// carry a single byte array in opposite directions.
		/// </summary>
		void SendNoData();
		void SendLargeData(byte[] byteData);
		void ReadLargeData(out byte[] byteData);
		void TerminateConnection();

		void CreateException();
		int IntInputAsReturn(int intInput);

		/// <summary>
		/// Each Send/Receive pair lists the same values in the same order, once as parameters and
		/// once as out parameters. The pairs differ in how small and large types alternate.
		/// </summary>
		void SendNoPaddingRequired(bool trueValue, byte byteValue, short int16Value, ushort uint16Value, int int32Value, float floatValue, double doubleValue);
		void ReceiveNoPaddingRequired(out bool trueValue, out byte byteValue, out short int16Value, out ushort uint16Value, out int int32Value, out float floatValue, out double doubleValue);

		/// <summary>
		/// A byte precedes an int and a short precedes another int. Any four-byte alignment of int
		/// would therefore need filler after the byte and after the short.
		/// </summary>
		void SendInt32Padding(byte byteValue, int int32Value1, short int16Value, int int32Value);
		void ReceiveInt32Padding(out byte byteValue, out int int32Value1, out short int16Value, out int int32Value2);

		/// <summary>
		/// Alternates single bytes with Unicode strings three times, so each string begins right
		/// after a one-byte value.
		/// </summary>
		void SendStringPadding(byte byteValue1, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string stringHallo, byte byteValue2, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string stringTest, byte byteValue3, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string stringTest2);
		void ReceiveStringPadding(out byte byteValue1, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringHallo, out byte byteValue2, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringTest, out byte byteValue3, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringTest2);

		void SendByteArrayPadding(short int16Value, byte[] byteArray, short int16Value2);
		/// <summary>
		/// The only Receive method that also takes an input, the even flag, alongside its out
		/// values.
		/// </summary>
		void ReceiveByteArrayPadding(bool even, out short int16Value, out byte[] byteArray, out short int16Value2);

		/// <summary>
		/// Sends one Ansi and one Unicode string and receives one of each back in the same call.
		/// </summary>
		void AnsiUtf8Strings([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] string ansi, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string utf8, [SyritiaMarshalAs(SyritiaMarshalType.Ansi)] out string ansiOut, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string utf8Out);
	}

	/// <summary>
	/// Same members in the same order as IDummyTestService, but without UseOldStylePadding.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public interface IDummyTestService2
	{
		void SimpleInput(int intInput);
		void BoolInputs(bool trueInput, bool falseInput);
		void AllIntegerTypesAsInputs(sbyte int8Input, byte uint8Input, short int16Input, ushort uint16Input, int int32Input, uint uint32Input);
		void AllFloatTypesAsInputs(double doubleInput, float floatInput);
		void StringInput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)]string stringInput);
		void ByteArrayInput(byte[] inputData);
		void ObjectInput([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] object obj);

		int OnlyReturn();
		void SimpleOutput(out int intOutput);
		void TrueOutput(out bool trueOutput);
		void FalseOutput(out bool falseOutput);
		void AllIntegerTypesAsOutput(out sbyte int8Output, out byte uint8Output, out short int16Output, out ushort uint16Output, out int int32Output, out uint uint32Output);
		void AllFloatTypesAsOutput(out double doubleOutput, out float floatOutput);
		void StringOutput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringOutput);
		void ByteArrayOutput(out byte[] outputData);
		void EnumOutput(out MyDummyTestEnum enumOutput);
		void EnumInput(MyDummyTestEnum enumInput);
		void StructOutput(out MyDummyTestStruct structOutput);
		void StructInput(MyDummyTestStruct structInput);
		void StructArrayOutput(out MyDummyTestStruct[] structArrOutput);

		void IntArrayInput(int[] intArray);
		void IntArrayOutput(out int[] intArray);
		void StringArrayInput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string[] stringArray);
		void StringArrayOutput([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string[] stringArray);
		void ObjectArrayInput([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] object[] objectArray);
		void ObjectArrayOutput([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] out object[] objectArray);

		void SendNoData();
		void SendLargeData(byte[] byteData);
		void ReadLargeData(out byte[] byteData);
		void TerminateConnection();

		void CreateException();
		int IntInputAsReturn(int intInput);

		void SendNoPaddingRequired(bool trueValue, byte byteValue, short int16Value, ushort uint16Value, int int32Value, float floatValue, double doubleValue);
		void ReceiveNoPaddingRequired(out bool trueValue, out byte byteValue, out short int16Value, out ushort uint16Value, out int int32Value, out float floatValue, out double doubleValue);

		void SendInt32Padding(byte byteValue, int int32Value1, short int16Value, int int32Value);
		void ReceiveInt32Padding(out byte byteValue, out int int32Value1, out short int16Value, out int int32Value2);

		void SendStringPadding(byte byteValue1, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string stringHallo, byte byteValue2, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string stringTest, byte byteValue3, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string stringTest2);
		void ReceiveStringPadding(out byte byteValue1, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringHallo, out byte byteValue2, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringTest, out byte byteValue3, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string stringTest2);

		void SendByteArrayPadding(short int16Value, byte[] byteArray, short int16Value2);
		void ReceiveByteArrayPadding(bool even, out short int16Value, out byte[] byteArray, out short int16Value2);

		void AnsiUtf8Strings([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] string ansi, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string utf8, [SyritiaMarshalAs(SyritiaMarshalType.Ansi)] out string ansiOut, [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] out string utf8Out);
	}

	/// <summary>
	/// Unlike the two dummy services, each method here has a RemotingMethod number from 1 to 6.
	/// OpenFile returns an int handle that ReadFile, WriteFile and CloseFile take.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public interface IEchoService
	{
		[RemotingMethod(1)]
		int[] EchoInt32(int[] intArray);

		/// <summary>
		/// Both the array sent and the array returned are marked Ansi.
		/// </summary>
		[RemotingMethod(2)]
		[return: SyritiaMarshalAs(SyritiaMarshalType.Ansi)]
		string[] EchoString([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] string[] stringArray);

		[RemotingMethod(3)]
		int OpenFile([SyritiaMarshalAs(SyritiaMarshalType.Ansi)] string fileName);

		[RemotingMethod(4)]
		byte[] ReadFile(int handle, int length);

		[RemotingMethod(5)]
		void WriteFile(int handle, byte[] data);

		[RemotingMethod(6)]
		void CloseFile(int handle);
	}
}
