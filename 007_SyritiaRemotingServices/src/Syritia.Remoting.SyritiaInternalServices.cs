/*
 * Declares the remoting contracts for a security handshake, variable read/write, subscriptions,
 * call-stack queries and breakpoints, plus the enums they exchange. Most methods carry a
 * RemotingMethod number, and derived interfaces continue the base's numbering. IDataAccessService3
 * uses 4–7 after IDataAccessService2's 1–3, and IBreakpointService starts at 2 because
 * ICallstackService already holds 1. A new member must therefore take the next free number across
 * the whole chain. Strings are tagged Unicode or Ansi per parameter, so a single call can mix
 * both.
 */
using System;
using System.ComponentModel;
using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBasicSecurityService
	{
		[RemotingMethod(1)]
		BasicSecurityInitResponse InitSecurity(BasicSecurityInitRequest request);
			
		[RemotingMethod(2)]
		BasicSecurityConfirmResponse ConfirmSecurity(byte[] hmac);

		[RemotingMethod(3)]
		void ClearSecurity();

		[RemotingMethod(4)]
		bool IsDefaultPasswordActive([SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string role);
	}

	/// <summary>
	/// Values after NoProtection = 0 are implicit, so HmacSha1Truncated96 is 1 and
	/// Aes128CbcWithHmacSha1Truncated96 is 2. Inserting a member before them shifts both.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum BasicProtectionAlgorithm
	{
		NoProtection = 0,
		HmacSha1Truncated96,						// see http://www.ietf.org/rfc/rfc2104.txt
		Aes128CbcWithHmacSha1Truncated96,
	}

	[CLSCompliant (false)]
	[UseOldStylePadding]	// Make sure the server (S7) side uses the old padding algorithm, version < 3.0.
	public interface IDataAccessService
	{
		/// <summary>
		/// Read returns the value as raw bytes, while Write takes it as an Ansi string; the item
		/// name is Unicode in both.
		/// </summary>
		uint Read( [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string itemName, out byte[] value );
		uint Write( [SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string itemName, [SyritiaMarshalAs(SyritiaMarshalType.Ansi)] string value );

		/// <summary>
		/// The group handle comes back through groupHandle, and ContinueCreatingGroup, ReadGroup
		/// and DeleteGroup take that handle. ContinueCreatingGroup passes only further variables,
		/// without the size and counts given here.
		/// </summary>
		uint StartCreatingGroup(
			uint stringFieldSize,
			ushort stringTokenCount,
			ushort variableCount,
			byte[] variables,
			out short groupHandle );

		uint ContinueCreatingGroup(
			short groupHandle,
			byte[] variables );

		void DeleteGroup( short groupHandle );
		uint ReadGroup( short groupHandle, out byte[] value );

		/// <summary>
		/// Each Start list call takes the string field size, token count and variable count. Its
		/// Continue counterpart passes only the next variables, plus values for writes.
		/// </summary>
		uint StartReadDataList(
			uint stringFieldSize,
			ushort stringTokenCount,
			ushort variableCount,
			byte[] variables,
			out byte[] values );

		uint ContinueReadDataList(
			byte[] variables,
			out byte[] values );

		uint StartWriteDataList(
			uint stringFieldSize,
			ushort stringTokenCount,
			ushort variableCount,
			byte[] variables,
			byte[] values );

		uint ContinueWriteDataList(
			byte[] variables,
			byte[] values );

		// These are the raw data versions:
		uint StartReadRawDataList(
			uint stringFieldSize,
			ushort stringTokenCount,
			ushort variableCount,
			byte[] variables,
			out byte[] values );

		uint StartWriteRawDataList(
			uint stringFieldSize,
			ushort stringTokenCount,
			ushort variableCount,
			byte[] variables,
			byte[] values );

		// continue methods for the raw data versions
		uint ContinueWriteRawDataList(
			byte[] variables,
			byte[] values );

		uint ContinueReadRawDataList(
			byte[] variables,
			out byte[] values );
	}

	/// <summary>
	/// Subscriptions are addressed by the int handle that CreateSubscription returns and that
	/// DeleteSubscription and GetSpecificResponse take.
	/// </summary>
	public interface IDataAccessService2
	{
		[RemotingMethod (1)]
		int CreateSubscription(Subscription subscription);

		[RemotingMethod (2)]
		void DeleteSubscription(int subscriptionHandle);

		[RemotingMethod (3)]
		Notification[] GetSpecificResponse(int subscriptionHandle);
	}

	public interface IDataAccessService3 : IDataAccessService2
	{
		/// <summary>
		/// ReadValues returns boxed objects, whereas ReadValuesRaw returns one byte array per
		/// value. Names stay Unicode while written object values go out as Ansi.
		/// </summary>
		[RemotingMethod (4)]
		object[] ReadValues(
			int variableAmount,
			[SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string[] namesTokens);

		[RemotingMethod (5)]
		void WriteValues(
			int variableAmount,
			[SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string[] namesTokens,
			[SyritiaMarshalAs(SyritiaMarshalType.Ansi)] object[] values);

		[RemotingMethod (6)]
		byte[][] ReadValuesRaw(
			int variableAmount,
			[SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string[] namesTokens);

		[RemotingMethod (7)]
		void WriteValuesRaw(
			int variableAmount,
			[SyritiaMarshalAs(SyritiaMarshalType.Unicode)] string[] namesTokens,
			byte[][] values);
	}

	#region Call Stack // Callstack

	/// <summary>
	/// Declares the same GetCallstackChain signature as ICallstackService; only this interface
	/// carries UseOldStylePadding.
	/// </summary>
	[CLSCompliant (false)]
	[UseOldStylePadding]	// Make sure the server (S7) side uses the old padding algorithm, version < 3.0.
	public interface IDebugService
	{
		[RemotingMethod(1)]
		void GetCallstackChain(
			out SolvadorExceptionType exceptionType,
			out uint threadHandle,
			out MethodFrame[] methodFrames);
	}

	[CLSCompliant (false)]
	public interface ICallstackService
	{
		[RemotingMethod(1)]
		void GetCallstackChain(
			out SolvadorExceptionType exceptionType,
			out uint threadHandle,
			out MethodFrame[] methodFrames);
	}
	#endregion

	#region Breakpoints

	/// <summary>
	/// Implicit values make Temporarily 2 and TemporarilyAndContinue 3. SetBreakpoint takes its
	/// type as uint, so a BreakpointType must be cast to pass it.
	/// </summary>
	public enum BreakpointType : short
	{
		None = 0,
		Permanent = 1,
		Temporarily,
		TemporarilyAndContinue
	}

	[CLSCompliant (false)]
	public interface IBreakpointService : ICallstackService
	{
		[RemotingMethod(2)]
		void SetBreakpoint(uint methodHandle, uint nativeAddress, uint type);

		[RemotingMethod(3)]
		void ResetBreakpoint(uint methodHandle, uint nativeAddress);

		[RemotingMethod(4)]
		void ClearAllBreakpoints();

		[RemotingMethod(5)]
		void Continue();
	}
	#endregion

	/// <summary>
	/// Codes 1–12 run consecutively, while ExcExternal and ExcString stand apart at 128 and 256,
	/// both within short range.
	/// </summary>
	public enum SolvadorExceptionType : short
	{
		None = 0,
		ExcOutOfMemory = 1,
		ExcDivisionByZero = 2,
		ExcIndexOutOfRange = 3,
		ExcIllegalCast = 4,
		ExcStackOverflow = 5,
		ExcNullReference = 6,
		ExcMissingMethod = 7,
		ExcThreadCreation = 8,
		ExcThreadAbort = 9,
		ExcSynchronizationLockException = 10,
		ExcBreakpointIllegal = 11,
		ExcBreakpoint = 12,

		ExcExternal = 128,
		ExcString = 256
	}
}
