using Solvador;

namespace Solvador
{
	/// <summary>
	/// Error log API; SetError and SetWarning differ only in the qualifier, 0x8000 and 0x2000.
	/// </summary>
	public static class ErrorLog
	{
		public unsafe static void SetError(
				ushort errorQualifier,
				ushort errorIdentifier,
				ushort uModuleHandle,
				ushort errorType,
				void *errorInfo,
				ushort infoSize)
		{
		}

		public  static void SetError(ushort errorQualifier, ushort errorIdentifier, ushort uModuleHandle)
		{
		}



    internal static void SetError2(ushort errorQualifier, ushort errorIdentifier, ushort uModuleHandle, string message) {
    }

    /// <summary>
    /// Sets an error to the error log stack.
    /// </summary>
    /// <remarks>
    /// This method will also output the error to the console and always
    /// trigger an immediate shutdown of the program!
    /// </remarks>
    /// <param name="message">The error message to set.</param>
    [Managed]
    public static void SetError(string message) {
      // Documented to shut the program down; on this build SetError2 does nothing.
      SetError2(0x8000, 18, Helper.GetHandle(), message);
    }

    /// <summary>
    /// Sets an warning to the error log stack.
    /// </summary>
    /// <remarks>
    /// This method will also output the warning to the console.
    /// </remarks>
    /// <param name="message">The warning message to set.</param>
    [Managed]
    public static void SetWarning(string message)
    {
      SetError2(0x2000, 18, Helper.GetHandle(), message);
    }

    public static void ClearErrorLog()
		{
		}

		public static int GetMaximumErrorListSize()
		{
			// Fixed capacity reported regardless of contents.
			return 100;
		}

		public static int GetCurrentNumberOfErrors()
		{
			return 0;
		}

		public static int GetError(int nErrorNumber, ref ErrorMessage zErrMsg)
		{
			return 0;
		}
	}
}
