namespace Solvador
{
	/// <summary>
	/// One entry of the error log stack, as ErrorLog.GetError hands it out.
	/// </summary>
	public struct ErrorMessage
	{
		public ushort ErrorQualifier;
		public ushort ErrorIdentifier;
		public ushort ModuleHandle;
	}
}
