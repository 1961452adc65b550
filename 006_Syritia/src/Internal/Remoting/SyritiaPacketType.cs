namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Kind of a remoting packet, sent as a short in the packet header. Unknown is 0, so a zeroed
	/// header reads as Unknown.
	/// </summary>
	internal enum SyritiaPacketType : short
	{
		Unknown = 0,
		GetServiceRequest = 1,
		GetServiceConfirmation = 2,
		InvokeRequest = 3,
		InvokeConfirmation = 4,
		Error = 5,
		IAmAlive = 6,
	}
}
