/*
 * Exception derived from SystemException whose constructors pass the message and any inner
 * exception to the base. The overload taking an error code stores it in HResult, which ErrorCode
 * returns.
 */
namespace System.Runtime.InteropServices
{
    using System;

	public class ExternalException : SystemException
    {
        public ExternalException() : base() {
        }

        public ExternalException(String message) : base(message) {
        }

        public ExternalException(String message, Exception inner) : base(message, inner) {
        }

        public ExternalException(String message, int errCode) : base(message) {
            HResult = errCode;
        }
        
        public virtual int ErrorCode
        {
            get
            {
                return HResult;
            }
        }
    }
}
